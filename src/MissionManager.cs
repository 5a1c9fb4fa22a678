/*
 * Keeps the player's totals, records and missions. The first instance loads them from PlayerPrefs
 * on Start, and UpdateGameInfo writes them back. The 13 missions are built before loading so their
 * saved flags can be found by id. CheckMission clears missions whose counter reaches the target,
 * and the Get methods turn collected gifts into bonuses. It also times a free gift every nine
 * hours and tells the lobby the remaining seconds every frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/*
	기록과 미션을 PlayerPrefs에 저장/불러옵니다.
*/

public class MissionManager : MonoBehaviour {

	public static MissionManager instance;

	public float totalGold;			// 지갑
	public float gold;				// 지금까지 주운 코인
	public float kill;				// 넘어뜨린 경비원
	public int totalDistance;
	public int totalTime;
	public int connect;				// 접속한 날 수

	public float highGold;
	public float highScore;
	public float highTime;

	public float preGold;			// 지난 판
	public float preScore;
	public float preTime;

	public List<Mission> listMission = new List<Mission>();

	private long nextAD;			// 다음 광고 선물 시각 (ticks)

	void Start () {
		if(instance == null){
			instance = this;
			// ReadyMission has to come first, because LoadGameInfo reads each mission's flags by
			// its id.
			ReadyMission();
			LoadGameInfo();
			StartCoroutine(postStart());
		}
	}

	// Lobby가 같은 프레임에 시작하므로 한 프레임 기다림
	IEnumerator postStart(){
		yield return null;
		if(Lobby.instance != null){
			Lobby.instance.SetGold();
		}
	}

	void OnDestroy(){
		instance = null;
	}

	void Update () {
		if(Lobby.instance != null){
			// The value passed turns negative once the gift time has passed.
			Lobby.instance.SetRemainTime(GetRemainADTimeSEC());
		}
	}

	void AddMission(string title, string content, MISSIONTYPE type, float missionValue, GIFT giftType, float giftValue){
		Mission mission = new Mission();
		// Ids are the list position in three digits, so the first mission uses keys
		// MissionClear000 and MissionGift000. Reordering the AddMission calls would move saved
		// flags onto other missions.
		mission.id = listMission.Count.ToString("000");
		mission.title = title;
		mission.content = content;
		mission.type = type;
		mission.missionValue = missionValue;
		mission.giftType = giftType;
		mission.giftValue = giftValue;
		listMission.Add(mission);
	}

	void ReadyMission(){
		AddMission("Coin Picker", "Pick up 100 coins.", MISSIONTYPE.GOLD, 100, GIFT.GOLD, 50);
		AddMission("Coin Hunter", "Pick up 1000 coins.", MISSIONTYPE.GOLD, 1000, GIFT.START_POOP, 1);
		AddMission("Guard Buster", "Knock down 30 guards.", MISSIONTYPE.KILL, 30, GIFT.START_BOMB, 1);
		AddMission("Guard Crusher", "Knock down 300 guards.", MISSIONTYPE.KILL, 300, GIFT.GOLD, 200);
		AddMission("Jogger", "Run 5000 m in total.", MISSIONTYPE.DISTANCE, 5000, GIFT.SPEED, 0.5f);
		AddMission("Marathoner", "Run 50000 m in total.", MISSIONTYPE.DISTANCE, 50000, GIFT.FOOD, 0.5f);
		AddMission("Beach Lover", "Play 10 minutes in total.", MISSIONTYPE.TIME, 600, GIFT.GOLD, 100);
		AddMission("Beach Bum", "Play 1 hour in total.", MISSIONTYPE.TIME, 3600, GIFT.SPEED, 0.5f);
		AddMission("Welcome Back", "Play on 3 different days.", MISSIONTYPE.CONNECT, 3, GIFT.GOLD, 100);
		AddMission("Regular", "Play on 7 different days.", MISSIONTYPE.CONNECT, 7, GIFT.START_POOP, 1);
		AddMission("Lucky Run", "Pick up 30 coins in one run.", MISSIONTYPE.HIGHGOLD, 30, GIFT.START_BOMB, 1);
		AddMission("High Scorer", "Score 500 in one run.", MISSIONTYPE.HIGHSCORE, 500, GIFT.GOLD, 150);
		AddMission("Survivor", "Survive 3 minutes in one run.", MISSIONTYPE.HIGHTIME, 180, GIFT.FOOD, 0.5f);
	}

	void LoadGameInfo(){
		totalGold = PlayerPrefs.GetFloat("totalGold", 0);
		gold = PlayerPrefs.GetFloat("gold", 0);
		kill = PlayerPrefs.GetFloat("kill", 0);
		totalDistance = PlayerPrefs.GetInt("totalDistance", 0);
		totalTime = PlayerPrefs.GetInt("totalTime", 0);
		connect = PlayerPrefs.GetInt("connect", 0);
		highGold = PlayerPrefs.GetFloat("highGold", 0);
		highScore = PlayerPrefs.GetFloat("highScore", 0);
		highTime = PlayerPrefs.GetFloat("highTime", 0);
		preGold = PlayerPrefs.GetFloat("preGold", 0);
		preScore = PlayerPrefs.GetFloat("preScore", 0);
		preTime = PlayerPrefs.GetFloat("preTime", 0);
		// 처음이면 바로 광고 선물
		nextAD = long.Parse(PlayerPrefs.GetString("nextAD", DateTime.Now.Ticks.ToString()));
		foreach(Mission mission in listMission){
			mission.clear = PlayerPrefs.GetInt("MissionClear" + mission.id, 0) == 1;
			mission.getGift = PlayerPrefs.GetInt("MissionGift" + mission.id, 0) == 1;
		}

		// 새 날이면 접속 +1
		string today = DateTime.Now.ToString("yyyyMMdd");
		// Compares days as yyyyMMdd strings, so connect rises at most once a day however often the
		// game starts. The new count and date are saved at once, unlike the other values.
		if(PlayerPrefs.GetString("connectDate", "") != today){
			connect++;
			PlayerPrefs.SetString("connectDate", today);
			PlayerPrefs.SetInt("connect", connect);
		}
	}

	public void UpdateGameInfo(){
		PlayerPrefs.SetFloat("totalGold", totalGold);
		PlayerPrefs.SetFloat("gold", gold);
		PlayerPrefs.SetFloat("kill", kill);
		PlayerPrefs.SetInt("totalDistance", totalDistance);
		PlayerPrefs.SetInt("totalTime", totalTime);
		PlayerPrefs.SetInt("connect", connect);
		PlayerPrefs.SetFloat("highGold", highGold);
		PlayerPrefs.SetFloat("highScore", highScore);
		PlayerPrefs.SetFloat("highTime", highTime);
		PlayerPrefs.SetFloat("preGold", preGold);
		PlayerPrefs.SetFloat("preScore", preScore);
		PlayerPrefs.SetFloat("preTime", preTime);
		PlayerPrefs.SetString("nextAD", nextAD.ToString());
		foreach(Mission mission in listMission){
			PlayerPrefs.SetInt("MissionClear" + mission.id, mission.clear ? 1 : 0);
			PlayerPrefs.SetInt("MissionGift" + mission.id, mission.getGift ? 1 : 0);
		}
	}

	public void UpdateGold(int coin){
		totalGold += coin;
		UpdateGameInfo();	// 결제한 코인은 바로 저장
	}

	/// <summary>
	/// Only changes the in-memory total; the change reaches PlayerPrefs with the next
	/// UpdateGameInfo.
	/// </summary>
	public void UseGold(float coin){
		totalGold -= coin;
	}

	public void CheckMission(){
		// MISSIONTYPE 순서
		float[] values = { gold, kill, totalDistance, totalTime, connect, highGold, highScore, highTime };
		foreach(Mission mission in listMission){
			// A mission clears once and stays cleared, and New marks it as just cleared.
			if(!mission.clear && values[(int)mission.type] >= mission.missionValue){
				mission.clear = true;
				mission.New = true;
			}
		}
	}

	// 받지 않은 선물이 있는지
	public bool CheckGiftMission(){
		foreach(Mission mission in listMission){
			if(mission.clear && !mission.getGift) return true;
		}
		return false;
	}

	public void RenewMission(){
		CheckMission();
		UpdateGameInfo();
	}

	// 받은 선물의 합
	float SumGift(GIFT giftType){
		// Only collected gifts count: collecting both Jogger and Beach Bum gives a speed bonus of
		// 1.0.
		float sum = 0;
		foreach(Mission mission in listMission){
			if(mission.getGift && mission.giftType == giftType) sum += mission.giftValue;
		}
		return sum;
	}

	public float GetAddSpeed(){
		return SumGift(GIFT.SPEED);
	}

	public float GetAddFood(){
		return SumGift(GIFT.FOOD);
	}

	public int GetStartPoop(){
		// The sum is truncated to int: Coin Hunter and Regular together give 2 starting poops.
		return (int)SumGift(GIFT.START_POOP);
	}

	public int GetStartBomb(){
		return (int)SumGift(GIFT.START_BOMB);
	}

	/* 광고 선물 */

	public bool CheckADRefill(){
		return GetRemainADTimeSEC() <= 0;
	}

	public void SetNextAD(){
		// The time is kept as ticks and reaches PlayerPrefs only with the next UpdateGameInfo.
		nextAD = DateTime.Now.AddSeconds(32400).Ticks;	// 9시간 뒤
	}

	public int GetRemainADTimeSEC(){
		// A second is 10,000,000 ticks, and integer division truncates toward zero. So 1.5 seconds
		// left gives 1, and a time already passed gives 0 or less.
		return (int)((nextAD - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond);
	}
}
