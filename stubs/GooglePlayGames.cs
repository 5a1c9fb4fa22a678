// Stand-in for Google Play Games (a sign-in and leaderboard service; not rebuilt): one local player, boards kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart { TopScores, PlayerCentered }
	public enum LeaderboardCollection { Public, Social }
	public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

	public class LeaderboardScoreData
	{
		public IScore[] Scores = new IScore[0];
	}

	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;
		public static bool refuseSignIn;
		public static Func<DateTime> clock = () => DateTime.Now;

		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { if (instance == null) instance = new PlayGamesPlatform(); return instance; } }

		readonly List<Score> reports = new List<Score>();
		readonly Dictionary<string, string> names = new Dictionary<string, string>();
		readonly LocalUser user;

		PlayGamesPlatform() { user = new LocalUser(this); }

		/// <summary>
		/// The configuration is ignored in this stub, unlike Play Games, which uses it to set up
		/// its client.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration config) { if (instance == null) instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		// A fresh phone: no scores, nobody signed in.
		public static void Reset()
		{
			if (instance == null) return;
			instance.reports.Clear();
			instance.names.Clear();
			instance.SignOut();
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut()
		{
			if (user.authenticated) Log("signed out");
			user.authenticated = false;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok) reports.Add(new Score { leaderboardID = board, userID = user.id, value = score, date = clock() });
			Log(ok ? "reported " + score + " to " + board : "report to " + board + " refused: not signed in");
			if (callback != null) callback(ok);
		}

		public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			DateTime now = clock();
			List<Score> rows = reports
				.Where(r => r.leaderboardID == board && InSpan(r.date, now, timeSpan))
				.Where(r => collection == LeaderboardCollection.Public || r.userID == user.id)
				.GroupBy(r => r.userID)
				.Select(g => g.OrderByDescending(r => r.value).ThenBy(r => r.date).First())
				.OrderByDescending(r => r.value).ThenBy(r => r.date)
				.Select((r, i) => new Score { leaderboardID = r.leaderboardID, userID = r.userID, value = r.value, date = r.date, rank = i + 1 })
				.ToList();
			int first = 0;
			int mine = rows.FindIndex(r => r.userID == user.id);
			if (start == LeaderboardStart.PlayerCentered && mine >= 0)
				first = Math.Max(0, Math.Min(mine - rowCount / 2, rows.Count - rowCount));
			if (callback != null) callback(new LeaderboardScoreData { Scores = rows.Skip(first).Take(Math.Max(0, rowCount)).ToArray() });
		}

		static bool InSpan(DateTime date, DateTime now, LeaderboardTimeSpan span)
		{
			if (span == LeaderboardTimeSpan.Daily) return date.Date == now.Date;
			if (span == LeaderboardTimeSpan.Weekly) return date > now.AddDays(-7);
			return true;
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			IUserProfile[] users = userIDs.Select(i => (IUserProfile)new Profile { id = i, userName = names.TryGetValue(i, out string n) ? n : "" }).ToArray();
			if (callback != null) callback(users);
		}

		/// <summary>
		/// Both screens only write a log line in this stub, unlike Play Games, which opens its own
		/// achievements and leaderboard views.
		/// </summary>
		public void ShowAchievementsUI() { Debug.Log("[Play Games] achievements UI shown"); }
		public void ShowLeaderboardUI() { Debug.Log("[Play Games] leaderboard UI shown"); }

		static void Log(string line) { if (DebugLogEnabled) Debug.Log("[Play Games] " + line); }

		class Profile : IUserProfile
		{
			public string id { get; set; }
			public string userName { get; set; }
		}

		class Score : IScore
		{
			public string leaderboardID { get; set; }
			public string userID { get; set; }
			public long value { get; set; }
			public int rank { get; set; }
			public DateTime date { get; set; }
		}

		class LocalUser : ILocalUser
		{
			readonly PlayGamesPlatform platform;
			public LocalUser(PlayGamesPlatform platform) { this.platform = platform; }

			public bool authenticated { get; set; }
			/// <summary>
			/// In this stub the signed-in id is always the fixed "local", unlike Play Games, which
			/// gives the player's own account id.
			/// </summary>
			public string id { get { return authenticated ? "local" : ""; } }
			public string userName { get { return authenticated ? "Player" : ""; } }

			/// <summary>
			/// Sign-in succeeds at once without any account screen unless refuseSignIn is set,
			/// unlike Play Games, which runs its own sign-in flow.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				if (!authenticated && !refuseSignIn)
				{
					authenticated = true;
					platform.names[id] = userName;
					Log("signed in as " + userName);
				}
				else if (!authenticated) Log("sign-in refused");
				if (callback != null) callback(authenticated);
			}
		}
	}
}
