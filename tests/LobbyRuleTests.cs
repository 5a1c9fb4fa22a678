/*
 * Checks the lobby's rules by calling its singletons directly: mission records and gift flags,
 * animal locks, the popup stack and leaderboard spans. Each test starts the Lobby scene and waits
 * a moment so the singletons exist, then drives them. Several tests start the scene again to show
 * that the state came back from PlayerPrefs. The ranking test moves the PlayGamesPlatform clock so
 * that reports land on different days.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The rules the lobby's jobs rest on: records, animal locks, the popup stack and the rankings.
public class LobbyRuleTests : Game
{
	[Fact]
	public void RecordsGiftsAndAdTimeSurviveASaveAndALoad()
	{
		// After half a second on a fresh phone, the visit counter reads 1 and the ad gift is
		// ready.
		Start("Lobby");
		Run("wait 0.5");
		MissionManager m = MissionManager.instance;
		Assert.Equal(1, m.connect);
		Assert.True(m.CheckADRefill());
		m.totalGold = 10; m.gold = 20; m.kill = 3; m.totalDistance = 4999; m.totalTime = 50; m.connect = 2;
		m.highGold = 6; m.highScore = 70; m.highTime = 8; m.preGold = 1; m.preScore = 2; m.preTime = 3;
		// At 4999 total distance no gift mission is cleared. Raising it to 5000 clears mission 4,
		// flags it New and leaves mission 5 uncleared, so that mission's mark lies between the two
		// values.
		m.CheckMission();
		Assert.False(m.CheckGiftMission());
		m.totalDistance = 5000;
		m.CheckMission();
		Assert.True(m.listMission[4].clear && m.listMission[4].New && !m.listMission[5].clear);
		// CheckGiftMission is true while mission 4 is cleared with its gift untaken, and false
		// once getGift is set.
		Assert.True(m.CheckGiftMission());
		m.listMission[4].getGift = true;
		Assert.False(m.CheckGiftMission());
		// SetNextAD and UpdateGameInfo run before the restart. The second start then reads back
		// every value set above, the cleared and taken mission, and an ad wait.
		m.SetNextAD();
		m.UpdateGameInfo();

		Start("Lobby");
		Run("wait 0.5");
		m = MissionManager.instance;
		Assert.Equal(new float[] { 10, 20, 3, 5000, 50, 2, 6, 70, 8, 1, 2, 3 },
			new[] { m.totalGold, m.gold, m.kill, m.totalDistance, m.totalTime, m.connect, m.highGold, m.highScore, m.highTime, m.preGold, m.preScore, m.preTime });
		Assert.True(m.listMission[4].clear && m.listMission[4].getGift && !m.listMission[5].clear);
		Assert.Equal(0.5f, m.GetAddSpeed());
		Assert.False(m.CheckADRefill());
		// 32400 seconds is nine hours, and the ten-second slack covers the time spent since
		// SetNextAD.
		Assert.InRange(m.GetRemainADTimeSEC(), 32390, 32400);
		// Worked example: totalGold 10, minus 4, plus 5, gives the saved 11.
		m.UseGold(4);
		m.UpdateGold(5);
		Assert.Equal(11f, PlayerPrefs.GetFloat("totalGold"));
	}

	[Fact]
	public void AnimalsUnlockUntilNoneIsLeft()
	{
		Start("Lobby");
		Run("wait 0.1");
		Animals a = Animals.instance;
		// UnlockCount counts the animals still locked. It starts at 65 of the 66 (indices 0 to
		// 65), and animal 26 is the one that already shows its own material.
		Assert.Equal(65, a.UnlockCount());
		Assert.Same(a.blackedMat, a.animalsRenders[5].material);
		Assert.Same(a.animalsMaterial[26], a.animalsRenders[26].material);
		// Unlock(id) returns true when it flips a lock. It then moves selection and play to that
		// animal, swaps in its own material and saves AnimalsLock5. A repeat call returns false.
		Assert.True(a.Unlock(5));
		Assert.Equal((5, 5), (a.selectID, a.playID));
		Assert.Same(a.animalsMaterial[5], a.animalsRenders[5].material);
		Assert.Equal(1, PlayerPrefs.GetInt("AnimalsLock5"));
		Assert.False(a.Unlock(5));
		for (int i = 0; i < 66; i++) if (i != 40) a.Unlock(i);
		Assert.Equal(1, a.UnlockCount());
		// Unlock() with no argument draws a still-locked animal. With only 40 left it returns 40
		// and plays it, and with none left it returns -1.
		Assert.Equal(40, a.Unlock());
		Assert.Equal(40, a.playID);
		Assert.Equal(-1, a.Unlock());

		Start("Lobby");
		Run("wait 0.1");
		// The full set survives the restart: nothing is locked, and animal 40 shows its own
		// material.
		Assert.Equal(0, Animals.instance.UnlockCount());
		Assert.Same(Animals.instance.animalsMaterial[40], Animals.instance.animalsRenders[40].material);

		PlayerPrefs.DeleteAll();
		Start("Basic");	// a scene without animal models: only the locks change
		Animals bare = new GameObject("Animals").AddComponent<Animals>();
		Run("wait 0.1");
		Assert.True(bare.Unlock(0));
		// The draw runs on a background thread joined for five seconds, so a draw that never
		// returns fails here instead of stalling the run. Index 0 is already unlocked, so the
		// result must be another index, marked and saved.
		int drawn = -1;
		var draw = new System.Threading.Thread(() => drawn = bare.Unlock()) { IsBackground = true };
		draw.Start();
		Assert.True(draw.Join(5000));
		Assert.True(drawn > 0 && bare.animalsLock[drawn] && PlayerPrefs.GetInt("AnimalsLock" + drawn) == 1);
	}

	[Fact]
	public void PopupStackClosesTopAllAndBefore()
	{
		Start("Lobby");
		Run("wait 1.5");
		PopupManager p = PopupManager.instance;
		LobbyPopup lobby = LobbyPopup.instance;
		// Three popups stack in opening order. The two-button one names the lobby as its target,
		// and Base is up afterwards.
		p.Open1Button("A", "a", "OK");
		p.Open2Button(lobby, "B", "b", "Y", "N", "OpenShop");
		p.Open0Button("C", "c", 10);
		Assert.Equal(3, p.listPopups.Count);
		Assert.True(lobby.Base.activeSelf);
		// ClosePopup removes only the top popup, C, within half a second. CloseAllPopup then
		// clears the rest and hides Base.
		p.ClosePopup();
		Run("wait 0.5");
		Assert.Equal(new[] { "Popups1Button(Clone)", "Popups2Button(Clone)" }, p.listPopups.Select(g => g.name));
		p.CloseAllPopup();
		Run("wait 0.5");
		Assert.Empty(p.listPopups);
		Assert.False(lobby.Base.activeSelf);

		// With Shop open, ClosePopup removes only popup D and leaves Shop and Base.
		// CloseBeforePopup then closes the panel, and a second call with nothing open raises the
		// quit question, whose Yes is wired to StartExit.
		lobby.OpenShop();
		p.Open1Button("D", "d", "OK");
		p.ClosePopup();
		Run("wait 0.5");
		Assert.Empty(p.listPopups);
		Assert.True(lobby.Shop.activeSelf && lobby.Base.activeSelf);
		p.CloseBeforePopup();
		Assert.False(lobby.Shop.activeSelf || lobby.Base.activeSelf);
		Assert.Empty(p.listPopups);
		p.CloseBeforePopup();
		Assert.Single(p.listPopups);
		Assert.Equal("Do you really want to quit?", Text("Content"));
		Assert.Equal("StartExit", p.Popups2ButtonYes.onClick[0].methodName);
	}

	[Fact]
	public void RankingsKeepTheBestScoreOfEachSpan()
	{
		// The first start runs ten days in the past, so its gold 9 and score 50 count for all time
		// but not for this week or today.
		DateTime now = DateTime.Now;
		PlayGamesPlatform.clock = () => now.AddDays(-10);
		PlayerPrefs.SetFloat("preGold", 9);
		PlayerPrefs.SetFloat("preScore", 50);
		Start("Lobby");
		Run("wait 0.5");
		PlayService s = PlayService.instance;
		PlayGamesPlatform.clock = () => now;
		MissionManager.instance.preGold = 4;
		// The report of 4 lands today. The all-time gold board keeps the better 9, the week and
		// day boards show 4, and the score board has no report for today.
		s.UpdateMyScoreType1();
		s.GetLeaderBoardType1AT();
		s.GetLeaderBoardType1W();
		s.GetLeaderBoardType1D();
		s.GetLeaderBoardType2AT();
		s.GetLeaderBoardType2D();
		Assert.Equal(new[] { "9", "4", "4", "50" }, new[] { s.listRanking1AT, s.listRanking1W, s.listRanking1D, s.listRanking2AT }.Select(l => l.Single().score));
		Assert.Empty(s.listRanking2D);
		// The single entry is the signed-in player, ranked first under the name Player.
		Assert.Equal((1, "Player"), (s.listRanking1AT[0].ranking, s.listRanking1AT[0].name));

		MissionManager.instance.preGold = 20;
		s.UpdateMyScoreType1();
		s.GetLeaderBoardType1AT();
		Assert.Equal("20", s.listRanking1AT.Single().score);
		// After SignOut, a new best of 100 is not reported.
		PlayGamesPlatform.Instance.SignOut();
		MissionManager.instance.preGold = 100;
		s.UpdateMyScoreType1();
		Assert.DoesNotContain(Engine.printed, l => l.Contains("reported 100"));
	}
}
