using UnityEngine;

public class Mission {

	public string title;
	public string id;
	public string content;
	
	public MISSIONTYPE type;
	public float missionValue;
	
	public GIFT giftType;
	public float giftValue;
	
	public bool clear;
	public bool getGift;
	public bool New;
	public bool Hidden;
}
