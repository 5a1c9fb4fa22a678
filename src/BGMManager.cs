/*
 * Turns on one randomly picked child object and turns off all the others, once at start, unless
 * IGUEvent's BGM option is off.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour {

	public static BGMManager instance;

	// Use this for initialization
	void Start () {
		if(instance == null){
			instance = this;
			RandomPlay();
		}
	}

	public void OnDestroy(){
		instance = null;
	}

	private void RandomPlay(){

		if(!IGUEvent.instance.BGM) return;

		int next = Random.Range(0,transform.GetChildCount());
		for(int i=0;i<transform.GetChildCount();i++){
			transform.GetChild(i).gameObject.active = false;
		}
		transform.GetChild(next).gameObject.active = true;

	}

}
