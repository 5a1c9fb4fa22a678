/*
 * Drives the player's animal during a run. It spawns the chosen model and moves it from
 * ControlManager input by warping the NavMeshAgent. It also drains the food gauge, counts lives
 * and items, and runs a timed unbeatable mode. Start registers the static instance and launches
 * ReadyModel, which finishes setup a few frames later. Update does the per-frame work, and
 * collisions feed items, captures and enemy knockdowns into the same counters. Animation state
 * changes go through SetRun, SetIdle, SetPeopleMeet and SetDie, and SetDie ends the run through
 * makeDust and IGUEvent's game over.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// States of the player. MEET is entered after walking up to a reserved People, and DIE makes
/// Update return right after the gauge block.
/// </summary>
public enum PLAYERSTATE
{
    IDLE,
    RUN,
    DIE,
    MEET
}

public class Player : MonoBehaviour
{
    public static Player instance;

    public PLAYERSTATE state;
    public GameObject model;
    public Animation ani;

    public NavMeshAgent agent;

    /// <summary>
    /// Remaining hits. Each counted capture subtracts one, and death comes only when the value
    /// drops below zero. So a value of 2 survives two captures and dies on the third. Other methods
    /// read life &gt; -1 as "still alive".
    /// </summary>
    public int life;

    public int poop;//가지고있는똥
    public int bomb;
    public int booster;
    public int coin;


    /// <summary>
    /// Counts down every frame, not only while unbeatable, so it goes negative after a period ends.
    /// BoosterOn only starts a booster while it is below zero.
    /// </summary>
    public float unbeatableTime;
    /// <summary>
    /// Cooldown between counted captures. TryCapture resets noCaptureTime to this length and Update
    /// counts it back down, so captures inside that window are ignored.
    /// </summary>
    public float noCaptureLength;
    public float noCaptureTime;

    /// <summary>
    /// Person the agent is walking toward. Any movement input clears it, and it becomes a MEET once
    /// the agent has no path left.
    /// </summary>
    public People reservePeople;

    /// <summary>
    /// Used for normal steps and copied to the agent each frame. growSpeed replaces it while
    /// unbeatable, and growRate is the scale intoUnbeatable applies.
    /// </summary>
    public float speed;
    public float growSpeed;
    public float growRate;

    /// <summary>
    /// Starts at 1.5 and drains by deltaTime / Hungry. The UI bar shows at most 1, so anything
    /// above 1 is a hidden surplus that makes food give poop.
    /// </summary>
    public float FoodGage;
    public float Hungry;

    public bool bUnbeatable;

    public float workingEffect;

    public GameObject runawayleft;
    public GameObject runawayright;

    public UISprite foodGage;

    /// <summary>
    /// Accumulated travel: input magnitude times deltaTime times whichever speed is in use.
    /// </summary>
    public float Distance;
    public bool replay;

    /// <summary>
    /// Index into CharacterManager.instance.listAnimals, read from PlayerPrefs. Ids of 51 and up
    /// use the "-01" animation names and the PEN type.
    /// </summary>
    int selectID;

    public ANIMALTYPE type;

    // Use this for initialization
    void Start()
    {
        // Only the first Player sets itself up and becomes instance.
        if (instance == null)
        {
            instance = this;

            state = PLAYERSTATE.IDLE;

            // Set before ReadyModel adds the mission bonus. Update copies speed to the agent every
            // frame, so the bonus still reaches it.
            agent.speed = speed;

            FoodGage = 1.5f;
            
            StartCoroutine(ReadyModel());
        }


    }
    IEnumerator ReadyModel()
    {
        // Delays by four frames before the code below reads CharacterManager.instance and
        // MissionManager.instance.
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        // Defaults to 26 when nothing is saved, which falls in the CAT range below.
        selectID = PlayerPrefs.GetInt("SelectAnimal", 26);

        model = Instantiate(CharacterManager.instance.listAnimals[selectID]);
        ani = model.GetComponent<Animation>();
        SetIdle();

        // Blocks of five ids per type, except the first block, which covers 0 to 5. For example,
        // id 17 fails < 16 and passes < 21, so it becomes HORSE; every id from 51 up is PEN.
        if (selectID < 6)
            type = ANIMALTYPE.SHEEP;
        else if (selectID < 11)
            type = ANIMALTYPE.DOGT2;
        else if (selectID < 16)
            type = ANIMALTYPE.DUCK;
        else if (selectID < 21)
            type = ANIMALTYPE.HORSE;
        else if (selectID < 26)
            type = ANIMALTYPE.PIG;
        else if (selectID < 31)
            type = ANIMALTYPE.CAT;
        else if (selectID < 36)
            type = ANIMALTYPE.DOGT1;
        else if (selectID < 41)
            type = ANIMALTYPE.GOAT;
        else if (selectID < 46)
            type = ANIMALTYPE.CHICKIN;
        else if (selectID < 51)
            type = ANIMALTYPE.COW;
        else
            type = ANIMALTYPE.PEN;

        speed += MissionManager.instance.GetAddSpeed();
        // Hungry divides the gauge drain, so lowering it makes the gauge fall faster. For example,
        // with Hungry 60 the gauge loses 1 unit in 60 seconds; with Hungry 50 it loses 1 unit in
        // 50 seconds.
        Hungry -= MissionManager.instance.GetAddFood();

        poop += MissionManager.instance.GetStartPoop();
        bomb += MissionManager.instance.GetStartBomb();

        // Parents the model half a unit down at 1.2 scale. Both rotations are reset so the model
        // lines up with the player's forward direction.
        model.transform.parent = transform;
        model.transform.localPosition = new Vector3(0, -0.5f, 0);
        model.transform.localScale = Vector3.one * 1.2f;
        transform.localRotation = Quaternion.identity;
        model.transform.localRotation =Quaternion.identity;
    }

    public void TryCapture()
    {
        // A capture counts only after the cooldown has run out and while the player is not
        // unbeatable.
        if (noCaptureTime < 0 && !bUnbeatable)
        {
            noCaptureTime = noCaptureLength;
            life--;
            if (life < 0) SetDie();
        }
    }

    void OnDestroy()
    {
        // Clears the static reference so a later Player can register in Start.
        instance = null;
    }
    /// <summary>
    /// Counts down unbeatable time and undoes the growth. In the last 4 seconds the scale is t/4 +
    /// 1, shrinking from 2 toward 1 (t = 2 gives 1.5). Below zero the scale snaps to 1 and the mode
    /// ends.
    /// </summary>
    void processUnbeatable()
    {
        if (bUnbeatable)
        {
            unbeatableTime -= Time.deltaTime;

            if (unbeatableTime < 0)
            {
                bUnbeatable = false;
                transform.localScale = new Vector3(1, 1, 1);
            }
            else if (unbeatableTime < 4)
            {
                float size = ((unbeatableTime / 4) + 1);
                transform.localScale = new Vector3(size, size, size);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // The sound and gauge blocks run only after TimeManager has started, and they come before
        // the DIE check.
        if (TimeManager.instance.bStart)
        {
            #region Animal Sound
            // Range excludes 600, so the animal sound has a 1-in-600 chance per frame.
            int chance = UnityEngine.Random.Range(0, 600);

            if (chance == 0 && life > -1)
            {
                SoundManager.instance.MakeAnimal();
            }

            #endregion

            #region Gage
            if (bUnbeatable)
            {
                // While unbeatable, the gauge is pinned at 1.5 before the drain, so it stays near
                // full.
                FoodGage = 1.5f;
            }

            // Example: with Hungry 60, a gauge starting at 1.5 reaches 0 after 90 seconds; the bar
            // stays full until it falls below 1.
            FoodGage -= Time.deltaTime / Hungry;
            if (FoodGage < 1)
                foodGage.fillAmount = FoodGage;
            else
                foodGage.fillAmount = 1.0f;
            #endregion
        }

        if (state == PLAYERSTATE.DIE)
            return;


        processUnbeatable();

        //input움직임
        if (ControlManager.instance.moveValue.magnitude > 0)
        {
            // Any input cancels a pending walk to a person.
            reservePeople = null;
            //일반
            if (!bUnbeatable)
            {
               
                Vector3 Mov = Vector3.zero;
                // Distance and the step use the same speed * deltaTime factor. Input magnitude 1,
                // speed 5 and a 0.02 s frame add 0.1.
                Distance += ControlManager.instance.moveValue.magnitude * Time.deltaTime * speed;

                Mov = transform.position + (ControlManager.instance.moveValue * Time.deltaTime * speed);

                // LookAt runs first so the player faces the step target. Warp then places the
                // agent there without pathfinding.
                transform.LookAt(Mov);
                agent.Warp(Mov); //이동

                if(state != PLAYERSTATE.RUN)
                    SetRun();

               
                CameraManager.instance.SetState(CAMERASTATE.FIRSTSPRINT);

            }
            else //펫매쉬
            {
                Vector3 Mov = Vector3.zero;

                // Same step as above, but with growSpeed and the SPRINT camera.
                Distance += ControlManager.instance.moveValue.magnitude * Time.deltaTime * growSpeed;
                Mov = transform.position + (ControlManager.instance.moveValue * Time.deltaTime * growSpeed);

                transform.LookAt(Mov);
                agent.Warp(Mov); //이동

                if (state != PLAYERSTATE.RUN)
                    SetRun();


                CameraManager.instance.SetState(CAMERASTATE.SPRINT);

            }

            // While moving, this cycles down from 0.5 and back every half second; without input it
            // is reset to 0.5.
            workingEffect -= Time.deltaTime;
            if (workingEffect < 0)
            {
                workingEffect = 0.5f;
            }
          
        }
        else
        {

            // SetIdle runs only on the transition, so one random idle clip is chosen per stop
            // rather than every frame. MEET is kept until the next input.
            if (state != PLAYERSTATE.IDLE && state != PLAYERSTATE.MEET)
            {
                SetIdle();
            }

            // The agent has no path left after a ReservePeople walk, so the meet animation plays
            // once and the reservation is dropped.
            if (reservePeople != null && !agent.hasPath)
            {
                SetPeopleMeet();
                reservePeople = null;
            }

            CameraManager.instance.SetState(CAMERASTATE.IDLE);

            workingEffect = 0.5f;
        }
        // Re-applies speed each frame, so changes to speed reach the agent.
        agent.speed = speed;

        noCaptureTime -= Time.deltaTime;
        // Keeps counting past zero outside unbeatable mode so BoosterOn's < 0 test holds.
        if (!bUnbeatable) unbeatableTime -= Time.deltaTime;
        
    }

    public void BoosterOn()
    {
        // No booster can start during an unbeatable period, because unbeatableTime is then at or
        // above zero. A booster lasts 5 seconds and changes scale only once processUnbeatable
        // reaches the last 4 seconds.
        if (unbeatableTime < 0)
        {
            if (booster > 0)
            {
                unbeatableTime = 5;
                bUnbeatable = true;
                booster--;
            }
        }
    }

    public void intoUnbeatable()
    {
        // 30 seconds at growRate scale; this overwrites any booster time that was running.
        unbeatableTime = 30;

        transform.localScale = new Vector3(growRate, growRate, growRate);

        bUnbeatable = true;
    }

    public void useBomb()
    {
        // Requires a stock and a living player (life > -1).
        if (bomb > 0 && life > -1)
        {
            bomb--;
            ItemManager.instance.useBomb(transform.position);
            SoundManager.instance.MakeHit();
        }
    }
    public void useBanana() // 응가
    {
        if (poop > 0 && life > -1)
        {
            poop--;
            ItemManager.instance.usePoop(transform.position);
            SoundManager.instance.MakePoopUse();
        }
    }

    /// <summary>
    /// Crossfades over 0.25 seconds. Looping is the default; the death clips pass Once so they do
    /// not loop.
    /// </summary>
    void PlayAnimation(string name, WrapMode mode = WrapMode.Loop)
    {
        ani.wrapMode = mode;
        ani.CrossFade(name, 0.25f);
    }

    public void SetRun()
    {
        state = PLAYERSTATE.RUN;
        // Ids of 51 and up have "-01" clip names.
        if(selectID < 51)
            PlayAnimation("run");
        else
            PlayAnimation("run-01");//주인공
    }

    public void SetDie()
    {
        // The guard turns repeat calls into no-ops, so the dust and game-over sequence starts
        // once.
        if (state != PLAYERSTATE.DIE)
        {
            state = PLAYERSTATE.DIE;
            if(selectID < 51)
                PlayAnimation("death", WrapMode.Once);
            else
                PlayAnimation("death-01", WrapMode.Once);//주인공

            // Stops and disables the agent so it stays put. SetIdle and SetPeopleMeet turn it back
            // on.
            agent.Stop();
            agent.enabled = false;
            StartCoroutine(makeDust());
            SoundManager.instance.MakeAnimalOver();
        }

    }

    IEnumerator makeDust()
    {
        yield return null;

        // 15 bursts 0.25 seconds apart, about 3.75 seconds before game over.
        for (int i = 0; i < 15; i++)
        {
            EffectManager.instance.MakeCrashDust(transform.position);
            SoundManager.instance.MakeHit();
            yield return new WaitForSeconds(0.25f);
        }

        IGUEvent.instance.SetGameOver();

        SoundManager.instance.MakeGameOver();
    }

    public void SetIdle()
    {

        // Re-enables the agent before anything else, since SetDie may have turned it off;
        // ResetPath and Stop at the end clear any destination.
        agent.enabled = true;
        state = PLAYERSTATE.IDLE;

        if (selectID < 51)
        {
            // The integer Range excludes 7, so each of the seven cases is equally likely.
            int idle = Random.Range(0, 7);
            switch (idle)
            {
                case 0:
                    PlayAnimation("idle_01");
                    break;
                case 1:
                    PlayAnimation("idle_02");
                    break;
                case 2:
                    PlayAnimation("idle_03");
                    break;

                case 3:
                    PlayAnimation("shaking");
                    break;
                case 4:
                    PlayAnimation("sitting");
                    break;
                case 5:
                    PlayAnimation("wash");
                    break;
                case 6:
                    PlayAnimation("digging");
                    break;

            }
        }
        else
        {
            int idle = Random.Range(0, 7);
            switch (idle)
            {
                case 0:
                    PlayAnimation("idle-01");
                    break;
                case 1:
                    PlayAnimation("idle-02");
                    break;
                case 2:
                    PlayAnimation("idle-03");
                    break;

                case 3:
                    PlayAnimation("joke");
                    break;
                case 4:
                    PlayAnimation("eating");
                    break;
                case 5:
                    PlayAnimation("sitting");

                    break;
                case 6:
                    PlayAnimation("drinking");
                    break;

            }
        }
        agent.ResetPath();
        agent.Stop();
    }
    public void SetPeopleMeet()
    {
        agent.enabled = true;
        state = PLAYERSTATE.MEET;
        if (selectID < 51)
            PlayAnimation("happy");
        else
            PlayAnimation("eating");

        agent.ResetPath();
        agent.Stop();
    }

    #region People

    /// <summary>
    /// 대기
    /// </summary>
    /// <param name="people"></param>
    public void ReservePeople(People people)
    {
        reservePeople = people;
        // The agent pathfinds here, and Update turns arrival (no path) into a MEET.
        agent.SetDestination(people.transform.position);
        transform.LookAt(reservePeople.transform);
        // Keeps only yaw so the player does not tilt up or down toward the person.
        Vector3 rot = transform.localEulerAngles;
        rot.x = 0;
        rot.z = 0;
        transform.localEulerAngles = rot;
    }

    #endregion
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            if (bUnbeatable)
            {
                Enemy enemy = collision.gameObject.GetComponent<Enemy>();
                // Only unbeatable contact knocks enemies down. Enemies already in BOMB_FALL are
                // skipped, so the effects play once per knockdown.
                if (enemy != null && enemy.state != EnemyMode.BOMB_FALL)
                {
                    EffectManager.instance.MakeHit(collision.contacts[0].point);
                    SoundManager.instance.MakeHit();
                    SoundManager.instance.MakeAnimal();
                    enemy.SetBombFall();

                }
            }

        }
     
        else if (collision.gameObject.layer == LayerMask.NameToLayer("Capture"))   //캡쳐에 잡힘
        {
            // Unbeatable ignores capture contacts completely.
            if (bUnbeatable)
            {
                return;
            }


            Capture capture = collision.gameObject.GetComponent<Capture>();

            Enemy enemy = capture.Parent;



            // A capture counts only while its parent enemy is chasing.
            if (enemy.state == EnemyMode.CHASE || enemy.state == EnemyMode.CHASE_FAST)
            {
                TryCapture();
            }

        }
        else if (collision.gameObject.layer == LayerMask.NameToLayer("Item"))
        {
            ItemBase item = collision.gameObject.GetComponent<ItemBase>();
            if (item == null)
            {
                return;
            }


            // Only items still in Existance are taken; whatever their type, they are destroyed
            // below.
            if (item.state == ITEMSTATE.Existance)
            {
                switch (item.type)
                {
                    case ITEMTYPE.BOMB:
                        bomb++;
                        item.lifeTime = 0;
                        EffectManager.instance.MakeItemEat(item.transform.position);
                        SoundManager.instance.MakeEatItem();
                        break;
                    case ITEMTYPE.POOP:
                        poop++;
                        item.lifeTime = 0;
                        EffectManager.instance.MakeItemEat(item.transform.position);
                        SoundManager.instance.MakeEatItem();
                        break;
                    case ITEMTYPE.UNBEAT:
                        intoUnbeatable();
                        item.lifeTime = 0;
                        EffectManager.instance.MakeItemEat(item.transform.position);
                        SoundManager.instance.MakeUnbeat();
                        SoundManager.instance.MakeEatItem();
                        //무적 생성
                        break;
                    case ITEMTYPE.COIN:
                        coin++;
                        item.lifeTime = 0;
                        // Each coin also adds 30 to the score.
                        GameManager.instance.score += 30;
                        EffectManager.instance.MakeItemEat(item.transform.position);
                        SoundManager.instance.MakeEatItem();
                        break;
                    case ITEMTYPE.FOOD:
                        // Worked example: 0.9 becomes 1.1. The next food finds 1.1 > 1, so it
                        // resets to 1.5 and adds one poop.
                        if (FoodGage > 1) //배고픔이 1이상이면 다 채우면서 응가하나 더주기
                        {
                            FoodGage = 1.5f;
                            poop++;
                        }
                        else
                            FoodGage += 0.2f;
                        EffectManager.instance.MakeFoodEat(item.transform.position);
                        SoundManager.instance.MakeEatItem();
                        break;
                }

                Destroy(item.gameObject);
            }
        }
    }
}
