/*
 * Keeps template objects for guards, townspeople, swimmers, players, referees and animals, and
 * hands out new copies of them. Start, on the first instance only, appends each root's children to
 * the matching list, then deactivates the root so the templates are hidden. The Get methods choose
 * a template at random or by index and return a fresh Instantiate clone, so Start must have filled
 * the lists before any call.
 */
using UnityEngine;
using System.Collections.Generic;

/*
	캐릭터를 생성해주는 매니저입니다.
*/

public class CharacterManager : MonoBehaviour {

	/* 싱글톤 */

	public static CharacterManager instance;

	/* 에너미 프리펜 */

	public GameObject rootGuards;
	public List<GameObject> listGuards;

	/* 일반인 프리펜 */

	public GameObject rootMales;
	public List<GameObject> listMales;

	public GameObject rootFemales;
	public List<GameObject> listFemales;

	/* 일반인 수영복 프리펜 */

	public GameObject rootMalesSwim;
	public List<GameObject> listMalesSwim;

	/* 플레이어 프리펜 */

	public GameObject rootMalesPlayer;
	public List<GameObject> listMalesPlayer;

	/* 심판 프리펜 */

	public GameObject rootMalesReferee;
	public List<GameObject> listMalesReferee;

	/* 수영하는 사람들 */

	public GameObject rootFemalesSwim;
	public List<GameObject> listFemalesSwim;

	/* 애니멀 프리펜 */

	public GameObject rootAnimals;
	public List<GameObject> listAnimals;

	void Start () {
		if(instance == null){
			instance = this;
			int max;
			// guards
			max = rootGuards.transform.GetChildCount();
			for(int i=0;i<max;i++){
				listGuards.Add(rootGuards.transform.GetChild(i).gameObject);
			}
			// Deactivating the root hides every template child in the scene, while the list
			// entries still reference them, so Instantiate can keep copying them.
			rootGuards.active = false;
			// males
			max = rootMales.transform.GetChildCount();
			for(int i=0;i<max;i++){
				listMales.Add(rootMales.transform.GetChild(i).gameObject);
			}
			rootMales.active = false;
			// females
			max = rootFemales.transform.GetChildCount();
			for(int i=0;i<max;i++){
				listFemales.Add(rootFemales.transform.GetChild(i).gameObject);
			}
			rootFemales.active = false;
			// animals
			max = rootAnimals.transform.GetChildCount();
			for(int i=0;i<max;i++){
				listAnimals.Add(rootAnimals.transform.GetChild(i).gameObject);
			}
			rootAnimals.active = false;
			// female swim
			max = rootFemalesSwim.transform.GetChildCount();
			for(int i=0;i<max;i++){
				listFemalesSwim.Add(rootFemalesSwim.transform.GetChild(i).gameObject);
			}
			rootFemalesSwim.active = false;
			// male swim
			max = rootMalesSwim.transform.GetChildCount();
			for(int i=0;i<max;i++){
				listMalesSwim.Add(rootMalesSwim.transform.GetChild(i).gameObject);
			}
			rootMalesSwim.active = false;
			// player male
			max = rootMalesPlayer.transform.GetChildCount();
			for(int i=0;i<max;i++){
				listMalesPlayer.Add(rootMalesPlayer.transform.GetChild(i).gameObject);
			}
			rootMalesPlayer.active = false;
			// referee male
			max = rootMalesReferee.transform.GetChildCount();
			for(int i=0;i<max;i++){
				listMalesReferee.Add(rootMalesReferee.transform.GetChild(i).gameObject);
			}
			rootMalesReferee.active = false;
		}
	}

	private void OnDestroy(){
		instance = null;
	}

	/// <summary>
	/// A negative type picks a random guard. Otherwise the type wraps into range with modulo: type
	/// 7 with 3 guards gives index 1. An empty guard list makes either path throw.
	/// </summary>
	public GameObject GetGuard(int type=-1){
		// 빈 경우
		if(type < 0){
			int max = listGuards.Count;
			int ran = Random.Range(0,max);
			return GameObject.Instantiate(listGuards[ran]);
		}
		// 그 외
		int guard = listGuards.Count;
		type = type % guard;
		return GameObject.Instantiate(listGuards[type]);
	}

	public GameObject GetPeople(){
		// 남녀 랜덤 뽑기
		int what = Random.Range(0,2);
		int maxFemale = listFemales.Count;
		int maxMale = listMales.Count;
		if(what == 0){	// 여성
			int slot = Random.Range(0,maxFemale);
			return GameObject.Instantiate(listFemales[slot]);
		}
		else{ 			// 남성
			int slot = Random.Range(0,maxMale);
			return GameObject.Instantiate(listMales[slot]);
		}
	}

	/// <summary>
	/// Makes the same even choice as GetPeople, but draws from the swimwear lists.
	/// </summary>
	public GameObject GetPeopleSwim(){
		int what = Random.Range(0,2);
		int maxFemale = listFemalesSwim.Count;
		int maxMale = listMalesSwim.Count;
		if(what == 0){	// 여성
			int slot = Random.Range(0,maxFemale);
			return GameObject.Instantiate(listFemalesSwim[slot]);
		}
		else{ 			// 남성
			int slot = Random.Range(0,maxMale);
			return GameObject.Instantiate(listMalesSwim[slot]);
		}
	}

	/// <summary>
	/// Relies on the player root having at least two children in a fixed order: index 0 is the B
	/// variant and index 1 is the R variant.
	/// </summary>
	public GameObject GetPeoplePlayerB(){
		return GameObject.Instantiate(listMalesPlayer[0]);
	}

	public GameObject GetPeoplePlayerR(){
		return GameObject.Instantiate(listMalesPlayer[1]);
	}

	public GameObject GetPeopleReferee(){
		int max = listMalesReferee.Count;
		int ran = Random.Range(0,max);
		return GameObject.Instantiate(listMalesReferee[ran]);
	}


}
