/*
 * Holds one mission's counted record and target, its reward kind and amount, and flags for
 * cleared, reward collected, New and Hidden.
 */
using UnityEngine;

public enum GIFT{
	GOLD,
	SPEED,
	FOOD,
	START_BOMB,
	START_POOP
}

// 미션이 세는 기록
public enum MISSIONTYPE{
	GOLD,
	KILL,
	DISTANCE,
	TIME,
	CONNECT,
	HIGHGOLD,
	HIGHSCORE,
	HIGHTIME
}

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
