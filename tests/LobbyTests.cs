/*
 * Plays the lobby as a user would, through host commands: call names a script method, press and
 * click hit buttons or screen points, key sends a key, and wait lets game time pass. Before the
 * first start, tests seed PlayerPrefs or the Play Games, ad and store switches. They then read the
 * outcome from labels, singletons, saved prefs and Engine.printed, the log of sounds, reports, ads
 * and opened pages. Several tests start a scene twice to check what a new start restores.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

// The lobby's jobs, played through the host's commands.
public class LobbyTests : Game
{
	/// <summary>
	/// The 1.5-second wait lets the start's sign-in, score reports and opening sound happen before
	/// a test checks them.
	/// </summary>
	void Lobby() { Start("Lobby"); Run("wait 1.5"); }
	/// <summary>
	/// Only labels in active hierarchies with exactly this text count, so hidden popups and panels
	/// are ignored.
	/// </summary>
	static bool Shows(string text) { return Engine.Objects.Any(o => o.activeInHierarchy && o.GetComponent<UILabel>() != null && o.GetComponent<UILabel>().text == text); }
	/// <summary>
	/// Looks only at direct children, and First throws when no child has the name.
	/// </summary>
	static GameObject Child(Transform t, string name) { return Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.name == name).gameObject; }

	[Fact]
	public void StartSignsInAndReportsTodaysScores()
	{
		// With sign-in refused, the start leaves Login false and shows a notice. The second start
		// signs in, saves GoogleService 1 and reports the empty records as 0 to each of the three
		// boards.
		PlayGamesPlatform.refuseSignIn = true;
		Lobby();
		Assert.False(PlayService.instance.Login);
		Assert.True(Shows("Notice") && Shows("You should logon Google service!"));

		PlayGamesPlatform.refuseSignIn = false;
		Lobby();
		Assert.True(PlayService.instance.Login);
		Assert.Equal(1, PlayerPrefs.GetInt("GoogleService"));
		foreach (string board in new[] { "GOLD", "SCORE", "TIME" })
			Assert.Contains("[Play Games] reported 0 to YOUR_LEADERBOARD_ID_" + board, Engine.printed);
	}

	[Fact]
	public void CarouselPlaysOnlyUnlockedAnimals()
	{
		// Animal 31 is unlocked beside the one a fresh phone already has. The start plays Cat1's
		// sound.
		PlayerPrefs.SetInt("AnimalsLock31", 1);
		Lobby();
		Animals animals = Animals.instance;
		Assert.Contains("sound Cat1(Clone)", Engine.printed);
		// MoveRight changes playID at once. selectID and the animal's sound follow only after the
		// carousel settles about two seconds later.
		Run("call Animals.MoveRight");
		Assert.Equal(26, animals.playID);
		Run("call Animals.preMovePlay", "wait 2");
		Assert.Equal(26, animals.selectID);
		for (int i = 0; i < 5; i++) Run("call Animals.MoveRight");
		Assert.Equal(31, animals.playID);
		Assert.DoesNotContain("sound DogType11(Clone)", Engine.printed);
		Run("wait 2");
		Assert.Equal(ANIMALTYPE.DOGT1, animals.type);
		Assert.Contains("sound DogType11(Clone)", Engine.printed);
		// Once settled on 31, the carousel sits at x -62 to one decimal.
		Assert.Equal(-62f, animals.transform.position.x, 1);
		Engine.printed.Clear();
		// Moving onto locked animal 30 selects it, but playID stays on 31 and only click sounds
		// play.
		Run("call Animals.MoveLeft", "wait 2");
		Assert.Equal(30, animals.selectID);
		Assert.Equal(31, animals.playID);
		Assert.DoesNotContain(Engine.printed, l => l.StartsWith("sound") && !l.StartsWith("sound Click"));
	}

	[Fact]
	public void StageStartsWithTheChosenAnimal()
	{
		PlayerPrefs.SetInt("AnimalsLock31", 1);
		foreach (var stage in new[] { ("SelectBeach", "Basic"), ("SelectStadium", "Stadium"), ("SelectStadiumBaseball", "Stadium_Baseball"), ("SelectGolf", "Golf Field") })
		{
			// SelectAnimal is reset every round because the round before saved 31.
			PlayerPrefs.SetInt("SelectAnimal", 26);
			Lobby();
			// These moves end on selectID 31, which StartBTN keeps while it opens the stage
			// selector.
			Run("call Animals.MoveRight", "call Animals.MoveRight", "call Animals.MoveRight", "call Animals.MoveRight", "call Animals.MoveRight", "call Animals.MoveLeft");
			Run("call Lobby.StartBTN");
			Assert.Equal(31, Animals.instance.selectID);
			Assert.True(LobbyPopup.instance.StageSelector.activeInHierarchy);
			// The stage scene loads between 0.5 and 1.5 seconds after the choice. By then
			// SelectAnimal is saved as 31 and the player is built as that dog.
			Run("call Lobby." + stage.Item1, "wait 0.5");
			Assert.Equal("Lobby", Application.loadedLevelName);
			Run("wait 1");
			Assert.Equal(stage.Item2, Application.loadedLevelName);
			Assert.Equal(31, PlayerPrefs.GetInt("SelectAnimal"));
			Run("wait 0.3");
			Assert.Equal("DOGT131(Clone)", Player.instance.model.name);
			Assert.Equal(ANIMALTYPE.DOGT1, Player.instance.type);
		}
	}

	[Fact]
	public void EscapeClosesPanelThenAsksToQuit()
	{
		Lobby();
		// The first Escape only closes the open Setup panel. With nothing open, the second Escape
		// asks to quit.
		Run("call LobbyPopup.OpenSetup", "key Escape");
		Assert.False(LobbyPopup.instance.Setup.activeInHierarchy);
		Assert.False(Shows("Do you really want to quit?"));
		Run("key Escape");
		Assert.True(Shows("Do you really want to quit?") && Shows("Yes") && Shows("No"));
		// Yes quits only after a delay: nothing has happened at half a second, and quit is printed
		// and requested by 1.5 seconds.
		Run("press Popups2ButtonYes", "wait 0.5");
		Assert.False(Engine.quitRequested);
		Run("wait 1");
		Assert.True(Printed("quit") && Engine.quitRequested);
	}

	[Fact]
	public void AdGiftPaysCoinsAndWaitsNineHours()
	{
		Lobby();
		// Clearing the scheduled notifications first means the check below sees only the one the
		// gift schedules.
		NPBinding.NotificationService.scheduled.Clear();
		Assert.Equal("NOW!", Text("labelRemainTime"));
		// Six seconds covers the ad and the payout. The gift lands between 50 and 119 coins, shows
		// on both labels, is saved, and starts a nine-hour wait shown as 09:00 or 08:59.
		Run("call Lobby.ADGIFT", "wait 6");
		float gold = MissionManager.instance.totalGold;
		Assert.InRange(gold, 50, 119);
		Assert.Equal(gold.ToString(), Text("labelGold"));
		Assert.Equal(gold.ToString(), Text("GetCoin"));
		Assert.Contains(Text("labelRemainTime"), new[] { "09:00", "08:59" });
		Assert.Single(NPBinding.NotificationService.scheduled);
		Assert.Equal(gold, PlayerPrefs.GetFloat("totalGold"));
		// A second press during the wait pays nothing and shows no second ad.
		Run("call Lobby.ADGIFT", "wait 6");
		Assert.Equal(gold, MissionManager.instance.totalGold);
		Assert.Single(Engine.printed, l => l.StartsWith("Ad shown"));
	}

	[Fact]
	public void InfoWindowShowsTheRecords()
	{
		PlayerPrefs.SetInt("totalDistance", 1234);
		PlayerPrefs.SetInt("totalTime", 56);
		PlayerPrefs.SetFloat("kill", 7);
		PlayerPrefs.SetFloat("gold", 89);
		PlayerPrefs.SetInt("connect", 4);
		Lobby();
		Run("call LobbyPopup.OpenMessage");
		Assert.True(LobbyPopup.instance.Message.activeInHierarchy);
		// The saved connect of 4 reads as 5 days because the start counted this visit.
		Assert.Equal("Total Distance = 1234 meter\nTotal Time = 56 Sec\nDitched Patrol = 7 People\nYour Coin = 89 Coins\nAttendance =5day", Text("MessageContents"));
	}

	[Fact]
	public void RunClearsMissionsWhoseGiftsReachTheWalletAndThePet()
	{
		PlayerPrefs.SetFloat("gold", 999);
		PlayerPrefs.SetFloat("kill", 30);
		PlayerPrefs.SetInt("totalDistance", 50000);
		Start("Basic");
		Run("wait 0.2");
		// MakeCoin at the origin is retried up to 30 times until the pet has picked up a coin.
		for (int i = 0; i < 30 && Player.instance.coin == 0; i++) Run("call ItemManager.MakeCoin 0,0,0", "wait 0.2");
		// Game over returns to the lobby within 1.5 seconds.
		Run("wait 0.2", "call IGUEvent.SetGameOver", "wait 1.5");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Run("wait 1", "call LobbyPopup.OpenMission");
		// Rows are named by mission id: 000 comes first, unlocked and New, and 103 sits in row 5,
		// still locked.
		Transform row = LobbyPopup.instance.MissionScrollGrid.transform.GetChild(0);
		Assert.Equal("000", row.name);
		Assert.False(Child(row, "MissionLock").activeSelf);
		Assert.True(Child(row, "MissionNew").activeSelf);
		Assert.Equal("103", LobbyPopup.instance.MissionScrollGrid.transform.GetChild(5).name);
		Assert.True(Child(LobbyPopup.instance.MissionScrollGrid.transform.GetChild(5), "MissionLock").activeSelf);

		// Claiming 000 pays 50 coins. The run's 1 coin plus 50 gives 51 in the wallet and on its
		// label.
		Run("call LobbyPopup.ClickMissoin 000");
		Assert.EndsWith("Coins (50)", Text("Content"));
		Run("press Popups1ButtonBTN", "wait 2.5");
		Assert.Equal(51, MissionManager.instance.totalGold);
		Assert.Equal("51", Text("labelGold"));
		// Once these gifts are claimed, mission 100 heads the list.
		foreach (string id in new[] { "001", "002", "004", "005" })
			Run("call LobbyPopup.ClickMissoin " + id, "press Popups1ButtonBTN", "wait 0.5");
		Assert.Equal("100", LobbyPopup.instance.MissionScrollGrid.transform.GetChild(0).name);

		// The next run's pet starts with the claimed gifts in its speed, hunger, bomb and poop
		// values.
		Start("Basic");
		Run("wait 0.3");
		Assert.Equal(6.5f, Player.instance.speed);
		Assert.Equal(39.5f, Player.instance.Hungry);
		Assert.Equal(1, Player.instance.bomb);
		Assert.Equal(1, Player.instance.poop);
	}

	[Fact]
	public void CoinPacksPayOnlyWhenTheStorePays()
	{
		Lobby();
		// Each pack is bought once with the store refusing and once with it paying. Waiting is up
		// during the purchase and down a second later. Only paying rounds add coins: 100 + 250 +
		// 777 = 1127, which is saved.
		int[] coins = { 100, 250, 777 };
		foreach (bool pays in new[] { false, true })
			for (int pack = 1; pack <= 3; pack++)
			{
				Store.pays = pays;
				float before = MissionManager.instance.totalGold;
				Run("call LobbyPopup.ClickIAP" + pack, "press Popups2ButtonYes");
				Assert.True(Script<Lobby>().Waiting.activeSelf);
				Run("wait 1");
				Assert.False(Script<Lobby>().Waiting.activeSelf);
				Assert.Equal(before + (pays ? coins[pack - 1] : 0), MissionManager.instance.totalGold);
			}
		Assert.Equal(1127f, PlayerPrefs.GetFloat("totalGold"));
	}

	[Fact]
	public void AnimalBoxesCostCoinsAndUnlockAnimals()
	{
		Lobby();
		Animals animals = Animals.instance;
		// With no coins the first box refuses. With 550 coins it costs 50, unlocks one animal,
		// saves its lock and shows it through NewAnimal.
		Run("call LobbyPopup.ClickCoin1", "press Popups2ButtonYes", "wait 0.1");
		Assert.True(Shows("You have no coins! OTL"));

		MissionManager.instance.totalGold = 550;
		Run("call LobbyPopup.ClickCoin1", "press Popups2ButtonYes", "wait 0.1");
		GameObject model = NewAnimal.instance.model;
		int id = animals.animals.FindIndex(a => a.name + "(Clone)" == model.name);
		Assert.True(animals.animalsLock[id]);
		Assert.Equal(1, PlayerPrefs.GetInt("AnimalsLock" + id));
		Assert.Equal(500, MissionManager.instance.totalGold);

		// Leaving only the last locked animal locked makes the second box's draw certain. The box
		// costs 500, which takes the wallet to 0, and it unlocks that animal.
		int last = animals.animalsLock.LastIndexOf(false);
		for (int i = 0; i < animals.animalsLock.Count; i++) animals.animalsLock[i] = i != last;
		Run("call LobbyPopup.ClickCoin2", "press Popups2ButtonYes", "wait 0.1");
		Assert.Equal(last, animals.playID);
		Assert.Equal(animals.animals[last].name + "(Clone)", NewAnimal.instance.model.name);
		Assert.Equal(0, animals.UnlockCount());
		Assert.Equal(0f, PlayerPrefs.GetFloat("totalGold"));

		// With every animal unlocked, the second box refuses and keeps the coins.
		MissionManager.instance.totalGold = 500;
		Run("call LobbyPopup.ClickCoin2", "press Popups2ButtonYes", "wait 0.1");
		Assert.True(Shows("You have to gather all the animals."));
		Assert.Equal(500, MissionManager.instance.totalGold);
	}

	[Fact]
	public void SettingsAreSavedAndSilenceTheLobby()
	{
		Lobby();
		// A screen click plays the click sound. After all four toggles are switched off, a click
		// plays no sound.
		Run("click 100 100");
		Assert.Contains("sound ClickButton(Clone)", Engine.printed);
		Run("call LobbyPopup.OpenSetup", "press tglBGM", "press tglSOUND", "press tglPUSH", "press tglEFFECT");
		Assert.False(Script<Lobby>().BGMSource.enabled);
		// GetInt is given a default of 1, so a 0 proves each key was saved.
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "BGM", "SOUND", "PUSH", "EFFECT" }.Select(k => PlayerPrefs.GetInt(k, 1)));
		Engine.printed.Clear();
		Run("click 100 100");
		Assert.DoesNotContain(Engine.printed, l => l.StartsWith("sound"));

		// A new start restores all four settings as off, keeps the music disabled and plays no
		// animal sound.
		Lobby();
		LobbyPopup popup = LobbyPopup.instance;
		Assert.False(popup.BGM || popup.SOUND || popup.PUSH || popup.EFFECT);
		Assert.False(popup.tglBGM.value || popup.tglSOUND.value || popup.tglPUSH.value || popup.tglEFFECT.value);
		Assert.False(Script<Lobby>().BGMSource.enabled);
		Assert.DoesNotContain("sound Cat1(Clone)", Engine.printed);
	}

	[Fact]
	public void GooglePanelSignsInAndShowsTheBests()
	{
		PlayerPrefs.SetFloat("highGold", 12);
		PlayerPrefs.SetFloat("highScore", 345);
		PlayerPrefs.SetFloat("highTime", 67);
		// Sign-in is refused at start and allowed again before OpenGoogle. OpenGoogle then signs
		// in, opens the panel, hides Waiting and lists the saved bests.
		PlayGamesPlatform.refuseSignIn = true;
		Lobby();
		PlayGamesPlatform.refuseSignIn = false;
		Run("call LobbyPopup.OpenGoogle", "wait 1.5");
		Assert.True(PlayService.instance.Login);
		Assert.True(LobbyPopup.instance.GoogleService.activeInHierarchy);
		Assert.False(Script<Lobby>().Waiting.activeSelf);
		Assert.Equal("World Ranking!\nYour Coins :12\nHigh Score :345\nTime Attack :67", Text("RankInfo"));
	}

	[Fact]
	public void AchievementsAskToLogInThenShow()
	{
		PlayGamesPlatform.refuseSignIn = true;
		Lobby();
		PlayGamesPlatform.refuseSignIn = false;
		// Without a login, the achievement button asks first. Yes signs in and shows the
		// achievements UI.
		Run("call LobbyPopup.OpenPreAchievement");
		Assert.True(Shows("You should login through google to use this service.") && Shows("Login"));
		Run("press Popups2ButtonYes", "wait 0.5");
		Assert.True(PlayService.instance.Login);
		Assert.Contains("[Play Games] achievements UI shown", Engine.printed);
		Assert.False(Script<Lobby>().Waiting.activeSelf);

		Start("Lobby");	// asked before the lobby's own sign-in, in its sixth frame
		Run("call LobbyPopup.OpenAchievement", "wait 0.1");
		// The early request still ends signed in with the UI shown.
		Assert.True(PlayService.instance.Login);
		Assert.Contains("[Play Games] achievements UI shown", Engine.printed);
	}

	[Fact]
	public void RankingsListTheReportedScores()
	{
		DateTime now = DateTime.Now;
		// Each run reports gold, score and time at a different day offset: ten days back through
		// the lobby start, then three days back and today through UpdateTodayScores. Each span's
		// board therefore holds one row with that span's best.
		var runs = new[] { ("AT", -10, "12", "345", "67"), ("W", -3, "8", "200", "30"), ("D", 0, "5", "100", "20") };
		foreach (var run in runs)
		{
			PlayGamesPlatform.clock = () => now.AddDays(run.Item2);
			PlayerPrefs.SetFloat("preGold", float.Parse(run.Item3));
			PlayerPrefs.SetFloat("preScore", float.Parse(run.Item4));
			PlayerPrefs.SetFloat("preTime", float.Parse(run.Item5));
			if (run.Item1 == "AT") Lobby();
			else Run("call PlayService.UpdateTodayScores");
		}
		Run("call LobbyPopup.OpenPreRankSelector");
		Assert.True(LobbyPopup.instance.RankSelector.activeInHierarchy);
		Func<string> row = () => string.Join(" ", new[] { "GoogleRank", "GoogleName", "GoogleScore" }.Select(Text));
		foreach (var run in runs)
		{
			// Each span opens on the gold board, the score and time buttons swap the row, and the
			// grid keeps a single row.
			Run("call LobbyPopup.OpenRanking" + run.Item1, "wait 0.1");
			Assert.True(LobbyPopup.instance.GoogleLeaderboard.activeInHierarchy && !LobbyPopup.instance.RankSelector.activeSelf);
			Assert.Equal("1 Player " + run.Item3, row());
			Run("press GoogleScoreBTN", "wait 0.1");
			Assert.Equal("1 Player " + run.Item4, row());
			Run("press GoogleTimeBTN", "wait 0.1");
			Assert.Equal("1 Player " + run.Item5, row());
			Run("press GoogleGoldBTN", "wait 0.1");
			Assert.Equal("1 Player " + run.Item3, row());
			Assert.Equal(1, LobbyPopup.instance.GoogleScrollGrid.transform.childCount);
		}
		// GetMyScore returns the values of the three-days-back run.
		Run("call PlayService.GetMyScore");
		Assert.Equal((8, 200, 30), (PlayService.instance.GoldRank, PlayService.instance.ScoreRank, PlayService.instance.TimeRank));
		// OpenLeadBoardDirect skips the selector and opens the all-time gold board.
		Run("call LobbyPopup.ClosePopup", "call LobbyPopup.OpenLeadBoardDirect", "wait 0.1");
		Assert.True(LobbyPopup.instance.GoogleLeaderboard.activeInHierarchy);
		Assert.Equal("1 Player 12", row());
		Run("call LobbyPopup.OpenLeadBoard");
		Assert.Contains("[Play Games] leaderboard UI shown", Engine.printed);
	}

	[Fact]
	public void PopupButtonsCallTheirTargetsAndClose()
	{
		Lobby();
		PopupManager popups = PopupManager.instance;
		// A zero-button popup closes itself after its time, here 1 second, and leaves the stack.
		Run("call PopupManager.Open0Button Wait Soon 1", "wait 0.5");
		Assert.True(Shows("Soon"));
		Run("wait 1.5");
		Assert.False(Shows("Soon"));
		Assert.Empty(popups.listPopups);

		// The trailing arguments name a target script and method, and pressing the button calls
		// them.
		Run("call PopupManager.Open1Button LobbyPopup Shop Open OK OpenShop", "press Popups1ButtonBTN");
		Assert.True(LobbyPopup.instance.Shop.activeInHierarchy);
		Run("call PopupManager.Open2Button LobbyPopup Setup Open Yes No OpenSetup", "press Popups2ButtonYes");
		Assert.True(LobbyPopup.instance.Setup.activeInHierarchy);
		Run("press Popups2ButtonNo", "wait 0.5");
		Assert.Single(popups.listPopups);
		// CloseBeforePopup closes the top popup and leaves the earlier one.
		Run("call PopupManager.Open1Button Hi There OK", "call PopupManager.CloseBeforePopup", "wait 0.5");
		Assert.Single(popups.listPopups);
		Assert.False(Shows("There"));
		Run("call PopupManager.CloseAllPopup", "wait 0.5");
		Assert.Empty(popups.listPopups);
		Assert.False(LobbyPopup.instance.Shop.activeInHierarchy || LobbyPopup.instance.Base.activeSelf);
	}

	[Fact]
	public void PanelsOpenAndClose()
	{
		Lobby();
		LobbyPopup popup = LobbyPopup.instance;
		// Each panel opens together with Base. ClosePopup clears the panel, Base and the openPopup
		// flag.
		foreach (var panel in new[] { ("OpenAbout", popup.Renrivel), ("OpenFriends", popup.Friends), ("OpenShop", popup.Shop), ("OpenSetup", popup.Setup), ("OpenFacebookLeaderBoard", popup.FacebookLeaderboard) })
		{
			Run("call LobbyPopup." + panel.Item1);
			Assert.True(panel.Item2.activeInHierarchy && popup.Base.activeSelf);
			Run("call LobbyPopup.ClosePopup");
			Assert.False(panel.Item2.activeSelf || popup.Base.activeSelf || popup.openPopup);
		}
		// InstallJelly opens a Play Store page, which shows up in the printed log.
		Run("call LobbyPopup.InstallJelly");
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.ZenneLio.JellyCube_renewalSingle", Engine.printed);

		string file = Path.GetTempFileName();
		try
		{
			// A file URI loads and names the texture after the file. The web address leaves
			// FacebookFace without a texture.
			Run("call LobbyPopup.LoadTexture FacebookMyFace " + new Uri(file).AbsoluteUri, "call LobbyPopup.LoadTexture FacebookFace http://example.com/face.png", "wait 0.1");
			Assert.Equal(Path.GetFileName(file), popup.FacebookMyFace.mainTexture.name);
			Assert.Null(popup.FacebookFace.mainTexture);
		}
		finally { File.Delete(file); }
	}

	[Fact]
	public void TextsFollowTheLanguage()
	{
		Lobby();
		TextContainer texts = TextContainer.instance;
		// GetString picks its text by the language in LANG, and forceENG overrides that choice.
		Assert.Equal("Do you really want to quit?", texts.GetString(48));
		Assert.Equal("Run Beach", Text("Title"));
		// GetFinishLoadString returns the tip GetStartLoadString chose, in the current language.
		// After the switch to Korean, it gives the Korean entry at the same index.
		string tip = texts.GetStartLoadString();
		Assert.Contains(tip, texts.listLoadEngTexts);
		Assert.Equal(tip, texts.GetFinishLoadString());
		Environment.SetEnvironmentVariable("LANG", "ko_KR.UTF-8");
		try
		{
			Assert.Equal("진짜로 종료 하시겠습니까?", texts.GetString(48));
			Assert.Equal(texts.listLoadKorTexts[texts.listLoadEngTexts.IndexOf(tip)], texts.GetFinishLoadString());
			tip = texts.GetStartLoadString();
			Assert.Equal(tip, texts.GetFinishLoadString());
			Assert.Contains(tip, texts.listLoadKorTexts);
			// forceENG is set on the instance from the earlier start, and the title of the new
			// start is Korean.
			texts.forceENG = true;
			Assert.Equal("Do you really want to quit?", texts.GetString(48));
			Lobby();
			Assert.Equal("런비치", Text("Title"));
		}
		finally { Environment.SetEnvironmentVariable("LANG", null); }
	}
}
