/*
 * Swaps each child person's placeholder model for one from CharacterManager, chosen by the
 * person's role flags, and copies the placeholder's pose and scale onto it. The person is then
 * pointed at the new model's Animation and set idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PeopleManager : MonoBehaviour
{
	public static PeopleManager instance;
	
	public List<People> listPeople = new List<People>();
	
	void Start () {
		if( instance == null ) {
			instance = this;
			StartCoroutine( lateStart() );
		}
	}
	
	IEnumerator lateStart() {	
		// Waits one frame so that other objects' Start methods have run before
		// CharacterManager.instance is used below.
		yield return null;
			
		int count = transform.GetChildCount();
		for( int i = 0 ; i < count ; ++i ) {
			GameObject go = transform.GetChild( i ).gameObject;
			People people = go.GetComponent<People>();	
			listPeople.Add( people );
			
			GameObject model;
			
			// The flags are tested in this order, so a person marked both swimer and referee gets
			// the swim model; with no flag set it gets the plain model.
			if( people.swimer ) model = CharacterManager.instance.GetPeopleSwim();
			else if( people.referee ) model = CharacterManager.instance.GetPeopleReferee();
			else if( people.playerBlue ) model = CharacterManager.instance.GetPeoplePlayerB();
			else if( people.playerRed ) model = CharacterManager.instance.GetPeoplePlayerR();
			else model = CharacterManager.instance.GetPeople();
				
			model.transform.parent = go.transform;
			model.transform.position = people.model.transform.position;
			model.transform.rotation = people.model.transform.rotation;
			model.transform.localScale = people.model.transform.localScale;
							
			Destroy( people.model );
			
			people.model = model;	
			people.ani = model.GetComponent<Animation>();
			people.SetIdle();
		}
	}

	public void OnDestroy() {
		instance = null;
	}	
}
