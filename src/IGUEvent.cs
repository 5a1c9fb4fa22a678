/*
 * Runs the start and end of a game. Awake claims the static instance and loads the three sound
 * flags. StartReady starts TimeManager's clock and the start sound. SetGameOver stops the clock,
 * writes this run's score, time and coins into MissionManager as last-run values, running totals
 * and bests, updates missions and PlayService scores, then fades out and loads the Lobby scene.
 */
using UnityEngine;
using System.Collections;

/*
	게임 안 이벤트 (시작, 게임 오버)
*/

public class IGUEvent : MonoBehaviour {

	public static IGUEvent instance;

	public bool BGM;
	public bool SOUND;
	public bool EFFECT;

	public TweenAlpha fadeOut;		// 끝날 때 화면을 덮음

	private bool bGameOver;

	// 다른 스크립트가 Start에서 읽으므로 Awake에서 준비
	void Awake () {
		if(instance == null){
			instance = this;
			// A missing key counts as 1, so each of the three settings starts switched on.
			BGM = PlayerPrefs.GetInt("BGM", 1) == 1;
			SOUND = PlayerPrefs.GetInt("SOUND", 1) == 1;
			EFFECT = PlayerPrefs.GetInt("EFFECT", 1) == 1;
			fadeOut.enabled = false;
		}
	}

	void OnDestroy(){
		instance = null;
	}

	public void StartReady(){
		TimeManager.instance.bStart = true;
		SoundManager.instance.MakeGameStart();
	}

	public void SetGameOver(){
		// Only the first call records the run, so the running totals are not added twice.
		if(bGameOver) return;
		bGameOver = true;
		TimeManager.instance.bStart = false;

		MissionManager mission = MissionManager.instance;
		float score = GameManager.instance.score;
		float time = TimeManager.instance.leftTime;
		float coin = Player.instance.coin;

		// 이번 판
		mission.preScore = score;
		mission.preTime = time;
		mission.preGold = coin;
		// 누적
		mission.gold += coin;
		mission.kill += EnemyManager.instance.KillEnemyNumber;
		mission.totalDistance += (int)Player.instance.Distance;
		mission.totalTime += (int)time;
		mission.totalGold += coin;
		// 최고 기록
		mission.highGold = Mathf.Max(mission.highGold, coin);
		mission.highScore = Mathf.Max(mission.highScore, score);
		mission.highTime = Mathf.Max(mission.highTime, time);

		mission.CheckMission();
		mission.UpdateGameInfo();

		if(PlayService.instance != null){
			PlayService.instance.UpdateMyScoreType1();
			PlayService.instance.UpdateMyScoreType2();
			PlayService.instance.UpdateMyScoreType3();
		}

		fadeOut.enabled = true;
		fadeOut.ResetToBeginning();
		fadeOut.Play();
		StartCoroutine(waitFadeOut());
	}

	IEnumerator waitFadeOut(){
		// Checks once a frame and loads Lobby only after fadeOut has been disabled.
		while(fadeOut.enabled){
			yield return null;
		}
		Application.LoadLevel("Lobby");
	}
}
