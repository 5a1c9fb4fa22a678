/*
 * Plays sounds by cloning template GameObjects from its lists, switching each clone on under this
 * object and moving it to an animal's or the player's position. Animal cries are chosen by
 * ANIMALTYPE, at random from every entry but the last, which MakeAnimalOver alone plays; single
 * effects come from fixed indices of listEffect. Callers reach it through the static instance, set
 * in Start and cleared in OnDestroy. Every method first checks a SOUND flag on
 * LobbyPopup.instance, IGUEvent.instance or both, returning without spawning when that flag is
 * off.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first SoundManager to run Start; later copies leave it pointing at the first one.
	/// </summary>
	public static SoundManager instance;

	/// <summary>
	/// Cry templates per animal type: MakeLobbyAnimal and MakeAnimal draw from every entry but the
	/// last, and MakeAnimalOver plays only the last, so each list needs at least one entry.
	/// </summary>
	public List<GameObject> listCat;
	public List<GameObject> listChickin;		
	public List<GameObject> listCow;
	public List<GameObject> listDogType1;
	public List<GameObject> listDogType2;
	public List<GameObject> listDuck;
	public List<GameObject> listGoat;
	public List<GameObject> listHorse;
	public List<GameObject> listPen;
	public List<GameObject> listPig;
	public List<GameObject> listSheep;
	/// <summary>
	/// Read by fixed index in the effect methods below, from 0 up to 15, so the list needs sixteen
	/// entries for every method to find its template.
	/// </summary>
	public List<GameObject> listEffect; // 1.itemAppear, 2.itemEat, 3.Boom1, 4.Boom2, 5.Poop Out, 6.Poop In, 7.Unbeat, 8.Firework, 9.PunchSound1, 10.PunchSound2, 11.GameStart, 12.GameOver, 13.CoinDrop, 14.ClickButton,15.UiPopupOpen


	/// <summary>
	/// Only the first instance to start claims the static field; a second copy keeps running, but
	/// instance still points at the first.
	/// </summary>
	void Start ()
	{
		if (instance == null) {
			instance = this;
		}
	}
	
	/// <summary>
	/// Clears instance unconditionally, so destroying any SoundManager, even a second copy, leaves
	/// instance null until another one runs Start.
	/// </summary>
	public void OnDestroy ()
	{
		instance = null;
	}

	/// <summary>
	/// Plays a random cry for the type held by Animals.instance, placed at that object's position.
	/// It obeys only LobbyPopup's SOUND flag and plays whenever no LobbyPopup exists.
	/// </summary>
	public void MakeLobbyAnimal(){

		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		// A type with no matching case spawns nothing, since there is no default branch.
		switch (Animals.instance.type) {
		case ANIMALTYPE.CAT:
			{
				// The int overload of Random.Range excludes its upper bound, so with four cat
				// cries Range(0,3) yields 0, 1 or 2 and index 3 is left for MakeAnimalOver; with
				// one entry Range(0,0) returns 0.
				int ran=UnityEngine.Random.Range(0,listCat.Count-1);
				GameObject obj=GameObject.Instantiate(listCat[ran]);
				// Instantiate copies the template's active state, so the clone is switched on here
				// in case the template is kept inactive.
				obj.active=true;
				// Assigning parent keeps the clone's world position; the next line then moves it
				// onto the animal.
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.CHICKIN:
			{
				int ran=UnityEngine.Random.Range(0,listChickin.Count-1);
				GameObject obj=GameObject.Instantiate(listChickin[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.COW:
			{
				int ran=UnityEngine.Random.Range(0,listCow.Count-1);
				GameObject obj=GameObject.Instantiate(listCow[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.DOGT1:
			{
				int ran=UnityEngine.Random.Range(0,listDogType1.Count-1);
				GameObject obj=GameObject.Instantiate(listDogType1[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.DOGT2:
			{
				int ran=UnityEngine.Random.Range(0,listDogType2.Count-1);
				GameObject obj=GameObject.Instantiate(listDogType2[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.DUCK:
			{
				int ran=UnityEngine.Random.Range(0,listDuck.Count-1);
				GameObject obj=GameObject.Instantiate(listDuck[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.GOAT:
			{
				int ran=UnityEngine.Random.Range(0,listGoat.Count-1);
				GameObject obj=GameObject.Instantiate(listGoat[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.HORSE:
			{
				int ran=UnityEngine.Random.Range(0,listHorse.Count-1);
				GameObject obj=GameObject.Instantiate(listHorse[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.PEN:
			{
				int ran=UnityEngine.Random.Range(0,listPen.Count-1);
				GameObject obj=GameObject.Instantiate(listPen[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.PIG:
			{
				int ran=UnityEngine.Random.Range(0,listPig.Count-1);
				GameObject obj=GameObject.Instantiate(listPig[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		case ANIMALTYPE.SHEEP:
			{
				int ran=UnityEngine.Random.Range(0,listSheep.Count-1);
				GameObject obj=GameObject.Instantiate(listSheep[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Animals.instance.transform.position;
			}
			break;
		} 
	}

	/// <summary>
	/// Same random cry choice as MakeLobbyAnimal, but keyed on Player.instance.type and placed at
	/// the player. It checks only IGUEvent's SOUND flag and reads IGUEvent.instance and
	/// Player.instance without null checks, so both must exist when it is called.
	/// </summary>
	public void MakeAnimal(){

		if (!IGUEvent.instance.SOUND) {
			return;
		} 

		switch (Player.instance.type) {
		case ANIMALTYPE.CAT:
			{
				// Example: five entries give Range(0,4), so indices 0 to 3 can play and index 4
				// stays for MakeAnimalOver.
				int ran=UnityEngine.Random.Range(0,listCat.Count-1);
				GameObject obj=GameObject.Instantiate(listCat[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.CHICKIN:
			{
				int ran=UnityEngine.Random.Range(0,listChickin.Count-1);
				GameObject obj=GameObject.Instantiate(listChickin[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.COW:
			{
				int ran=UnityEngine.Random.Range(0,listCow.Count-1);
				GameObject obj=GameObject.Instantiate(listCow[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.DOGT1:
			{
				int ran=UnityEngine.Random.Range(0,listDogType1.Count-1);
				GameObject obj=GameObject.Instantiate(listDogType1[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.DOGT2:
			{
				int ran=UnityEngine.Random.Range(0,listDogType2.Count-1);
				GameObject obj=GameObject.Instantiate(listDogType2[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.DUCK:
			{
				int ran=UnityEngine.Random.Range(0,listDuck.Count-1);
				GameObject obj=GameObject.Instantiate(listDuck[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.GOAT:
			{
				int ran=UnityEngine.Random.Range(0,listGoat.Count-1);
				GameObject obj=GameObject.Instantiate(listGoat[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.HORSE:
			{
				int ran=UnityEngine.Random.Range(0,listHorse.Count-1);
				GameObject obj=GameObject.Instantiate(listHorse[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.PEN:
			{
				int ran=UnityEngine.Random.Range(0,listPen.Count-1);
				GameObject obj=GameObject.Instantiate(listPen[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.PIG:
			{
				int ran=UnityEngine.Random.Range(0,listPig.Count-1);
				GameObject obj=GameObject.Instantiate(listPig[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.SHEEP:
			{
				int ran=UnityEngine.Random.Range(0,listSheep.Count-1);
				GameObject obj=GameObject.Instantiate(listSheep[ran]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		} 
	}

	/// <summary>
	/// Plays the last cry in the player's type list rather than a random one, under the same
	/// IGUEvent and Player preconditions as MakeAnimal.
	/// </summary>
	public void MakeAnimalOver(){

		if (!IGUEvent.instance.SOUND) {
			return;
		} 

		switch (Player.instance.type) {
		case ANIMALTYPE.CAT:
			{
				// Count-1 is the last index, so a list of four plays entry 3; an empty list gives
				// -1 and the indexer throws ArgumentOutOfRangeException.
				int last=listCat.Count-1;
				GameObject obj=GameObject.Instantiate(listCat[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.CHICKIN:
			{
				int last=listChickin.Count-1;
				GameObject obj=GameObject.Instantiate(listChickin[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.COW:
			{
				int last=listCow.Count-1;
				GameObject obj=GameObject.Instantiate(listCow[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.DOGT1:
			{
				int last=listDogType1.Count-1;
				GameObject obj=GameObject.Instantiate(listDogType1[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.DOGT2:
			{
				int last=listDogType2.Count-1;
				GameObject obj=GameObject.Instantiate(listDogType2[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.DUCK:
			{
				int last=listDuck.Count-1;
				GameObject obj=GameObject.Instantiate(listDuck[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.GOAT:
			{
				int last=listGoat.Count-1;
				GameObject obj=GameObject.Instantiate(listGoat[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.HORSE:
			{
				int last=listHorse.Count-1;
				GameObject obj=GameObject.Instantiate(listHorse[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.PEN:
			{
				int last=listPen.Count-1;
				GameObject obj=GameObject.Instantiate(listPen[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.PIG:
			{
				int last=listPig.Count-1;
				GameObject obj=GameObject.Instantiate(listPig[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		case ANIMALTYPE.SHEEP:
			{
				int last=listSheep.Count-1;
				GameObject obj=GameObject.Instantiate(listSheep[last]);
				obj.active=true;
				obj.transform.parent=this.transform;
				obj.transform.position=Player.instance.transform.position;
			}
			break;
		} 
	}

	/// <summary>
	/// Each gate applies only when its instance exists, so a missing LobbyPopup or IGUEvent counts
	/// as sound on, and with neither present the effect always plays.
	/// </summary>
	public void MakeAppearItem(){

		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[0]);
		obj.active=true;
		obj.transform.parent=this.transform;

		// Without a Player the clone keeps the template's world position, because both Instantiate
		// and the parent assignment preserve it.
		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Same gates and placement as MakeAppearItem, spawning the template at index 1 instead of 0.
	/// </summary>
	public void MakeEatItem(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[1]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}


	/// <summary>
	/// Chooses between two templates with equal chance on each call.
	/// </summary>
	public void MakeExplosion(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		int ran=UnityEngine.Random.Range(0,2); // 2 or 3

		// Adding 2 shifts the 0-or-1 draw onto indices 2 and 3; without the offset it would reuse
		// the templates at 0 and 1 that the item methods play.
		GameObject obj=GameObject.Instantiate(listEffect[ran+2]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Spawns index 4 at the player when one exists, otherwise at the template's own position,
	/// under both SOUND gates.
	/// </summary>
	public void MakePoopEffect(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[4]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Counterpart of MakePoopEffect on index 5, with the same gates and placement.
	/// </summary>
	public void MakePoopUse(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[5]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}


	/// <summary>
	/// Uses index 6; like every method here it parents the clone under this SoundManager, so
	/// destroying this object also removes clones still alive.
	/// </summary>
	public void MakeUnbeat(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[6]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}


	/// <summary>
	/// Uses index 7 under the same two gates; the clone follows the player's position only at the
	/// moment it is spawned.
	/// </summary>
	public void MakeFirework(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[7]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Picks one of two templates at random with equal odds.
	/// </summary>
	public void MakeHit(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		int ran=UnityEngine.Random.Range(0,2); // 8 or 9

		// Eight plus a 0-or-1 draw from the exclusive int Range gives index 8 or 9, never 10.
		GameObject obj=GameObject.Instantiate(listEffect[8+ran]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Uses index 10; when no Player exists yet, the clone stays at the template's position.
	/// </summary>
	public void MakeGameStart(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[10]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Uses index 11 with the same gates and placement as the other effect methods.
	/// </summary>
	public void MakeGameOver(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[11]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Uses index 12; repeated calls each spawn a separate clone, so overlapping calls overlap
	/// their sounds.
	/// </summary>
	public void MakeCoinDrop(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[12]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Uses index 13; even this click effect is moved onto the player whenever a Player exists.
	/// </summary>
	public void MakeClick(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[13]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Uses index 14, the same steps as MakeClick with a different template.
	/// </summary>
	public void MakeOBJClick(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[14]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}

	/// <summary>
	/// Uses index 15, the highest fixed index here, so listEffect needs at least sixteen entries or
	/// this call throws.
	/// </summary>
	public void MakeAppear(){
		
		if (LobbyPopup.instance != null && LobbyPopup.instance.SOUND==false) {
			return;
		} 

		if (IGUEvent.instance != null && IGUEvent.instance.SOUND ==false) {
			return;
		}

		GameObject obj=GameObject.Instantiate(listEffect[15]);
		obj.active=true;
		obj.transform.parent=this.transform;

		if (Player.instance != null) {
			obj.transform.position=Player.instance.transform.position;
		}
	}
}
