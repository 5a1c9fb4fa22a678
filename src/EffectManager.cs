/*
 * Spawns one-off visual effects at world positions. Start, on the first instance only, fills one
 * list per effect group with the children of that group's root object. Each public method returns
 * at once when IGUEvent's EFFECT option is off. Otherwise it clones a random template from its
 * list, parents the clone under this manager, places it and activates it. Nothing in this class
 * removes the clones.
 */
using UnityEngine;
using System.Collections.Generic;

/*
	이팩트를 담당하는 매니저
*/

public class EffectManager : MonoBehaviour {

	public static EffectManager instance;

	// boom
	public GameObject Booms;
	// use item
	public GameObject ItemUse;
	// appear by firework
	public GameObject DisappearFire;
	// appear by dust
	public GameObject DisappearDust;
	// player's head dust
	public GameObject WorkingDust;
	// hit
	public GameObject Hit;
	// player's Poop effect
	public GameObject PoopEffect;
	// player's Food eat
	public GameObject FoodEat;
	// player's item eat
	public GameObject ItemEat;
	// crash dust
	public GameObject CrashDust;

	// root each effect parent
	private List<GameObject> listBoom;
	/// <summary>
	/// These lists stay null until Start runs on the first instance, so an effect call made before
	/// that throws instead of spawning.
	/// </summary>
	private List<GameObject> listUseItem;
	private List<GameObject> listDisappearFirework;
	private List<GameObject> listDisappearDust;
	private List<GameObject> listWorkingDust;
	private List<GameObject> listHit;
	private List<GameObject> listPoopEffect;
	private List<GameObject> listFoodEat;
	private List<GameObject> listItemEat;
	private List<GameObject> listCrashDust;

	/// <summary>
	/// Unlike CharacterManager's Start, this one leaves the roots active. Each clone is activated
	/// explicitly when it is spawned, whatever the template's own state.
	/// </summary>
	void Start () {
		if(instance == null){
			instance = this;

			listBoom = new List<GameObject>();
			listUseItem = new List<GameObject>();
			listDisappearFirework = new List<GameObject>();
			listDisappearDust = new List<GameObject>();
			listWorkingDust = new List<GameObject>();
			listHit = new List<GameObject>();
			listPoopEffect = new List<GameObject>();
			listFoodEat = new List<GameObject>();
			listItemEat = new List<GameObject>();
			listCrashDust = new List<GameObject>();

			for(int i=0;i<Booms.transform.GetChildCount();i++){ // boom
				listBoom.Add(Booms.transform.GetChild(i).gameObject);
			}

			for(int i=0;i<ItemUse.transform.GetChildCount();i++){ // useItem
				listUseItem.Add(ItemUse.transform.GetChild(i).gameObject);
			}

			for(int i=0;i<DisappearFire.transform.GetChildCount();i++){ // firework
				listDisappearFirework.Add(DisappearFire.transform.GetChild(i).gameObject);
			}

			for(int i=0;i<DisappearDust.transform.GetChildCount();i++){ // disDust
				listDisappearDust.Add(DisappearDust.transform.GetChild(i).gameObject);
			}

			for(int i=0;i<WorkingDust.transform.GetChildCount();i++){ // workingdust
				listWorkingDust.Add(WorkingDust.transform.GetChild(i).gameObject);
			}

			for(int i=0;i<Hit.transform.GetChildCount();i++){ // hit
				listHit.Add(Hit.transform.GetChild(i).gameObject);
			}

			for(int i=0;i<PoopEffect.transform.GetChildCount();i++){ // Poop
				listPoopEffect.Add(PoopEffect.transform.GetChild(i).gameObject);
			}

			for(int i=0;i<FoodEat.transform.GetChildCount();i++){ // FoodEat
				listFoodEat.Add(FoodEat.transform.GetChild(i).gameObject);
			}

			for(int i=0;i<ItemEat.transform.GetChildCount();i++){ // ItemEat
				listItemEat.Add(ItemEat.transform.GetChild(i).gameObject);
			}

			for(int i=0;i<CrashDust.transform.GetChildCount();i++){ // CrashDust
				listCrashDust.Add(CrashDust.transform.GetChild(i).gameObject);
			}
		}
	}

	public void OnDestroy(){
		instance = null;
	}

	/* 각종 이팩트 */

	public void MakeBoom(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}
		// Lifts the explosion one unit above the given point. For example, a point at y = 0 spawns
		// the boom at y = 1.
		position.y += 1f;
		// Random.Range with ints excludes the maximum, so ran covers every index of listBoom. An
		// empty list makes the index access throw.
		int ran = Random.Range(0,listBoom.Count);
		GameObject boom = GameObject.Instantiate(listBoom[ran]);
		// The world position is assigned after parenting, so the manager's own transform does not
		// shift where the effect appears.
		boom.transform.parent = transform;
		boom.transform.position = position;
		boom.active = true;
	}

	/// <summary>
	/// Follows the same clone, parent, place and activate sequence as MakeBoom, but with no height
	/// offset.
	/// </summary>
	public void AppearItem(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}
		int ran = Random.Range(0,listUseItem.Count);
		GameObject item = GameObject.Instantiate(listUseItem[ran]);
		item.transform.parent = transform;
		item.transform.position = position;
		item.active = true;
	}

	public void DisappearFirework(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}
		int ran = Random.Range(0,listDisappearFirework.Count);
		GameObject effect = GameObject.Instantiate(listDisappearFirework[ran]);
		effect.transform.parent = transform;
		effect.transform.position = position;
		effect.active = true;
	}

	public void DisappearDusts(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}
		int ran = Random.Range(0,listDisappearDust.Count);
		GameObject effect = GameObject.Instantiate(listDisappearDust[ran]);
		effect.transform.parent = transform;
		effect.transform.position = position;
		effect.active = true;
	}

	public void Working(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}
		int ran = Random.Range(0,listWorkingDust.Count);
		GameObject spray = GameObject.Instantiate(listWorkingDust[ran]);
		spray.transform.parent = transform;
		spray.transform.position = position;
		spray.active = true;
	}

	/// <summary>
	/// This method and those below repeat the AppearItem pattern, each with its own template list.
	/// </summary>
	public void MakeHit(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}
		int ran = Random.Range(0,listHit.Count);
		GameObject effect = GameObject.Instantiate(listHit[ran]);
		effect.transform.parent = transform;
		effect.transform.position = position;
		effect.active = true;
	}

	public void MakePoop(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}
		int ran = Random.Range(0,listPoopEffect.Count);
		GameObject effect = GameObject.Instantiate(listPoopEffect[ran]);
		effect.transform.parent = transform;
		effect.transform.position = position;
		effect.active = true;
	}

	public void MakeFoodEat(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}
		int ran = Random.Range(0,listFoodEat.Count);
		GameObject effect = GameObject.Instantiate(listFoodEat[ran]);
		effect.transform.parent = transform;
		effect.transform.position = position;
		effect.active = true;
	}

	public void MakeItemEat(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}
		int ran = Random.Range(0,listItemEat.Count);
		GameObject effect = GameObject.Instantiate(listItemEat[ran]);
		effect.transform.parent = transform;
		effect.transform.position = position;
		effect.active = true;
	}

	// make crash
	public void MakeCrashDust(Vector3 position){
		if(!IGUEvent.instance.EFFECT){
			return;
		}

		// 캐릭터가 충돌시 발생합니다.
		float x = Random.Range(-1f,1f);
		// Scatters the dust up to one unit on x and z, with both ends inclusive for floats. For
		// example, x = -0.4 and z = 0.7 move (5,0,5) to (4.6,0,5.7). The y value is untouched.
		float z = Random.Range(-1f,1f);
		position.x += x;
		position.z += z;

		// The template is picked after the offset, so two random draws decide the spot and one
		// decides the look.
		int ran = Random.Range(0,listCrashDust.Count);
		GameObject effect = GameObject.Instantiate(listCrashDust[ran]);
		effect.transform.parent = transform;
		effect.transform.position = position;
		effect.active = true;
	}
}
