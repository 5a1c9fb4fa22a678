/*
 * Drives a horizontal carousel of animal models for selecting a playable animal, with lock state
 * kept in PlayerPrefs. Start, on the first instance only, collects each child of animalsRoot with
 * its Animation and renderer, swaps every material for blackedMat, and lays the models out width
 * apart. It then restores original materials for indexes whose "AnimalsLock" key is 1. MoveLeft
 * and MoveRight change selectID, and processSelect, called every frame, slides this object toward
 * that index before settling the animal type and starting a random animation. playID follows
 * selectID only onto unlocked entries, and the lobby saves it when a scene starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Each selectID maps to one of these values by fixed index bands in SetAnimal.
/// </summary>
public enum ANIMALTYPE{
	SHEEP,
	DOGT2,
	DUCK,
	HORSE,
	PIG,
	CAT,
	DOGT1,
	GOAT,
	CHICKIN,
	COW,
	PEN
}

public class Animals : MonoBehaviour {
	/// <summary>
	/// Set by the first Start to run and cleared in OnDestroy; Lobby and other callers reach the
	/// carousel through it.
	/// </summary>
	public static Animals instance;
	public GameObject animalsRoot;
	public GameObject shadow;
	public Material blackedMat;
	public ANIMALTYPE type;
	/// <summary>
	/// animals, animations, animalsRenders and animalsMaterial are filled in the same loop, so one
	/// index refers to the same animal in all four; animalsLock uses that index too.
	/// </summary>
	public List<GameObject> animals=new List<GameObject>();
	public List<Animation> animations=new List<Animation>();
	public List<bool> animalsLock=new List<bool>();

	public List<SkinnedMeshRenderer> animalsRenders=new List<SkinnedMeshRenderer>();
	public List<Material> animalsMaterial=new List<Material>();
	/// <summary>
	/// preselectID is the index the carousel last settled on. selectID is the target index. playID
	/// is the last unlocked index chosen, and it is what gets saved for gameplay.
	/// </summary>
	public int preselectID=0, selectID=0,playID=0;
	public float width;
	// Use this for initialization
	void Start () {
		if(instance==null){
			// Index 26 is unlocked on every start, which is also the default for "SelectAnimal"
			// below.
			PlayerPrefs.SetInt("AnimalsLock26",1);
			instance=this;
			this.transform.position=Vector3.zero;
			// Only used when animalsRoot is null; otherwise the child count replaces it and is
			// saved for those later cases.
			int animalCount=PlayerPrefs.GetInt("animalcount",66);
			if(animalsRoot!=null){
				animalCount=animalsRoot.transform.GetChildCount();
				PlayerPrefs.SetInt("animalcount",animalCount);
				for(int i=0;i<animalCount;i++){
					
						GameObject obj=animalsRoot.transform.GetChild(i).gameObject;
						animals.Add(obj);
						Animation ani=obj.GetComponent<Animation>();
						animations.Add(ani);
						SkinnedMeshRenderer render=GetRenderer(obj);
						
						animalsRenders.Add(render);
						animalsMaterial.Add(render.material);
						// Locked models show blackedMat; the original material is kept so an
						// unlock can restore it.
						render.material=blackedMat;

					ani.Play("sitting");
					ani.wrapMode=WrapMode.Loop;
				}
				SetupModels();
			}
			Time.timeScale=1.0f;
			selectID=PlayerPrefs.GetInt("SelectAnimal",26);
			playID=selectID;
			preselectID=selectID;
			// animalsLock is built even without animalsRoot, so Unlock can run without any models.
			for(int i=0;i<animalCount;i++){
				 
				int unlocked=PlayerPrefs.GetInt("AnimalsLock"+i.ToString(),0);
				if( unlocked==1){
					animalsLock.Add(true);
					if(animalsRoot!=null){
						animalsRenders[i].material=animalsMaterial[i];
					}
				}else{
					animalsLock.Add(false);
				}

			}
			if(animalsRoot!=null){
				SetAnimal();
				StartCoroutine(waitAnimalSound());
			}


		}

	}
	/// <summary>
	/// Depth-first search for a SkinnedMeshRenderer, returning null if none is found. If several
	/// children contain one, the last child checked wins.
	/// </summary>
	SkinnedMeshRenderer GetRenderer(GameObject obj){
		SkinnedMeshRenderer result=obj.GetComponent<SkinnedMeshRenderer>();
		SkinnedMeshRenderer temp=null;
		if(result==null){
			int num=obj.transform.GetChildCount();
			for(int i=0;i<num;i++){
				
				temp=GetRenderer(obj.transform.GetChild(i).gameObject);
				if(temp!=null){

					result=temp;
				}
			}
		}
		
		return result;
	}
	IEnumerator waitAnimalSound(){
		// Waits one second before the first lobby animal sound.
		yield return new WaitForSeconds(1.0f);
		SoundManager.instance.MakeLobbyAnimal();
	}
	/// <summary>
	/// Does nothing for a locked selectID, so type keeps the last unlocked animal. Bands: 0–5 is
	/// SHEEP, then five indexes per type, and 51 and above is PEN; for example 26 gives CAT. state
	/// true also plays the lobby animal sound.
	/// </summary>
	public void SetAnimal(bool state=false) {
	
		if(animalsLock[selectID]==false){
			return;
		}
		if(selectID<6){
			type=ANIMALTYPE.SHEEP;
		}else if(selectID<11){
			type=ANIMALTYPE.DOGT2;
		}else if(selectID<16){
			type=ANIMALTYPE.DUCK;
		}else if(selectID<21){
			type=ANIMALTYPE.HORSE;
		}else if(selectID<26){
			type=ANIMALTYPE.PIG;
		}else if(selectID<31){
			type=ANIMALTYPE.CAT;
		}else if(selectID<36){
			type=ANIMALTYPE.DOGT1;
		}else if(selectID<41){
			type=ANIMALTYPE.GOAT;
		}else if(selectID<46){
			type=ANIMALTYPE.CHICKIN;
		}else if(selectID<51){
			type=ANIMALTYPE.COW;
		}else{
			type=ANIMALTYPE.PEN;
		}
		if(SoundManager.instance!=null && state){
			SoundManager.instance.MakeLobbyAnimal();
		}
	}
	void SetupModels(){
		for(int i=0;i<animals.Count;i++){
			GameObject obj=animals[i];
			Vector3 pos = obj.transform.position;
			pos.y=0.4f;
			pos.x=width*i;
			pos.z=0;
			obj.transform.position=pos;
			GameObject shadowObj=Instantiate(shadow);
			shadowObj.transform.parent=obj.transform;
			shadowObj.transform.localPosition=Vector3.zero;
		}

		shadow.SetActive(false);
	}
	/// <summary>
	/// While preselectID differs from selectID, eases this object a fraction of the gap each frame.
	/// With width 2, selectID 3, x 0 and deltaTime 0.016, the target is -6 and the step is -0.384.
	/// Once the gap is under 0.005 the move settles; otherwise the position snaps straight to the
	/// target.
	/// </summary>
	void processSelect(){
		
		if(preselectID!=selectID){
			// The animal being left goes back to sitting while the carousel moves.
			animations[preselectID].CrossFade("sitting");
			float tempPos = selectID * (-width);
			Vector3 pos = this.transform.position;
			float distance=tempPos-pos.x;
			pos.x = pos.x + (distance*Time.deltaTime *4.0f);
			this.transform.position = pos;	
			if(Mathf.Abs(distance)<0.005f){
				SetAnimal(true);
				preselectID=selectID;
				if(animalsLock[selectID]){
					playID=preselectID;
				}

				
				// Indexes below 51 use clip names with underscores; higher indexes use the
				// hyphenated set with different actions.
				if(animalsLock[selectID]&&(selectID<51)){
					// Random.Range with int arguments excludes the maximum, so i is 0 to 7 and one
					// of the eight branches always runs.
					int i=Random.Range(0,8);
					if(i==0){
						animations[preselectID].CrossFade("idle_01");
					}else if(i==1){
						animations[preselectID].CrossFade("idle_02");
					}else if(i==2){
						animations[preselectID].CrossFade("idle_03");
					}else if(i==3){
						animations[preselectID].CrossFade("jump");
					}else if(i==4){
						animations[preselectID].CrossFade("shaking");
					}else if(i==5){
						animations[preselectID].CrossFade("sitting");
					}else if(i==6){
						animations[preselectID].CrossFade("wash");
					}else if(i==7){
						animations[preselectID].CrossFade("digging");
					}
				}else if(animalsLock[selectID]){
					int i=Random.Range(0,8);
					if(i==0){
						animations[preselectID].CrossFade("idle-01");
					}else if(i==1){
						animations[preselectID].CrossFade("idle-02");
					}else if(i==2){
						animations[preselectID].CrossFade("idle-03");
					}else if(i==3){
						animations[preselectID].CrossFade("joke");
					}else if(i==4){
						animations[preselectID].CrossFade("eating");
					}else if(i==5){
						animations[preselectID].CrossFade("sitting");
					}else if(i==6){
						animations[preselectID].CrossFade("build");
					}else if(i==7){
						animations[preselectID].CrossFade("drinking");
					}
				}
			}
		}else{
			//선택되지 않았을때
			Vector3 pos=this.transform.position;
			pos.x=selectID*-width;
			this.transform.position=pos;
			preselectID=selectID;
		}
	}
	void OnDestroy(){
		instance=null;
	}
	/// <summary>
	/// Setting preselectID makes processSelect start sliding on the next frame. playID changes only
	/// when the new index is unlocked.
	/// </summary>
	public void MoveLeft() {
		if(selectID>0){
			preselectID=selectID;
			selectID--;
			if(animalsLock[selectID]){
				playID=selectID;
			}
		}
	}
	/// <summary>
	/// Sends the carousel back to the last unlocked animal.
	/// </summary>
	public void preMovePlay() {
		selectID=playID;

	}
	/// <summary>
	/// Counts entries in animalsLock that are still false.
	/// </summary>
	public int UnlockCount(){
		int count=0;
		for (int i=0;i<instance.animalsLock.Count;i++){
			if(animalsLock[i]==false){
				count+=1;
			}
		}

		return count;
	}
	/// <summary>
	/// Picks random indexes until it hits a locked one, then unlocks it, saves it, reveals its
	/// material and selects it. Returns -1 when nothing is locked, which also keeps the loop from
	/// running forever.
	/// </summary>
	public int Unlock(){
		if(UnlockCount()>0){
			while( true ){
				int rand=Random.Range(0,instance.animalsLock.Count);
				if(animalsLock[rand]==false){
					animalsLock[rand]=true;
					PlayerPrefs.SetInt("AnimalsLock"+rand.ToString(),1);

					if(animalsRoot!=null){
						animalsRenders[rand].material=animalsMaterial[rand];
					}

					selectID = rand;
					playID = selectID;
					return rand;
				}
			}
		}else{
			return -1;
		}
	}
	/// <summary>
	/// Always writes the key and restores the material, but returns true and moves the selection
	/// only when id was locked before.
	/// </summary>
	public bool Unlock(int id){
		bool change = false;
		PlayerPrefs.SetInt("AnimalsLock"+id.ToString(),1);
		if (animalsLock[id] == false) {
			change = true;
			selectID = id;
			playID = selectID;
		}
		animalsLock [id] = true;
		if(animalsRoot!=null){
			animalsRenders [id].material = animalsMaterial [id];
		}
		
		return change;
	}
	public void MoveRight(){
		if(selectID<animals.Count-1){
			preselectID=selectID;
			selectID++;
			if(animalsLock[selectID]==true){
				playID=selectID;
			}
		}
		
	}
	// Update is called once per frame
	void Update () {
		processSelect();
	}
}
