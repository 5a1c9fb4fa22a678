/*
 * Counts up elapsed time while bStart is set and shows it as digit objects: Update splits leftTime
 * into hours, minutes and seconds each frame, and each Update routine enables one object per digit
 * place, redrawing only when its value changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeManager : MonoBehaviour
{
	public static TimeManager instance;
	
	public bool bStart = false;
	public float leftTime;

	public int hour=0;
	public int min=0;
	public int sec=0;
	public int milisec=0;

	public List<GameObject> listHour;
	public List<GameObject> listMin1;
	public List<GameObject> listMin2;
	public List<GameObject> listSec1;
	public List<GameObject> listSec2;
	public List<GameObject> listMili1;
	public List<GameObject> listMili2;
	
	void Start ()
	{
		if (instance == null) {
			instance = this;
			bStart=false;

			// Speeds up all scaled time, so leftTime gains 1.25 seconds per real second.
			Time.timeScale=1.25f;


			// Minus one never matches a derived value, forcing every digit to draw on the first
			// frame.
			prehour=-1;
			premin=-1;
			presec=-1;
			premili=-1;
		}
	}
	
	public void OnDestroy ()
	{
		instance = null;
	}

	void Update(){

		if(bStart){
			leftTime+=Time.deltaTime;
		}

		// Example: leftTime 3725.4 gives sec 3725, min 62, hour 1, then sec 5 and min 2.
		sec=(int)leftTime;
		milisec=(int)((leftTime-sec)*100);

		min=sec/60;
		hour=min/60;

		sec=sec%60;
		min=min%60;

		UpdateHour();
		UpdateMin();
		UpdateSec();
		UpdateMili();
	}

	public int prehour;
	public int premin;
	public int presec;
	public int premili;

	void UpdateHour(){
		if(prehour==hour)
			return;
		
		for (int a=0; a<10; a++) {
			listHour[a].active=false;
		}

		listHour[hour].active=true;

		prehour=hour;
	}

	void UpdateMin(){
		if(premin==min)
			return;

		int num1=min/10;
		int num2=min%10;

		for (int a=0; a<10; a++) {
			listMin1[a].active=false;
			listMin2[a].active=false;
		}

		listMin1[num1].active=true;
		listMin2[num2].active=true;

		premin=min;
	}

	/// <summary>
	/// Also adds one to GameManager's score per shown-second change, including the first draw.
	/// </summary>
	void UpdateSec(){
		if(presec==sec)
			return;
		
		int num1=sec/10;
		int num2=sec%10;
		
		for (int a=0; a<10; a++) {
			listSec1[a].active=false;
			listSec2[a].active=false;
		}
		
		listSec1[num1].active=true;
		listSec2[num2].active=true;
		
		presec=sec;

		// GameManager score Update :D
		GameManager.instance.score+=1; // +1
	}

	void UpdateMili(){
		
	}
}
