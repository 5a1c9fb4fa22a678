/*
 * Drives the lobby's popup panels: settings, missions, shop purchases, gifts, coin rewards, stats
 * message and online rankings. Each Open method activates the shared Base backdrop plus one panel
 * and sets openPopup, and ClosePopup or postClosePopup hides every panel again. Slow operations
 * (sign-in, purchases, leaderboard loads) show Lobby.instance.Waiting, start a coroutine that
 * polls a flag on another singleton each frame, and pair it with autoCloseWait, which hides
 * Waiting after a timeout. Many confirmations go through PopupManager with a method name on this
 * object as the callback, so those method names must stay stable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Scene-wide singleton reached through LobbyPopup.instance by other components and by its own
/// GetGift; it reads and writes state on the Lobby, MissionManager, PlayService, PopupManager and
/// TextContainer singletons.
/// </summary>
public class LobbyPopup : MonoBehaviour
{
	/// <summary>
	/// Set only by the first instance to run Start, and cleared in OnDestroy.
	/// </summary>
	public static LobbyPopup instance;
	
	/// <summary>
	/// Backdrop turned on with every panel and turned off by each close path.
	/// </summary>
	public GameObject Base;
	
	/// <summary>
	/// Gift panel and its camera are always switched together; the camera is also turned off by
	/// each close path and at the end of ReadyPopup.
	/// </summary>
	public GameObject gift;
	public GameObject giftCamera;
	
	/// <summary>
	/// Coin reward panel; GetCoin shows the amount gained and every TotalCoin label shows the
	/// running total while waitCoinProcess counts up.
	/// </summary>
	public GameObject coinGift;
	public UILabel GetCoin;
	public UILabel[] TotalCoin;
	
	public GameObject StageSelector;
	
	public GameObject Message;
	public UILabel[] MessageContents;

	public GameObject Mission;
	public UIGrid MissionScrollGrid;
	/// <summary>
	/// Template row for the mission grid, kept inactive; MissionIcon, MissionIconTitle,
	/// MissionContent, MissionLock and MissionNew are edited on it before each clone, so every
	/// clone copies the values set just before it is made.
	/// </summary>
	public GameObject MissionOriginal;
	public UISprite MissionIcon;
	public UILabel[] MissionIconTitle;
	public UILabel[] MissionContent;
	public GameObject MissionLock;
	public GameObject MissionNew;
	
	public GameObject Shop;
	public UIGrid ShopScrollGrid;
	public GameObject ShopOriginal;
	public UISprite ShopIcon;
	public UILabel[] ShopIconTitle;
	public UILabel[] ShopContent;

	public GameObject Setup;
	public GameObject Exit;
	
	public GameObject GoogleService;
	public UILabel[] RankInfo;
	
	public GameObject FacebookService;
	public UILabel[] FaceBookRankInfo;
	public UITexture FacebookMyFace;
	
	public GameObject FacebookLeaderboard;
	public UIGrid FacebookScrollGrid;
	/// <summary>
	/// Leaderboard templates follow the same pattern as MissionOriginal: labels are written on the
	/// template, then it is cloned into the grid.
	/// </summary>
	public GameObject FacebookOriginal;
	public UITexture FacebookFace;
	public UILabel[] FacebookName;
	public UILabel[] FacebookRank;

	public GameObject Renrivel;
	
	public GameObject GoogleLeaderboard;
	public UIGrid GoogleScrollGrid;
	public GameObject GoogleOriginal;
	public UILabel[] GoogleRank;
	public UILabel[] GoogleName;
	public UILabel[] GoogleScore;
	/// <summary>
	/// Tab buttons whose first onClick delegate is rebound by OpenRankingAT, OpenRankingW and
	/// OpenRankingD, so the last of those called decides which ranking set the tabs load.
	/// </summary>
	public UIButton GoogleGoldBTN;
	public UIButton GoogleScoreBTN;
	public UIButton GoogleTimeBTN;
	
	public GameObject RankSelector;
	
	public GameObject Friends;
	
	/// <summary>
	/// True while a panel is open; set by the Open methods and cleared by every close path.
	/// </summary>
	public bool openPopup;
	
	/// <summary>
	/// Cached settings mirrored to PlayerPrefs as 1 or 0 and to the toggles below.
	/// </summary>
	public bool BGM;
	public bool SOUND;
	public bool PUSH;
	public bool EFFECT;
	
	public UIToggle tglBGM;
	public UIToggle tglSOUND;
	public UIToggle tglPUSH;
	public UIToggle tglEFFECT;
	
	/// <summary>
	/// Purchase handshake flags: the waitIAP coroutines clear both, start a purchase, then poll;
	/// bIAP marks a finished attempt and bIAPFail whether it failed. They are public so the
	/// purchase side can set them.
	/// </summary>
	public bool bIAP;
	public bool bIAPFail;
	
	/// <summary>
	/// Index into MissionManager.listMission of the mission whose reward GetGift will claim, or -1
	/// when none is pending.
	/// </summary>
	int getGiftID = 0;
	
	bool bExitOpen;
	
	/// <summary>
	/// Seconds left on the shared Waiting timeout; autoCloseWait counts it down and autoCloseOff
	/// zeroes it.
	/// </summary>
	public float autoClose;
	
	public IAP iap;
	
	public GameObject DonateBtn;
	
	/// <summary>
	/// Only the first instance registers itself, loads settings and schedules the mission list; any
	/// later instance does none of this.
	/// </summary>
	void Start()
	{
		if(instance == null)
		{
			instance = this;
			LoadSetupInfo();
			StartCoroutine(ReadyPopup());
		}
	}
	
	/// <summary>
	/// Writes each flag as 1 or 0 and applies BGM to the lobby's music source at once, so a toggle
	/// change is both persisted and heard immediately.
	/// </summary>
	void SaveSetupInfo()
	{
		if(BGM == true) PlayerPrefs.SetInt("BGM", 1); else PlayerPrefs.SetInt("BGM", 0);
		if(SOUND == true) PlayerPrefs.SetInt("SOUND", 1); else PlayerPrefs.SetInt("SOUND", 0);
		if(PUSH == true) PlayerPrefs.SetInt("PUSH", 1); else PlayerPrefs.SetInt("PUSH", 0);
		if(EFFECT == true) PlayerPrefs.SetInt("EFFECT", 1); else PlayerPrefs.SetInt("EFFECT", 0);
		
		if(Lobby.instance != null)
		{
			Lobby.instance.BGMSource.enabled = BGM;
		}
	}
	
	/// <summary>
	/// Missing keys default to 1, so a first launch has every option on; any stored value other
	/// than 1 reads as off. The toggles are then set from the loaded flags.
	/// </summary>
	void LoadSetupInfo()
	{
		int b = PlayerPrefs.GetInt("BGM", 1);
		int s = PlayerPrefs.GetInt("SOUND", 1);
		int p = PlayerPrefs.GetInt("PUSH", 1);
		int e = PlayerPrefs.GetInt("EFFECT", 1);
		
		if(b == 1) BGM = true; else BGM = false;
		if(s == 1) SOUND = true; else SOUND = false;
		if(p == 1) PUSH = true; else PUSH = false;
		if(e == 1) EFFECT = true; else EFFECT = false;
		
		tglBGM.value = BGM;
		tglPUSH.value = PUSH;
		tglSOUND.value = SOUND;		
		tglEFFECT.value = EFFECT;
		
		if(Lobby.instance != null)
		{
			Lobby.instance.BGMSource.enabled = BGM;
		}
	}
	
	/// <summary>
	/// Toggle callbacks: each copies its toggle's value into the matching flag and saves all four
	/// flags together.
	/// </summary>
	public void SetSetupValueBGM(UIToggle toggle)
	{
		BGM = toggle.value;
		SaveSetupInfo();
	}	
	
	public void SetSetupValueSOUND(UIToggle toggle)
	{
		SOUND = toggle.value;
		SaveSetupInfo();
	}	
	
	public void SetSetupValuePUSH(UIToggle toggle)
	{
		PUSH = toggle.value;
		SaveSetupInfo();
	}	
		
	public void SetSetupValueEFFECT(UIToggle toggle)
	{
		EFFECT = toggle.value;
		SaveSetupInfo();
	}	
	
	public void FriendInvite()
	{
		
	}
	
	/// <summary>
	/// Waits three frames before building the mission list and re-applying settings, then hides the
	/// gift camera.
	/// </summary>
	IEnumerator ReadyPopup()
	{
		yield return null;
		yield return null;
		yield return null;
		ReadyMission();
		LoadSetupInfo();
		
		giftCamera.active = false;
	}	
	
	public void OnDisable()
	{
		
	}
	
	public void OnEnable()
	{
	}

	/// <summary>
	/// Saves settings one last time and clears the singleton so a later instance can register in
	/// Start.
	/// </summary>
	void OnDestroy()
	{
		SaveSetupInfo();
		instance = null;
	}
	
	/// <summary>
	/// Escape closes the top popup only while no fade object and no Waiting overlay is active, so a
	/// transition or pending request is not interrupted.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && 
			!Lobby.instance.fadeInBeach.active &&
			!Lobby.instance.fadeInStadium.active && 
			!Lobby.instance.fadeOut.active &&
			!Lobby.instance.fadeOut.active &&
			!Lobby.instance.Waiting.active)
		{
			PopupManager.instance.CloseBeforePopup();
		}
	}
	
	/// <summary>
	/// Shows Waiting and hands off to waitLogin, which opens the service panel if sign-in succeeds.
	/// </summary>
	public void OpenGoogle()
	{
		Lobby.instance.Waiting.active = true;
		
		StartCoroutine(waitLogin());
	}
	
	/// <summary>
	/// A "GoogleService" pref of 0 means the confirmation has to be shown first; the dialog's
	/// callback name is OpenAchievement. Any other value goes straight through.
	/// </summary>
	public void OpenPreAchievement()
	{
		int appOpen = PlayerPrefs.GetInt("GoogleService", 0);
		if(appOpen == 0)
		{
			PopupManager.instance.Open2Button(this, TextContainer.instance.GetString(54), TextContainer.instance.GetString(96), TextContainer.instance.GetString(97), TextContainer.instance.GetString(43), "OpenAchievement", CloseType.Self);
		}else
		{
			OpenAchievement();
		}
	}
	
	/// <summary>
	/// If already signed in, the achievements UI opens at once. Otherwise sign-in is started, with
	/// FirstSetup when Login is false and SecondSetup when Login is true but CheckLogin failed, and
	/// waitOA waits up to the 10 second Waiting timeout.
	/// </summary>
	public void OpenAchievement()
	{
		PopupManager.instance.CloseAllPopup();
		
		if(PlayService.instance != null && PlayService.instance.CheckLogin() && PlayService.instance.Login)
		{
		    Social.ShowAchievementsUI();
		}else
		{
			if(!PlayService.instance.Login)
			{
				PlayService.instance.FirstSetup();
			}else
			{
				PlayService.instance.SecondSetup();
			}
			
			Lobby.instance.Waiting.active = true;
			StartCoroutine(autoCloseWait(10.0f));
			
			StartCoroutine(waitOA());
		}
	}
	
	/// <summary>
	/// Checks each frame: a successful login hides Waiting and opens the achievements UI; Waiting
	/// already hidden (by the timeout or anything else) ends the wait without showing it.
	/// </summary>
	public IEnumerator waitOA()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.Login)
			{
				Lobby.instance.Waiting.active = false;
				Social.ShowAchievementsUI();
				break;
			}
			
			if(!Lobby.instance.Waiting.active)
			{
				autoCloseOff();
				break;
			}
		}
	}
	
	/// <summary>
	/// Same sign-in-then-retry flow as OpenAchievement, but ends in OpenRankingAT.
	/// </summary>
	public void OpenLeadBoardDirect()
	{
		if(PlayService.instance != null && PlayService.instance.CheckLogin() && PlayService.instance.Login)
		{
		    OpenRankingAT();
		}
		else
		{
			if(!PlayService.instance.Login)
			{
				PlayService.instance.FirstSetup();
			}else
			{
				PlayService.instance.SecondSetup();
			}
			
			Lobby.instance.Waiting.active = true;
			StartCoroutine(autoCloseWait(10.0f));
			
			StartCoroutine(waitOLD());
		}
	}
	
	/// <summary>
	/// Same polling rule as waitOA: login opens the rankings, a hidden Waiting gives up.
	/// </summary>
	public IEnumerator waitOLD()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.Login)
			{
				Lobby.instance.Waiting.active = false;
				OpenRankingAT();
				break;
			}
			
			if(!Lobby.instance.Waiting.active)
			{
				autoCloseOff();
				break;
			}
		}
	}
	
	public void OpenLeadBoard()
	{		
		Social.ShowLeaderboardUI();
	}
	
	/// <summary>
	/// Starts sign-in, then checks Login once a second for at most 10 seconds. On success it fills
	/// every RankInfo label with the best gold, score and time formatted as whole numbers; Waiting
	/// is hidden whether or not login succeeded.
	/// </summary>
	IEnumerator waitLogin()
	{
		if(!PlayService.instance.Login)
		{
			PlayService.instance.FirstSetup();
		}else
		{
			PlayService.instance.SecondSetup();
		}
		
		yield return null;
		
		for(int i = 0; i < 10; ++i)
		{
			yield return new WaitForSeconds(1.0f);
			
			if(PlayService.instance.Login)
			{
				Base.active = true;
				GoogleService.active = true;
				openPopup = true;
				for(int j = 0; j < RankInfo.Length; ++j)
				{
					RankInfo[j].text = TextContainer.instance.GetString(33) + MissionManager.instance.highGold.ToString("0");
					RankInfo[j].text += TextContainer.instance.GetString(34) + MissionManager.instance.highScore.ToString("0");
					RankInfo[j].text += TextContainer.instance.GetString(35) + MissionManager.instance.highTime.ToString("0");
				}
				break;
			}
		}
		
		Lobby.instance.Waiting.active = false;
	}
	
	public void OpenFacebook()
	{	
		ClosePopup(null);
		Lobby.instance.Waiting.active = true;
	}
	
	public void OpenFacebookLeaderBoard()
	{	
		ClosePopup(null);
		Base.active = true;
		FacebookLeaderboard.active = true;
	}
	
	/// <summary>
	/// Downloads the image at url, assigns it to the texture once the request completes, then
	/// disposes the request.
	/// </summary>
	public IEnumerator LoadTexture(UITexture texture, string url)
	{
		WWW www = new WWW(url);
		
		yield return www;
		
		texture.mainTexture = www.texture;
		www.Dispose();
	}
	
	public void ExitGame()
	{
		Application.Quit();
	}
	
	// Gift 1
	public void OpenGift()
	{
		Base.active = true;
		gift.active = true;
		giftCamera.active = true;
		
		int animalID = UnityEngine.Random.Range(0, Animals.instance.animals.Count);
		
		if(Animals.instance.Unlock(animalID))
		{
			SoundManager.instance.MakeUnbeat();
		}else
		{
			SoundManager.instance.MakeAppearItem();
		}
		
		NewAnimal.instance.newAnimal(animalID);
		
		Lobby.instance.SetGold();
	}
	
	// Gift 2
	public void OpenGift2()
	{
		Base.active = true;
		gift.active = true;
		giftCamera.active = true;
		
		openPopup = true;
		int animalID = Animals.instance.Unlock();
		NewAnimal.instance.newAnimal(animalID);
		
		Lobby.instance.SetGold();
		SoundManager.instance.MakeUnbeat();
	}
	
	public void OpenAbout()
	{
		Base.active = true;
		Renrivel.active = true;
		openPopup = true;
	}
	
	/// <summary>
	/// Labels first show the old total; waitCoinProcess then counts them up to the new total.
	/// </summary>
	public void OpenCoinGift(int coin)
	{
		Base.active = true;
		coinGift.active = true;
		openPopup = true;
		
		GetCoin.text = coin.ToString();
		for(int i = 0; i < TotalCoin.Length; ++i)
		{
			TotalCoin[i].text = "TotalCoin : " + MissionManager.instance.totalGold.ToString("0");
		}
		
		StartCoroutine(waitCoinProcess((int)MissionManager.instance.totalGold, (int)MissionManager.instance.totalGold + coin));
	}
	
	/// <summary>
	/// totalGold is set to end before the animation starts, so closing the panel mid-count keeps
	/// the reward. The label advances by one per frame through end inclusive; for start 120 and end
	/// 123 it shows 120, 121, 122, 123 over four frames and stops when result reaches 124.
	/// </summary>
	IEnumerator waitCoinProcess(int start, int end)
	{
		int result = start;
		MissionManager.instance.totalGold = end;
		
		SoundManager.instance.MakeCoinDrop();
		
		while(result != end + 1)
		{
			for(int i = 0; i < TotalCoin.Length; ++i)
			{
				TotalCoin[i].text = "TotalCoin : " + result.ToString();
			}
			++result;
			
			yield return null;
		}
		
		Lobby.instance.SetGold();
	}
	
	/// <summary>
	/// Refreshes the lobby's mission badge from CheckGiftMission before closing. A null obj, or one
	/// without a TweenScale, hides every panel at once; otherwise the scale tween plays and
	/// postClosePopup hides the panels once it finishes.
	/// </summary>
	public void ClosePopup(GameObject obj)
	{
		if(MissionManager.instance.CheckGiftMission())
		{
			if(Lobby.instance != null)
			{
				Lobby.instance.missionNews.gameObject.active = true;
			}
		}
		else
		{
			if(Lobby.instance != null)
			{
				Lobby.instance.missionNews.gameObject.active = false;
			}
		}
		
		giftCamera.active = false;
		
		if(obj == null)
		{
			Base.active = false;
			Message.active = false;
			Mission.active = false;
			Shop.active = false;
			Setup.active = false;
			Exit.active = false;
			openPopup = false;
			gift.active = false;
			coinGift.active = false;
			GoogleService.active = false;
			FacebookService.active = false;
			FacebookLeaderboard.active = false;
			Renrivel.active = false;
			GoogleLeaderboard.active = false;
			RankSelector.active = false;
			StageSelector.active = false;
			
			Friends.active = false;
		}
		else
		{
			TweenScale Scale = obj.GetComponent<TweenScale>();
			if(Scale == null)
			{
				Base.active = false;
				Message.active = false;
				Mission.active = false;
				Shop.active = false;
				Setup.active = false;
				Exit.active = false;
				openPopup = false;
				coinGift.active = false;
				gift.active = false;
				giftCamera.active = false;
				GoogleService.active = false;
				FacebookService.active = false;
				FacebookLeaderboard.active = false;
				Renrivel.active = false;
				GoogleLeaderboard.active = false;
				RankSelector.active = false;
				StageSelector.active = false;
				
				Friends.active = false;
			}else
			{
				Scale.enabled = true;

				StartCoroutine(postClosePopup(Scale));
			}
		}
	}
	
	/// <summary>
	/// Waits until the tween disables itself at the end of its play, then rewinds it and sets
	/// localScale back to its from value so the panel opens at the start size next time. The object
	/// must also carry TweenAlpha and TweenPosition, because both are reset here without a null
	/// check.
	/// </summary>
	IEnumerator postClosePopup(TweenScale scale)
	{
		while(true)
		{
			if(!scale.enabled)
			{
				scale.enabled = true;
				scale.ResetToBeginning();
				scale.Play();
				scale.gameObject.transform.localScale = scale.from;
				scale.enabled = false;
				break;
			}
			yield return null;
		}
		
		TweenAlpha alpha = scale.gameObject.GetComponent<TweenAlpha>();
		alpha.enabled = true;
		alpha.ResetToBeginning();
		
		TweenPosition position = scale.gameObject.GetComponent<TweenPosition>();
		position.enabled = true;
		position.ResetToBeginning();
		
		Base.active = false;
		Message.active = false;
		Mission.active = false;
		Shop.active = false;
		Setup.active = false;
		Exit.active = false;
		openPopup = false;
		coinGift.active = false;
		gift.active = false;
		giftCamera.active = false;
		GoogleService.active = false;
		FacebookService.active = false;
		FacebookLeaderboard.active = false;
		Renrivel.active = false;
		GoogleLeaderboard.active = false;
		RankSelector.active = false;
		StageSelector.active = false;
		
		Friends.active = false;
	}
	
	/// <summary>
	/// Builds five lines of lifetime stats (distance, time, kills, gold, connections), each between
	/// two localized strings, and writes the same text to every MessageContents label.
	/// </summary>
	public void OpenMessage()
	{
		openPopup = true;
		string str1 = TextContainer.instance.GetString(10) + MissionManager.instance.totalDistance.ToString() + TextContainer.instance.GetString(11);
		string str2 = TextContainer.instance.GetString(12) + MissionManager.instance.totalTime.ToString() + TextContainer.instance.GetString(13);
		string str3 = TextContainer.instance.GetString(14) + MissionManager.instance.kill.ToString("0") + TextContainer.instance.GetString(15);
		string str4 = TextContainer.instance.GetString(16) + MissionManager.instance.gold.ToString("0") + TextContainer.instance.GetString(17);
		string str5 = TextContainer.instance.GetString(18) + MissionManager.instance.connect.ToString() + TextContainer.instance.GetString(19);
		string outString = str1 + "\n" + str2 + "\n" + str3 + "\n" + str4 + "\n" + str5;
		Base.active = true;
		Message.active = true;
		for(int i = 0; i < MessageContents.Length; ++i)
		{
			MessageContents[i].text = outString;
		}
	}
	
	
	/// <summary>
	/// Setting 0 rather than a negative value lets autoCloseWait run once more: it subtracts
	/// deltaTime, sees a negative value on the next frame and hides Waiting, so this ends any
	/// running countdown within about two frames.
	/// </summary>
	public void autoCloseOff()
	{
		autoClose = 0.0f;
	}
	
	/// <summary>
	/// Every call overwrites the shared autoClose, so when several countdowns run at once the
	/// latest time or autoCloseOff applies to all of them. When the value drops below zero, Waiting
	/// is hidden.
	/// </summary>
	IEnumerator autoCloseWait(float time)
	{
		autoClose = time;
		
		while(true)
		{
			yield return null;
			if(autoClose < 0.0f) break;
			autoClose -= Time.deltaTime;
		}
		
		if(Lobby.instance != null)
		{
			Lobby.instance.Waiting.active = false;
		}
	}
	
	public void OpenFriends()
	{
		openPopup = true;
		Base.active = true;
		
		Friends.active = true;
	}
	
	/// <summary>
	/// Lets MissionManager re-evaluate missions before the list is rebuilt, so clear and reward
	/// states are current when the panel opens.
	/// </summary>
	public void OpenMission()
	{
		MissionManager.instance.CheckMission();
		ReadyMission();
		
		openPopup = true;
		Base.active = true;
		// Mission이라는 이름의 Popup
		Mission.active = true;
	}
	
	/// <summary>
	/// DestroyImmediate is needed because Destroy only takes effect at the end of the frame, so the
	/// child count would never drop and this loop would not end.
	/// </summary>
	public void ReadyMission()
	{
		while(MissionScrollGrid.transform.GetChildCount() != 0)
		{
			DestroyImmediate(MissionScrollGrid.transform.GetChild(0).gameObject);
		}
		
		// The template is activated while clones are made so each clone starts active, and
		// deactivated again afterwards.
		MissionOriginal.active = true;
		
		for(int i = 0; i < MissionManager.instance.listMission.Count; ++i)
		{
			if(MissionManager.instance.listMission[i].Hidden)
			{
				continue;
			}
			
			// Medal icons cycle through 18 sprites: mission 20 gives 20 % 18 + 1 = 3, that is
			// "medal_03".
			int index = i % 18 + 1;
			MissionIcon.spriteName = "medal_" + index.ToString("00");
			
			if(MissionManager.instance.listMission[i].clear == false)
			{
				MissionLock.active = true;
			}else
			{
				MissionLock.active = false;
			}
			
			if(MissionManager.instance.listMission[i].getGift == false && MissionManager.instance.listMission[i].clear == true)
			{
				MissionNew.active = true;
			}else
			{
				MissionNew.active = false;
			}
			
			for(int j = 0; j < MissionIconTitle.Length; ++j)
			{
				MissionIconTitle[j].text = MissionManager.instance.listMission[i].title;
			}
			
			for(int j = 0; j < MissionContent.Length; ++j)
			{
				MissionContent[j].text = MissionManager.instance.listMission[i].content + "\n";
			}
			
			GameObject obj = Instantiate(MissionOriginal);
			
			obj.transform.parent = MissionScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = string.Empty;
			
			// Row names drive the alphabetical sort and are parsed back by ClickMissoin: a cleared
			// mission with an unclaimed reward at index 7 becomes "007" and sorts before every
			// other row, while any other mission at 7 becomes "107".
			if(MissionManager.instance.listMission[i].getGift == false && MissionManager.instance.listMission[i].clear == true)
			{
				obj.name = "0" + i.ToString("00");
			}else
			{
				obj.name = "1" + i.ToString("00");
			}
		}
		MissionOriginal.active = false;
		// Alphabetic sorting on the names above puts claimable missions first, each group in index
		// order.
		MissionScrollGrid.sorting = UIGrid.Sorting.Alphabetic;
		MissionScrollGrid.Reposition();
	}
	
	public void InstallJelly()
	{	
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZenneLio.JellyCube_renewalSingle");
	}
	
	public void OpenShop()
	{
		openPopup = true;
		Base.active = true;
		Shop.active = true;
	}
	
	public void OpenStageSelector()
	{
		openPopup = true;
		Base.active = true;
		StageSelector.active = true;
	}
	
	public void OpenSetup()
	{
		openPopup = true;
		Base.active = true;
		Setup.active = true;
	}
	
	/// <summary>
	/// Row names parse back to the index: "007" gives 7 and "107" gives 107, which has 100 removed
	/// to give 7. Gold, bomb and poop rewards are shown as whole numbers and speed and food with
	/// one decimal; any other gift type adds no reward text.
	/// </summary>
	public void ClickMissoin(GameObject obj)
	{
		openPopup = true;
		
		int i = Int32.Parse(obj.name);
		if(i >= 100) i -= 100;
		string title = MissionManager.instance.listMission[i].title;
		string content = MissionManager.instance.listMission[i].content;
		string temp = ("\n" + TextContainer.instance.GetString(56));
		getGiftID = i;
		
		switch(MissionManager.instance.listMission[i].giftType)
		{
		case GIFT.GOLD:
			temp += TextContainer.instance.GetString(57) + MissionManager.instance.listMission[i].giftValue.ToString("0") + ")";
			break;
			
		case GIFT.SPEED:
			temp += TextContainer.instance.GetString(58) + MissionManager.instance.listMission[i].giftValue.ToString("0.0") + ")";
			break;
		
		case GIFT.FOOD:
			temp += TextContainer.instance.GetString(59) + MissionManager.instance.listMission[i].giftValue.ToString("0.0") + ")";
			break;
		
		case GIFT.START_BOMB:
			temp += TextContainer.instance.GetString(60) + MissionManager.instance.listMission[i].giftValue.ToString("0") + ")";
			break;
		
		case GIFT.START_POOP:
			temp += TextContainer.instance.GetString(61) + MissionManager.instance.listMission[i].giftValue.ToString("0") + ")";
			break;
		}
		
		content += temp;
		
		// Only a cleared mission with an unclaimed reward leaves getGiftID set and gets a dialog
		// that calls GetGift; any other mission gets a plain dialog and getGiftID stays -1.
		getGiftID = -1;
		if(MissionManager.instance.listMission[i].getGift == false && MissionManager.instance.listMission[i].clear == true)
		{
			getGiftID = i;
			PopupManager.instance.Open1Button(this, title, content, TextContainer.instance.GetString(63), "GetGift");
		}else
		{
			PopupManager.instance.Open1Button(title, content, TextContainer.instance.GetString(21));
		}
	}
	
	/// <summary>
	/// Depends on getGiftID having been set by the ClickMissoin call that opened this dialog.
	/// </summary>
	public void GetGift()
	{
		string temp = TextContainer.instance.GetString(56);
		
		switch(MissionManager.instance.listMission[getGiftID].giftType)
		{
		case GIFT.GOLD:
			temp += TextContainer.instance.GetString(57) + MissionManager.instance.listMission[getGiftID].giftValue.ToString("0") + ")";
			// An unclaimed gold reward takes the coin animation path: popups close, OpenCoinGift
			// adds the gold, the mission is marked claimed and saved, and the list is rebuilt
			// before returning.
			if(MissionManager.instance.listMission[getGiftID].getGift == false)
			{
				PopupManager.instance.CloseAllPopup();
				LobbyPopup.instance.OpenCoinGift((int)MissionManager.instance.listMission[getGiftID].giftValue);
				
				
				MissionManager.instance.listMission[getGiftID].getGift = true;
				MissionManager.instance.listMission[getGiftID].New = false;
				Lobby.instance.SetGold();
				MissionManager.instance.UpdateGameInfo();
				getGiftID = -1;
				ReadyMission();
				return;
			}
			break;
			
		case GIFT.SPEED:
			temp += TextContainer.instance.GetString(58) + MissionManager.instance.listMission[getGiftID].giftValue.ToString("0.0") + ")";
			break;
		
		case GIFT.FOOD:
			temp += TextContainer.instance.GetString(59) + MissionManager.instance.listMission[getGiftID].giftValue.ToString("0.0") + ")";
			break;
		
		case GIFT.START_BOMB:
			temp += TextContainer.instance.GetString(60) + MissionManager.instance.listMission[getGiftID].giftValue.ToString("0") + ")";
			break;
		
		case GIFT.START_POOP:
			temp += TextContainer.instance.GetString(61) + MissionManager.instance.listMission[getGiftID].giftValue.ToString("0") + ")";
			break;
		}
		// Every other case, including gold already claimed, marks the mission claimed, replaces
		// the dialog with a summary of the reward, saves and rebuilds the list.
		temp += TextContainer.instance.GetString(62);
		MissionManager.instance.listMission[getGiftID].getGift = true;
		MissionManager.instance.listMission[getGiftID].New = false;
		PopupManager.instance.CloseBeforePopup();
		PopupManager.instance.Open1Button(TextContainer.instance.GetString(54), temp, TextContainer.instance.GetString(21));
		getGiftID = -1;
		Lobby.instance.SetGold();
		MissionManager.instance.UpdateGameInfo();
		
		ReadyMission();
	}
	
	/// <summary>
	/// Confirmation dialog whose callback name is InClickIAP1.
	/// </summary>
	public void ClickIAP1()
	{
		PopupManager.instance.Open2Button(this, TextContainer.instance.GetString(20), TextContainer.instance.GetString(23), TextContainer.instance.GetString(21), TextContainer.instance.GetString(22), "InClickIAP1", CloseType.Self);
	}
	
	/// <summary>
	/// Waiting stays up until waitIAP1 sees the purchase finish.
	/// </summary>
	public void InClickIAP1()
	{
		Lobby.instance.Waiting.active = true;
		PopupManager.instance.CloseAllPopup();
		
		StartCoroutine(waitIAP1());
	}
	
	/// <summary>
	/// Flags are cleared just before the purchase call so a result left from an earlier attempt
	/// cannot be read as this one. The loop ends only once bIAP is set; success adds 100 gold and
	/// shows a notice for 3 seconds, failure just ends, and Waiting is hidden in both cases.
	/// </summary>
	IEnumerator waitIAP1()
	{
		yield return new WaitForSeconds(0.5f);
		
		bIAP = false;
		bIAPFail = false;
		iap.BuyCoin100();
		
		while(true)
		{
			yield return null;
			if(bIAP && !bIAPFail)
			{
				MissionManager.instance.UpdateGold(100);
				PopupManager.instance.CloseBeforePopup();
				PopupManager.instance.Open0Button(TextContainer.instance.GetString(20), TextContainer.instance.GetString(51), 3.0f);
				SoundManager.instance.MakeCoinDrop();
				Lobby.instance.SetGold();
				break;
			}
			if(bIAP && bIAPFail)
			{
				break;
			}
		}
		Lobby.instance.Waiting.active = false;
	}
	
	public void ClickIAP2()
	{
		PopupManager.instance.Open2Button(this, TextContainer.instance.GetString(20), TextContainer.instance.GetString(24), TextContainer.instance.GetString(21), TextContainer.instance.GetString(22), "InClickIAP2", CloseType.Self);
	}
	
	public void InClickIAP2()
	{
		Lobby.instance.Waiting.active = true;
		PopupManager.instance.CloseAllPopup();
		
		StartCoroutine(waitIAP2());
	}
	
	/// <summary>
	/// Same handshake as waitIAP1, adding 250 gold on success.
	/// </summary>
	IEnumerator waitIAP2()
	{
		yield return new WaitForSeconds(0.5f);
		
		bIAP = false;
		bIAPFail = false;
		iap.BuyCoin250();
		
		while(true)
		{
			yield return null;
			if(bIAP && !bIAPFail)
			{
				MissionManager.instance.UpdateGold(250);
				PopupManager.instance.CloseBeforePopup();
				PopupManager.instance.Open0Button(TextContainer.instance.GetString(20), TextContainer.instance.GetString(52), 3.0f);
				SoundManager.instance.MakeCoinDrop();
				Lobby.instance.SetGold();
				break;
			}
			if(bIAP && bIAPFail)
			{
				break;
			}
		}
		Lobby.instance.Waiting.active = false;
	}
	
	public void ClickIAP3()
	{
		PopupManager.instance.CloseAllPopup();
		PopupManager.instance.Open2Button(this, "Donate", "Thank you! Your mercy!\n1$ (You Got +777 Coins)", "OK", "NO", "InClickIAP3", CloseType.Self);
	}
	
	public void InClickIAP3()
	{
		Lobby.instance.Waiting.active = true;
		PopupManager.instance.CloseAllPopup();
		
		StartCoroutine(waitIAP3());
	}
	
	/// <summary>
	/// Same handshake, adding 777 gold; unlike the other two it also saves game info and does not
	/// close the previous popup before showing the notice.
	/// </summary>
	IEnumerator waitIAP3()
	{
		yield return new WaitForSeconds(0.5f);
		
		bIAP = false;
		bIAPFail = false;
		
		iap.Donate();
		
		while(true)
		{
			yield return null;
			if(bIAP && !bIAPFail)
			{
				MissionManager.instance.UpdateGold(777);
				PopupManager.instance.Open0Button(TextContainer.instance.GetString(20), TextContainer.instance.GetString(53), 3.0f);
				SoundManager.instance.MakeCoinDrop();
				Lobby.instance.SetGold();
				MissionManager.instance.UpdateGameInfo();
				break;
			}
			if(bIAP && bIAPFail)
			{
				break;
			}
		}
		Lobby.instance.Waiting.active = false;
	}
	
	public void ClickCoin1()
	{
		PopupManager.instance.Open2Button(this, TextContainer.instance.GetString(26), TextContainer.instance.GetString(27), TextContainer.instance.GetString(21), TextContainer.instance.GetString(22), "InClickCoin1", CloseType.Self);
	}
	
	/// <summary>
	/// Needs at least 50 gold, so a total of 49.5 gets the not-enough notice. When UnlockCount()
	/// returns 0 another notice is shown instead and no gold is spent.
	/// </summary>
	public void InClickCoin1()
	{
		if(MissionManager.instance.totalGold < 50.0f)
		{
			PopupManager.instance.CloseBeforePopup();
			PopupManager.instance.Open0Button(TextContainer.instance.GetString(54), TextContainer.instance.GetString(55), 3.0f);
		}else
		{
			if(Animals.instance.UnlockCount() == 0)
			{
				PopupManager.instance.CloseAllPopup();
				PopupManager.instance.Open0Button(TextContainer.instance.GetString(54), TextContainer.instance.GetString(78), 3.0f);
			}else
			{
				StartCoroutine(waitClickCoin1());
			}
		}
	}
	
	/// <summary>
	/// Waits one frame, then closes popups, spends 50 gold, opens the gift and saves.
	/// </summary>
	IEnumerator waitClickCoin1()
	{
		while(true)
		{
			yield return null;
			break;
		}
		
		PopupManager.instance.CloseAllPopup();
		MissionManager.instance.UseGold(50.0f);
		OpenGift();
		MissionManager.instance.UpdateGameInfo();
	}
	
	public void ClickCoin2()
	{
		PopupManager.instance.Open2Button(this, TextContainer.instance.GetString(28), TextContainer.instance.GetString(29), TextContainer.instance.GetString(21), TextContainer.instance.GetString(22), "InClickCoin2", CloseType.Self);
	}
	
	/// <summary>
	/// Same checks as InClickCoin1 with a 500 gold price.
	/// </summary>
	public void InClickCoin2()
	{
		if(MissionManager.instance.totalGold < 500.0f)
		{
			PopupManager.instance.CloseBeforePopup();
			PopupManager.instance.Open0Button(TextContainer.instance.GetString(54), TextContainer.instance.GetString(55), 3.0f);
		}else
		{
			if(Animals.instance.UnlockCount() == 0)
			{
				PopupManager.instance.CloseAllPopup();
				PopupManager.instance.Open0Button(TextContainer.instance.GetString(54), TextContainer.instance.GetString(78), 3.0f);
			}else
			{
				StartCoroutine(waitClickCoin2());
			}
		}
	}
	
	/// <summary>
	/// Waits one frame, then spends 500 gold, opens the gift that uses Unlock() and saves.
	/// </summary>
	IEnumerator waitClickCoin2()
	{
		while(true)
		{
			yield return null;
			break;
		}
		PopupManager.instance.CloseAllPopup();
		MissionManager.instance.UseGold(500.0f);
		OpenGift2();
		MissionManager.instance.UpdateGameInfo();
	}
	
	/// <summary>
	/// Rebinds the three tab buttons by method name to the AT loaders, then loads the gold tab
	/// first.
	/// </summary>
	public void OpenRankingAT()
	{
		ClosePopup(null);
		GoogleGoldBTN.onClick[0].Set(this, "ReadyGoldRankAT");
		GoogleScoreBTN.onClick[0].Set(this, "ReadyScoreRankAT");
		GoogleTimeBTN.onClick[0].Set(this, "ReadyTimeRankAT");
		Lobby.instance.Waiting.active = true;
		ReadyGoldRankAT();
	}
	
	/// <summary>
	/// Sends the request, empties the grid immediately (see ReadyMission), and starts a 15 second
	/// Waiting timeout beside the poll.
	/// </summary>
	public void ReadyGoldRankAT()
	{
		Lobby.instance.Waiting.active = true;
		PlayService.instance.GetLeaderBoardType1AT();
		while(GoogleScrollGrid.transform.GetChildCount() > 0)
		{
			DestroyImmediate(GoogleScrollGrid.transform.GetChild(0).gameObject);
		}
		
		StartCoroutine(autoCloseWait(15.0f));
		StartCoroutine(waitReadGoldRankAT());
	}
	
	/// <summary>
	/// This loop has no exit when Waiting is hidden; it ends only once rank1ATLoad is true. Rows
	/// are then cloned from the template with their labels set first and named by index ("00",
	/// "01", ...), the panel is shown, and Waiting and the timeout are cleared.
	/// </summary>
	IEnumerator waitReadGoldRankAT()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.rank1ATLoad)
			{
				break;
			}
		}
		
		for(int i = 0; i < PlayService.instance.listRanking1AT.Count; ++i)
		{	
			for(int j = 0; j < GoogleRank.Length; ++j)
			{
				GoogleRank[j].text = PlayService.instance.listRanking1AT[i].ranking.ToString();
			}
			
			for(int j = 0; j < GoogleName.Length; ++j)
			{
				GoogleName[j].text = PlayService.instance.listRanking1AT[i].name;
			}
			
			for(int j = 0; j < GoogleScore.Length; ++j)
			{
				GoogleScore[j].text = PlayService.instance.listRanking1AT[i].score.ToString();
			}
			
			GameObject obj = Instantiate(GoogleOriginal);
			obj.transform.parent = GoogleScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i.ToString("00");
			obj.active = true;
		}
		
		openPopup = true;
		Base.active = true;
		GoogleLeaderboard.active = true;
		
		GoogleScrollGrid.Reposition();
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}
	
	/// <summary>
	/// Score tab of the AT set; same steps as ReadyGoldRankAT with the type 2 request.
	/// </summary>
	public void ReadyScoreRankAT()
	{
		Lobby.instance.Waiting.active = true;
		PlayService.instance.GetLeaderBoardType2AT();
		while(GoogleScrollGrid.transform.GetChildCount() > 0)
		{
			DestroyImmediate(GoogleScrollGrid.transform.GetChild(0).gameObject);
		}
		
		StartCoroutine(autoCloseWait(15.0f));
		StartCoroutine(waitReadScoreRankAT());
	}
	
	/// <summary>
	/// Same row building as waitReadGoldRankAT, from listRanking2AT once rank2ATLoad is set.
	/// </summary>
	IEnumerator waitReadScoreRankAT()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.rank2ATLoad)
			{
				break;
			}
		}
		
		for(int i = 0; i < PlayService.instance.listRanking2AT.Count; ++i)
		{	
			for(int j = 0; j < GoogleRank.Length; ++j)
			{
				GoogleRank[j].text = PlayService.instance.listRanking2AT[i].ranking.ToString();
			}
			
			for(int j = 0; j < GoogleName.Length; ++j)
			{
				GoogleName[j].text = PlayService.instance.listRanking2AT[i].name;
			}
			
			for(int j = 0; j < GoogleScore.Length; ++j)
			{
				GoogleScore[j].text = PlayService.instance.listRanking2AT[i].score.ToString();
			}
			
			GameObject obj = Instantiate(GoogleOriginal);
			obj.transform.parent = GoogleScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i.ToString("00");
			obj.active = true;
		}
		
		openPopup = true;
		Base.active = true;
		GoogleLeaderboard.active = true;
		
		GoogleScrollGrid.Reposition();
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}
	
	/// <summary>
	/// Time tab of the AT set, using the type 3 request.
	/// </summary>
	public void ReadyTimeRankAT()
	{
		Lobby.instance.Waiting.active = true;
		PlayService.instance.GetLeaderBoardType3AT();
		while(GoogleScrollGrid.transform.GetChildCount() > 0)
		{
			DestroyImmediate(GoogleScrollGrid.transform.GetChild(0).gameObject);
		}
		
		StartCoroutine(autoCloseWait(15.0f));
		StartCoroutine(waitReadTimeRankAT());
	}
	
	/// <summary>
	/// Builds rows from listRanking3AT once rank3ATLoad is set.
	/// </summary>
	IEnumerator waitReadTimeRankAT()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.rank3ATLoad)
			{
				break;
			}
		}
		
		for(int i = 0; i < PlayService.instance.listRanking3AT.Count; ++i)
		{	
			for(int j = 0; j < GoogleRank.Length; ++j)
			{
				GoogleRank[j].text = PlayService.instance.listRanking3AT[i].ranking.ToString();
			}
			
			for(int j = 0; j < GoogleName.Length; ++j)
			{
				GoogleName[j].text = PlayService.instance.listRanking3AT[i].name;
			}
			
			for(int j = 0; j < GoogleScore.Length; ++j)
			{
				GoogleScore[j].text = PlayService.instance.listRanking3AT[i].score.ToString();
			}

			GameObject obj = Instantiate(GoogleOriginal);
			obj.transform.parent = GoogleScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i.ToString("00");
			obj.active = true;
		}
		
		openPopup = true;
		Base.active = true;
		GoogleLeaderboard.active = true;
		
		GoogleScrollGrid.Reposition();
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}

	/// <summary>
	/// Same as OpenRankingAT but binds the tabs to the W loaders.
	/// </summary>
	public void OpenRankingW()
	{
		ClosePopup(null);
		GoogleGoldBTN.onClick[0].Set(this, "ReadyGoldRankW");
		GoogleScoreBTN.onClick[0].Set(this, "ReadyScoreRankW");
		GoogleTimeBTN.onClick[0].Set(this, "ReadyTimeRankW");
		Lobby.instance.Waiting.active = true;
		ReadyGoldRankW();
	}
	
	/// <summary>
	/// Gold tab of the W set: request, clear grid, 15 second timeout, poll.
	/// </summary>
	public void ReadyGoldRankW()
	{
		Lobby.instance.Waiting.active = true;
		PlayService.instance.GetLeaderBoardType1W();
		while(GoogleScrollGrid.transform.GetChildCount() > 0)
		{
			DestroyImmediate(GoogleScrollGrid.transform.GetChild(0).gameObject);
		}
		
		StartCoroutine(autoCloseWait(15.0f));
		StartCoroutine(waitReadGoldRankW());
	}
	
	/// <summary>
	/// Waits for rank1WLoad, then fills the grid from listRanking1W.
	/// </summary>
	IEnumerator waitReadGoldRankW()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.rank1WLoad)
			{
				break;
			}
		}
		
		for(int i = 0; i < PlayService.instance.listRanking1W.Count; ++i)
		{	
			for(int j = 0; j < GoogleRank.Length; ++j)
			{
				GoogleRank[j].text = PlayService.instance.listRanking1W[i].ranking.ToString();
			}
			
			for(int j = 0; j < GoogleName.Length; ++j)
			{
				GoogleName[j].text = PlayService.instance.listRanking1W[i].name;
			}
			
			for(int j = 0; j < GoogleScore.Length; ++j)
			{
				GoogleScore[j].text = PlayService.instance.listRanking1W[i].score.ToString();
			}
			
			GameObject obj = Instantiate(GoogleOriginal);
			obj.transform.parent = GoogleScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i.ToString("00");
			obj.active = true;
		}
		
		openPopup = true;
		Base.active = true;
		GoogleLeaderboard.active = true;
		
		GoogleScrollGrid.Reposition();
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}
	
	/// <summary>
	/// Score tab of the W set, using the type 2 request.
	/// </summary>
	public void ReadyScoreRankW()
	{
		Lobby.instance.Waiting.active = true;
		PlayService.instance.GetLeaderBoardType2W();
		while(GoogleScrollGrid.transform.GetChildCount() > 0)
		{
			DestroyImmediate(GoogleScrollGrid.transform.GetChild(0).gameObject);
		}
		
		StartCoroutine(autoCloseWait(15.0f));
		StartCoroutine(waitReadScoreRankW());
	}
	
	/// <summary>
	/// Waits for rank2WLoad, then fills the grid from listRanking2W.
	/// </summary>
	IEnumerator waitReadScoreRankW()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.rank2WLoad)
			{
				break;
			}
		}
		
		for(int i = 0; i < PlayService.instance.listRanking2W.Count; ++i)
		{	
			for(int j = 0; j < GoogleRank.Length; ++j)
			{
				GoogleRank[j].text = PlayService.instance.listRanking2W[i].ranking.ToString();
			}
			
			for(int j = 0; j < GoogleName.Length; ++j)
			{
				GoogleName[j].text = PlayService.instance.listRanking2W[i].name;
			}
			
			for(int j = 0; j < GoogleScore.Length; ++j)
			{
				GoogleScore[j].text = PlayService.instance.listRanking2W[i].score.ToString();
			}
			
			GameObject obj = Instantiate(GoogleOriginal);
			obj.transform.parent = GoogleScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i.ToString("00");
			obj.active = true;
		}
		
		openPopup = true;
		Base.active = true;
		GoogleLeaderboard.active = true;
		
		GoogleScrollGrid.Reposition();
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}
	
	/// <summary>
	/// Time tab of the W set, using the type 3 request.
	/// </summary>
	public void ReadyTimeRankW()
	{
		Lobby.instance.Waiting.active = true;
		PlayService.instance.GetLeaderBoardType3W();
		while(GoogleScrollGrid.transform.GetChildCount() > 0)
		{
			DestroyImmediate(GoogleScrollGrid.transform.GetChild(0).gameObject);
		}
		
		StartCoroutine(autoCloseWait(15.0f));
		StartCoroutine(waitReadTimeRankW());
	}
	
	/// <summary>
	/// Waits for rank3WLoad, then fills the grid from listRanking3W.
	/// </summary>
	IEnumerator waitReadTimeRankW()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.rank3WLoad)
			{
				break;
			}
		}
		
		for(int i = 0; i < PlayService.instance.listRanking3W.Count; ++i)
		{	
			for(int j = 0; j < GoogleRank.Length; ++j)
			{
				GoogleRank[j].text = PlayService.instance.listRanking3W[i].ranking.ToString();
			}
			
			for(int j = 0; j < GoogleName.Length; ++j)
			{
				GoogleName[j].text = PlayService.instance.listRanking3W[i].name;
			}
			
			for(int j = 0; j < GoogleScore.Length; ++j)
			{
				GoogleScore[j].text = PlayService.instance.listRanking3W[i].score.ToString();
			}

			GameObject obj = Instantiate(GoogleOriginal);
			obj.transform.parent = GoogleScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i.ToString("00");
			obj.active = true;
		}
		
		openPopup = true;
		Base.active = true;
		GoogleLeaderboard.active = true;
		
		GoogleScrollGrid.Reposition();
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}
	
	
	/// <summary>
	/// Same as OpenRankingAT but binds the tabs to the D loaders.
	/// </summary>
	public void OpenRankingD()
	{
		ClosePopup(null);
		GoogleGoldBTN.onClick[0].Set(this, "ReadyGoldRankD");
		GoogleScoreBTN.onClick[0].Set(this, "ReadyScoreRankD");
		GoogleTimeBTN.onClick[0].Set(this, "ReadyTimeRankD");
		Lobby.instance.Waiting.active = true;
		ReadyGoldRankD();
	}
	
	/// <summary>
	/// Gold tab of the D set: request, clear grid, 15 second timeout, poll.
	/// </summary>
	public void ReadyGoldRankD()
	{
		Lobby.instance.Waiting.active = true;
		PlayService.instance.GetLeaderBoardType1D();
		while(GoogleScrollGrid.transform.GetChildCount() > 0)
		{
			DestroyImmediate(GoogleScrollGrid.transform.GetChild(0).gameObject);
		}
		
		StartCoroutine(autoCloseWait(15.0f));
		StartCoroutine(waitReadGoldRankD());
	}
	
	/// <summary>
	/// Waits for rank1DLoad, then fills the grid from listRanking1D.
	/// </summary>
	IEnumerator waitReadGoldRankD()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.rank1DLoad)
			{
				break;
			}
		}
		
		for(int i = 0; i < PlayService.instance.listRanking1D.Count; ++i)
		{	
			for(int j = 0; j < GoogleRank.Length; ++j)
			{
				GoogleRank[j].text = PlayService.instance.listRanking1D[i].ranking.ToString();
			}
			
			for(int j = 0; j < GoogleName.Length; ++j)
			{
				GoogleName[j].text = PlayService.instance.listRanking1D[i].name;
			}
			
			for(int j = 0; j < GoogleScore.Length; ++j)
			{
				GoogleScore[j].text = PlayService.instance.listRanking1D[i].score.ToString();
			}
			
			GameObject obj = Instantiate(GoogleOriginal);
			obj.transform.parent = GoogleScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i.ToString("00");
			obj.active = true;
		}
		
		openPopup = true;
		Base.active = true;
		GoogleLeaderboard.active = true;
		
		GoogleScrollGrid.Reposition();
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}
	
	/// <summary>
	/// Score tab of the D set, using the type 2 request.
	/// </summary>
	public void ReadyScoreRankD()
	{
		Lobby.instance.Waiting.active = true;
		PlayService.instance.GetLeaderBoardType2D();
		while(GoogleScrollGrid.transform.GetChildCount() > 0)
		{
			DestroyImmediate(GoogleScrollGrid.transform.GetChild(0).gameObject);
		}
		
		StartCoroutine(autoCloseWait(15.0f));
		StartCoroutine(waitReadScoreRankD());
	}
	
	/// <summary>
	/// Waits for rank2DLoad, then fills the grid from listRanking2D.
	/// </summary>
	IEnumerator waitReadScoreRankD()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.rank2DLoad)
			{
				break;
			}
		}
		
		for(int i = 0; i < PlayService.instance.listRanking2D.Count; ++i)
		{	
			for(int j = 0; j < GoogleRank.Length; ++j)
			{
				GoogleRank[j].text = PlayService.instance.listRanking2D[i].ranking.ToString();
			}
			
			for(int j = 0; j < GoogleName.Length; ++j)
			{
				GoogleName[j].text = PlayService.instance.listRanking2D[i].name;
			}
			
			for(int j = 0; j < GoogleScore.Length; ++j)
			{
				GoogleScore[j].text = PlayService.instance.listRanking2D[i].score.ToString();
			}
			
			GameObject obj = Instantiate(GoogleOriginal);
			obj.transform.parent = GoogleScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i.ToString("00");
			obj.active = true;
		}
		
		openPopup = true;
		Base.active = true;
		GoogleLeaderboard.active = true;
		
		GoogleScrollGrid.Reposition();
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}
	
	/// <summary>
	/// Time tab of the D set, using the type 3 request.
	/// </summary>
	public void ReadyTimeRankD()
	{
		Lobby.instance.Waiting.active = true;
		PlayService.instance.GetLeaderBoardType3D();
		while(GoogleScrollGrid.transform.GetChildCount() > 0)
		{
			DestroyImmediate(GoogleScrollGrid.transform.GetChild(0).gameObject);
		}
		
		StartCoroutine(autoCloseWait(15.0f));
		StartCoroutine(waitReadTimeRankD());
	}
	
	/// <summary>
	/// Waits for rank3DLoad, then fills the grid from listRanking3D.
	/// </summary>
	IEnumerator waitReadTimeRankD()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.rank3DLoad)
			{
				break;
			}
		}
		
		for(int i = 0; i < PlayService.instance.listRanking3D.Count; ++i)
		{	
			for(int j = 0; j < GoogleRank.Length; ++j)
			{
				GoogleRank[j].text = PlayService.instance.listRanking3D[i].ranking.ToString();
			}
			
			for(int j = 0; j < GoogleName.Length; ++j)
			{
				GoogleName[j].text = PlayService.instance.listRanking3D[i].name;
			}
			
			for(int j = 0; j < GoogleScore.Length; ++j)
			{
				GoogleScore[j].text = PlayService.instance.listRanking3D[i].score.ToString();
			}

			GameObject obj = Instantiate(GoogleOriginal);
			obj.transform.parent = GoogleScrollGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.name = i.ToString("00");
			obj.active = true;
		}
		
		openPopup = true;
		Base.active = true;
		GoogleLeaderboard.active = true;
		
		GoogleScrollGrid.Reposition();
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}
	
	/// <summary>
	/// Same pref gate as OpenPreAchievement; the dialog's callback name is OpenRankSelector.
	/// </summary>
	public void OpenPreRankSelector()
	{
		int appOpen = PlayerPrefs.GetInt("GoogleService", 0);
		if(appOpen == 0)
		{
			PopupManager.instance.Open2Button(this, TextContainer.instance.GetString(54), TextContainer.instance.GetString(96), TextContainer.instance.GetString(97), TextContainer.instance.GetString(43), "OpenRankSelector", CloseType.Self);
		}else
		{
			OpenRankSelector();
		}
	}
	
	/// <summary>
	/// Opens the selector at once only when signed in and the pref is 1. Both other branches run
	/// the same steps: FirstSetup, then a 10 second Waiting timeout with waitRankSelector polling.
	/// </summary>
	public void OpenRankSelector()
	{
		PopupManager.instance.CloseAllPopup();
		int appOpen = PlayerPrefs.GetInt("GoogleService", 0);
		if(PlayService.instance != null && PlayService.instance.Login && appOpen == 1)
		{
			openPopup = true;
			Base.active = true;
			RankSelector.active = true;
		}else if(PlayService.instance != null && appOpen == 1)
		{
			// Open on
			PlayService.instance.FirstSetup();
			Lobby.instance.Waiting.active = true;
			StartCoroutine(autoCloseWait(10.0f));
			
			StartCoroutine(waitRankSelector());
		}else
		{
			// Open initial
			PlayService.instance.FirstSetup();
			Lobby.instance.Waiting.active = true;
			StartCoroutine(autoCloseWait(10.0f));
			
			StartCoroutine(waitRankSelector());
		}
	}
	
	/// <summary>
	/// A login breaks out and opens the selector; Waiting hidden first (timeout or otherwise) ends
	/// the coroutine without opening anything.
	/// </summary>
	IEnumerator waitRankSelector()
	{
		while(true)
		{
			yield return null;
			
			if(PlayService.instance.Login)
			{
				break;
			}
			
			if(!Lobby.instance.Waiting.active)
			{
				autoCloseOff();
				yield break;
			}
		}
		
		openPopup = true;
		Base.active = true;
		RankSelector.active = true;
		
		Lobby.instance.Waiting.active = false;
		autoCloseOff();
	}
}
