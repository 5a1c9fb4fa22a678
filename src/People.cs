/*
 * Runs one crowd character as a timed state machine. Start saves the spawn pose, sets how long
 * each state lasts and rolls a fruit count. Update then advances two timers and runs ProcessAI and
 * ProcessEND every frame. When CheckAIFinish reports that the current state is over, ProcessEND
 * picks the next state at random, mostly idle or talk. Each Set method changes the state, wrap
 * mode and clip together. A hit from the Player layer runs Reaction, which uses the fruit count
 * and a cooldown to choose a hate, empty or give reaction; a give moves one fruit onto
 * Player.instance.poop.
 */
using System;
using UnityEngine;

/// <summary>
/// Order matters here: the integer value of each member is the index into stateLength, IDLE being 0
/// and WALK being 6, so reordering or adding members means changing the array built in Start to
/// match.
/// </summary>
public enum PeopleMode
{
    IDLE,
    TALK,
    LOVE,
    ZERO,
    MOVE,
    HATE,
    WALK
}

public class People : MonoBehaviour
{

    /// <summary>
    /// Spawn position and rotation taken in Start; the rotation is put back on the transform each
    /// time SetIdle or SetTalk runs.
    /// </summary>
    public Vector3 Position; // 캐릭터 위치
    public Quaternion Rotation; // 캐릭터 로테이션

    /// <summary>
    /// Starts at -1, 0 or 1; Reaction reads its sign (negative plays hate, zero plays empty,
    /// positive gives) and each give lowers it by one.
    /// </summary>
    public int haveFruits; // 캐릭터가 드랍할 과일 생성 개수

    /// <summary>
    /// Indexed by (int)state: 0 means the state ends when its clip stops playing, a positive value
    /// is a limit in seconds compared with leftTime, and a negative value would keep the state from
    /// ever ending.
    /// </summary>
    public float[] stateLength; // 각 상태별 대기 시간
    /// <summary>
    /// Seconds spent in the current state; grows in Update and goes back to 0 when ProcessEND
    /// finishes a state or when MOVE loses its path.
    /// </summary>
    public float leftTime; // 대기 시간 체크
    

    /// <summary>
    /// Give cooldown, lowered every frame without a floor; Reaction gives a fruit only once it is
    /// at or below 0, then sets it to 10 seconds.
    /// </summary>
    public float reActionTime; // 반응 딜레이

    public PeopleMode state; // 현재 상태
    public GameObject model; // 캐릭터 모델 GameObject
    public Animation ani; // 캐릭터 모델에 붙은 Animation Component
    public NavMeshAgent agent; // 캐릭터 모델에 붙은 Nav Component
    public bool single; // 혼자 다니는 스탭
    public bool swimer; // 수영복 입은 사람
    public bool playerBlue; // 파란색 스포츠 복장 입은 사람
    public bool playerRed; // 빨간색 스포츠 복장 입은 사람
    public bool referee;
    
    // Use this for initialization
    void Start()
    {
        Position = transform.position;
        Rotation = transform.rotation;
        // Durations in enum order: IDLE 3 s, TALK, LOVE and ZERO until their clip ends, MOVE 99 s,
        // HATE 3 s, WALK 99 s.
        stateLength = new float[7] { 3.0f, 0, 0, 0, 99.0f, 3.0f, 99.0f };

        // SetIdle sets the wrap mode and crossfades straight away, so ani must already be assigned
        // when Start runs.
        SetIdle();
        // The int overload excludes the upper bound, so this gives -1, 0 or 1 with equal odds.
        haveFruits = UnityEngine.Random.Range(-1, 2);
      

        reActionTime = 0.0f;

        
      
    }


    // Update is called once per frame
    void Update()
    {
        if (!TimeManager.instance.bStart)
        {
            ani.enabled = true;
        }
        else
        {
            ani.enabled = true;
        }

        // Both timers advance before the AI steps so the checks below see this frame's elapsed
        // time.
        leftTime += Time.deltaTime;
        reActionTime -= Time.deltaTime;

        ProcessAI();
        ProcessEND();


    }

  
    void ProcessAI()
    {
        switch (state)
        {
            case PeopleMode.IDLE:

                break;
            case PeopleMode.HATE:

                break;
            case PeopleMode.LOVE:

                break;
            case PeopleMode.MOVE:
                // MOVE ends early once the agent has no path; leftTime is cleared so the new idle
                // gets its full 3 seconds.
                if (agent.hasPath == false)
                {
                    SetIdle();
                    leftTime = 0;
                }

                break;
            case PeopleMode.TALK:

                break;
            case PeopleMode.WALK:

                break;
            case PeopleMode.ZERO:

                break;

        }
    }
    void ProcessEND()
    {
        // Drawn every frame even when no state ends; the values run from 0 to 1999.
        int chance = UnityEngine.Random.Range(0, 2000);
        bool end = CheckAIFinish();
        // leftTime is cleared here before the next state is picked, because the Set methods don't
        // reset it themselves.
        if (end)
        {
            leftTime = 0;
            switch (state)
            {
                case PeopleMode.IDLE:
                    // Example: a chance of 420 is under 500, so idle repeats (25% odds). From 500
                    // up, a single character still idles, while any other character starts
                    // talking, which gives talk 75% odds.
                    if (chance < 500)
                    {
                        SetIdle();
                    }
                    else if (single)
                    {
                        SetIdle();
                    }
                    else
                    {
                        SetTalk();
                    }
                    break;


                case PeopleMode.HATE:

                    SetIdle();
                    break;
                case PeopleMode.LOVE:

                    SetIdle();
                    break;
                // MOVE and WALK have no follow-up, so after their 99 seconds only leftTime is
                // reset and the same state keeps running.
                case PeopleMode.MOVE:


                    break;
                case PeopleMode.TALK:
                    // Values 0 to 1599 (80%) go back to idle; the remaining 20% play another talk
                    // clip.
                    if (chance < 1600)
                    {
                        SetIdle();
                    }
                    else
                    {
                        SetTalk();
                    }

                    break;
                case PeopleMode.WALK:

                    break;
                case PeopleMode.ZERO:
                    SetIdle();
                    break;
            }

        }
    }
    bool CheckAIFinish()
    {
        // Example: TALK has length 0, so it finishes on the first frame its once-wrapped clip is
        // no longer playing. IDLE has length 3, so it finishes on the frame leftTime passes 3, say
        // at 3.02.
        if (stateLength[(int)state] == 0)
        {
            if (ani.isPlaying == false)
                return true;
        }

        if (stateLength[(int)state] > 0)
        {
            if (leftTime > stateLength[(int)state])
                return true;
        }
        return false;
    }
    public void SetIdle()
    {

        // Range(0, 5) gives 0 to 4, so each switch below always takes a numbered case and its
        // default is not reached.
        int per = UnityEngine.Random.Range(0, 5);
        state = PeopleMode.IDLE;
        ani.wrapMode = WrapMode.Loop;


        // The role flags are checked in this order, so a character marked both swimer and referee
        // gets the swimming clip.
        if (swimer)
        {
            ani.CrossFade("swimming", 0.5f);
        }
        else if (playerBlue|| playerRed )
        {
            switch (per)
            {
                case 0:
                    ani.CrossFade("cheer", 0.5f);
                    break;
                case 1:
                    ani.CrossFade("dancing-01", 0.5f);
                    break;
                case 2:
                    ani.CrossFade("dancing-02", 0.5f);
                    break;
                case 3:
                    ani.CrossFade("gym-03", 0.5f);
                    break;
                case 4:
                    ani.CrossFade("gym-01", 0.5f);
                    break;
                default:
                    ani.CrossFade("gym-02", 0.5f);
                    break;
            }

        }
        else if (referee)
        {
            switch (per)
            {
                case 0:
                    ani.CrossFade("cheer", 0.5f);
                    break;
                case 1:
                    ani.CrossFade("dancing-01", 0.5f);
                    break;
                case 2:
                    ani.CrossFade("dancing-02", 0.5f);
                    break;
                case 3:
                    ani.CrossFade("dancing-03", 0.5f);
                    break;
                case 4:
                    ani.CrossFade("eating", 0.5f);
                    break;
                default:
                    ani.CrossFade("gym-01", 0.5f);
                    break;
            }
        }
        else
        {
            switch (per)
            {
                case 0:
                    ani.CrossFade("idle-01", 0.5f);
                    break;
                case 1:
                    ani.CrossFade("idle-02", 0.5f);
                    break;
                case 2:
                    ani.CrossFade("idle-03", 0.5f);
                    break;
                case 3:
                    ani.CrossFade("idle-04", 0.5f);
                    break;
                case 4:
                    ani.CrossFade("idle-05", 0.5f);
                    break;
                default:
                    ani.CrossFade("idle-01", 0.5f);
                    break;
            }

        }

        transform.rotation = Rotation;

    }
    void SetTalk()
    {
        int per = UnityEngine.Random.Range(0, 5);
        state = PeopleMode.TALK;
        // The Once wrap lets the clip stop, and that stop is how CheckAIFinish ends TALK, whose
        // length is 0.
        ani.wrapMode = WrapMode.Once;
        switch (per)
        {
            case 0:

                ani.CrossFade("talk-discuss-01", 0.5f);
                break;
            case 1:
                ani.CrossFade("talk-discuss-02", 0.5f);
                break;
            case 2:
                ani.CrossFade("talk-no", 0.5f);
                break;
            case 3:
                ani.CrossFade("talk-speech", 0.5f);
                break;
            case 4:
                ani.CrossFade("talk-yes", 0.5f);
                break;
            default:
                ani.CrossFade("talk-discuss-01", 0.5f);
                break;

        }

        transform.rotation = Rotation;
    }
    /// <summary>
    /// Like SetLove, this uses a once-wrapped clip and a zero-length state, so ProcessEND sends the
    /// character back to idle when the clip stops.
    /// </summary>
    void SetZero()
    {

        state = PeopleMode.ZERO;
        ani.wrapMode = WrapMode.Once;
        ani.CrossFade("empty", 0.5f);
    }
    void SetLove()
    {

        state = PeopleMode.LOVE;
        ani.wrapMode = WrapMode.Once;
        ani.CrossFade("give", 0.5f);
    }
    void SetMove()
    {

        state = PeopleMode.MOVE;
        ani.wrapMode = WrapMode.Loop;
        ani.CrossFade("walk-02", 0.5f);
    }

    /// <summary>
    /// The clip loops, so HATE ends on its 3-second limit rather than when the clip stops, and
    /// ProcessEND then returns the character to idle.
    /// </summary>
    void SetHate()
    {

        state = PeopleMode.HATE;
        ani.wrapMode = WrapMode.Loop;
        ani.CrossFade("evil", 0.5f);
    }
    void SetWALK()
    {

        state = PeopleMode.WALK;
        ani.wrapMode = WrapMode.Loop;
        ani.CrossFade("walk-01", 0.5f);
    }
    /// <summary>
    /// Example: with haveFruits 1 and reActionTime -4, the character gives, the count drops to 0
    /// and the cooldown becomes 10. A hit 3 s later sees 0 fruits and plays empty. A positive count
    /// during the cooldown also plays empty.
    /// </summary>
    public void Reaction()
    {
        if (haveFruits < 0)
        {
            SetHate();

        }
        else if (haveFruits == 0)
        {
            SetZero();
        }
        else if (reActionTime <= 0.0f)
        {
            reActionTime = 10.0f;
            SetLove();
            haveFruits -= 1;
            Player.instance.poop += 1;
        }
        else
        {
            SetZero();
        }

    }
    public void OnCollisionEnter(Collision collision)
    {
        // The layer index is looked up by name; only colliders on the Player layer start a
        // reaction.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Reaction();
        }
    }
}
