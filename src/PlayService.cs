/*
 * Keeps one long-lived link to Google Play Games leaderboards for gold, score and time. FirstSetup
 * or SecondSetup activate the platform, store the GoogleService flag, renew missions and report
 * the stored scores. UpdateMyScoreType methods report current values through Social.ReportScore
 * and clear that board's load flags. Each GetLeaderBoard method fills one of nine row lists (three
 * boards by all-time, weekly and daily spans) in two async steps, scores and then user profiles.
 * It raises its load flag only at the end, which both caches the list and tells readers it is
 * ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

/// <summary>
/// One leaderboard row for display; score carries the raw score value as text, not a number.
/// </summary>
public class LeaderBoard
{
    public int ranking;
    public string name;
    public string score;

 
}

public class PlayService : MonoBehaviour
{

    /// <summary>
    /// Set by the first PlayService to start; any later copy resets this instance's load flags and
    /// destroys its own GameObject.
    /// </summary>
    public static PlayService instance = null;


    /// <summary>
    /// Rows per board and span. The digit names the board queried by its loader (1 gold, 2 score, 3
    /// time), and the suffix names the span: AT all-time, W weekly, D daily. Each list is emptied
    /// when its reload begins.
    /// </summary>
    public List<LeaderBoard> listRanking1AT = new List<LeaderBoard>();
    public List<LeaderBoard> listRanking2AT = new List<LeaderBoard>();
    public List<LeaderBoard> listRanking3AT = new List<LeaderBoard>();
    public List<LeaderBoard> listRanking1W = new List<LeaderBoard>();
    public List<LeaderBoard> listRanking2W = new List<LeaderBoard>();
    public List<LeaderBoard> listRanking3W = new List<LeaderBoard>();
    public List<LeaderBoard> listRanking1D = new List<LeaderBoard>();
    public List<LeaderBoard> listRanking2D = new List<LeaderBoard>();
    public List<LeaderBoard> listRanking3D = new List<LeaderBoard>();



    /// <summary>
    /// Filled by GetMyScore with the score value of the single weekly entry centred on the player;
    /// each one keeps its previous value if no entry comes back.
    /// </summary>
    public int GoldRank;
    public int ScoreRank;
    public int TimeRank;


    public bool Login = false;
    public string mStatus;


    /// <summary>
    /// True once the matching list holds a complete result. While a flag is set, its GetLeaderBoard
    /// method returns at once. Start on a duplicate and the UpdateMyScoreType methods clear these
    /// flags to force a new fetch.
    /// </summary>
    public bool rank1ATLoad = false;
    public bool rank2ATLoad = false;
    public bool rank3ATLoad = false;
    public bool rank1WLoad = false;
    public bool rank2WLoad = false;
    public bool rank3WLoad = false;
    public bool rank1DLoad = false;
    public bool rank2DLoad = false;
    public bool rank3DLoad = false;
    // Use this for initialization
    void Start()
    {
        // The first instance survives scene loads via DontDestroyOnLoad.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // Before going away, a duplicate clears all nine flags on the kept instance so every
            // list is fetched again on its next request.
            instance.rank1ATLoad = false;
            instance.rank2ATLoad = false;
            instance.rank3ATLoad = false;
            instance.rank1WLoad = false;
            instance.rank2WLoad = false;
            instance.rank3WLoad = false;
            instance.rank1DLoad = false;
            instance.rank2DLoad = false;
            instance.rank3DLoad = false;
            Destroy(this.gameObject);
        }
           


    }

    public void SecondSetup()
    {
        // Configures and activates the platform but doesn't call Authenticate; everything after it
        // runs whether or not the user is signed in, while the reports in UpdateTodayScores still
        // check authentication.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
    .Build();

        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // Storing 1 under GoogleService means a later failed sign-in in FirstSetup starts ReInit
        // instead of showing the popup.
        PlayerPrefs.SetInt("GoogleService", 1);
        MissionManager.instance.RenewMission();
        Login = true;
        
        UpdateTodayScores();

    }


    public void FirstSetup()
    {
        // Same platform setup as SecondSetup, followed by an actual sign-in attempt.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
   .Build();

        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // Authentication is asynchronous: the callback runs later, so Login, mission renewal and
        // the score reports happen after FirstSetup has returned.
        if (!Social.localUser.authenticated)
        {


            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("GoogleService", 1);
                    MissionManager.instance.RenewMission();
                    Login = true;

                    UpdateTodayScores();
                }
                else
                {
                    // A value of 0 means no sign-in has been recorded in PlayerPrefs, so a
                    // one-button popup built from TextContainer strings is shown; any other value
                    // starts ReInit.
                    int bConnection = PlayerPrefs.GetInt("GoogleService", 0);

                    if (bConnection == 0)
                    {
                        PopupManager.instance.Open1Button(TextContainer.instance.GetString(54), TextContainer.instance.GetString(80), TextContainer.instance.GetString(21));


                    }
                    else
                    {
                        StartCoroutine(ReInit());
                    }
                }
            });

        }

    }
    IEnumerator ReInit()
    {
  

        while (true)
        {
 
     
            yield return null;
        }
    }

    public bool CheckLogin()
    {
        //도우미 함수, 구글 SDK쓸때 로그인 여부를 체크할때 씁니다.
        //PlayService.instance.Login는 접속 안했더라도 true오류가 생길 수 있습니다.
        return Social.localUser.authenticated;
    }



    /// <summary>
    /// Reports the last stored gold, score and time to their boards. Each is saved as a float in
    /// PlayerPrefs and truncated to int, so a stored 12.9 reports 12, and a missing key reports 1.
    /// </summary>
    public void UpdateTodayScores()
    {
        int preTime =(int) PlayerPrefs.GetFloat("preTime",1);
        int preGold = (int)PlayerPrefs.GetFloat("preGold",1);
        int preScore = (int)PlayerPrefs.GetFloat("preScore",1);

     
        // Each report has its own CheckLogin guard and its own callback; a failure opens a popup
        // labelled with the matching UpdateMyScoreType name.
        if (CheckLogin())
        {
            Social.ReportScore(preGold, "YOUR_LEADERBOARD_ID_GOLD", (bool success) =>
            {
                if (success)
                {
                    //성공
                }
                else
                {
                    PopupManager.instance.Open0Button("UpdateMyScoreType1", "Error", 3);
                }
            });
        }
        if (CheckLogin())
        {
            Social.ReportScore((preScore), "YOUR_LEADERBOARD_ID_SCORE", (bool success) =>
            {
                if (success)
                {
                    //성공
                }
                else
                {
                    PopupManager.instance.Open0Button("UpdateMyScoreType2", "Error", 3);
                }
            });
        }
        if (CheckLogin())
        {
            Social.ReportScore(preTime, "YOUR_LEADERBOARD_ID_TIME", (bool success) =>
            {
                if (success)
                {
                    //성공
                }
                else
                {
                    PopupManager.instance.Open0Button("UpdateMyScoreType3", "Error", 3);
                }
            });
        }

    }
    /// <summary>
    /// Reports the gold value held by MissionManager.instance.preGold, cast to long.
    /// </summary>
    public void UpdateMyScoreType1() //골드
    {
      

        // Clears the gold board's three load flags as soon as the report is sent, not when it
        // succeeds, so the next GetLeaderBoardType1 call of any span fetches again.
        if (CheckLogin())
        {
            rank1ATLoad = false;
            rank1WLoad = false;
            rank1DLoad = false;
            Social.ReportScore((long)MissionManager.instance.preGold, "YOUR_LEADERBOARD_ID_GOLD", (bool success) =>
            {
                if (success)
                {
                    //성공
                }
                else
                {
                    PopupManager.instance.Open0Button("UpdateMyScoreType1", "Error", 3);
                }
            });
        }
    }

    /// <summary>
    /// Same steps as UpdateMyScoreType1, applied to the score board and
    /// MissionManager.instance.preScore.
    /// </summary>
    public void UpdateMyScoreType2() //점수
    {

        if (CheckLogin())
        {
            // Clears the score board's three load flags so later fetches include the new value.
            rank2ATLoad = false;
            rank2WLoad = false;
            rank2DLoad = false;
            Social.ReportScore((long)MissionManager.instance.preScore, "YOUR_LEADERBOARD_ID_SCORE", (bool success) =>
            {
                if (success)
                {
                    //성공
                }
                else
                {
                    PopupManager.instance.Open0Button("UpdateMyScoreType2", "Error", 3);
                }
            });
        }
    }



    /// <summary>
    /// Same steps again for the time board, reporting MissionManager.instance.preTime.
    /// </summary>
    public void UpdateMyScoreType3() //시간
    {
   

        if (CheckLogin())
        {
            rank3ATLoad = false;
            rank3WLoad = false;
            rank3DLoad = false;
            Social.ReportScore((long)MissionManager.instance.preTime, "YOUR_LEADERBOARD_ID_TIME", (bool success) =>
            {
                if (success)
                {
                    //성공
                }
                else
                {
                    PopupManager.instance.Open0Button("UpdateMyScoreType3", "Error", 3);
                }
            });
        }
    }
    /// <summary>
    /// Starts three independent weekly queries, each asking for one row centred on the player; the
    /// callbacks can finish in any order and each writes only its own field.
    /// </summary>
    public void GetMyScore()
    {


        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_GOLD",
            LeaderboardStart.PlayerCentered,
            1,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.Weekly,
            (LeaderboardScoreData data) =>
            {
                int iLength = data.Scores.Length;

                // An empty result leaves the field at its earlier value.
                if (iLength > 0)
                {
                    // The long value is cast to int, so a score above int.MaxValue would not
                    // survive intact.
                    GoldRank = (int)data.Scores[0].value;
                }


            }

            );

        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_SCORE",
            LeaderboardStart.PlayerCentered,
            1,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.Weekly,
            (LeaderboardScoreData data) =>
            {

                int iLength = data.Scores.Length;

                if (iLength > 0)
                {
                    ScoreRank = (int)data.Scores[0].value;
                }


            }

            );
        PlayGamesPlatform.Instance.LoadScores(
        "YOUR_LEADERBOARD_ID_TIME",
        LeaderboardStart.PlayerCentered,
        1,
        LeaderboardCollection.Public,
        LeaderboardTimeSpan.Weekly,
        (LeaderboardScoreData data) =>
        {

            int iLength = data.Scores.Length;

            if (iLength > 0)
            {
                TimeRank = (int)data.Scores[0].value;
            }


        }

            );

    }
    /// <summary>
    /// Example flow: with the flag false, the list is cleared, then up to 8 all-time gold entries
    /// around the player are requested. Their user ids go to Social.LoadUsers, one row is built per
    /// returned profile, and the flag is set. The flag stays false while requests are in flight, so
    /// a second call starts another request.
    /// </summary>
    public void GetLeaderBoardType1AT()
    {
        if (rank1ATLoad == true)
            return;

        listRanking1AT.Clear();
        rank1ATLoad = false;

        List<string> usersID = new List<string>();
        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_GOLD",
            LeaderboardStart.PlayerCentered,
            8,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (LeaderboardScoreData data) =>
            {
                int iLength = data.Scores.Length;


                for (int i = 0; i < iLength; i++)
                {

                    // The ids are gathered so every name can be fetched in one LoadUsers call.
                    usersID.Add(data.Scores[i].userID);


                }
                Social.LoadUsers(usersID.ToArray(), (IUserProfile[] users) =>
                {
                    // Cleared again inside the callback so the list holds only the rows from this
                    // response.
                    listRanking1AT.Clear();


                    // Rows follow the order of the returned profiles; the rank and value come from
                    // the score whose userID matches each profile id.
                    for (int i = 0; i < users.Length; i++)
                    {
                        LeaderBoard newRanking = new LeaderBoard();

                        newRanking.name = users[i].userName;
                        IScore score = System.Array.Find(data.Scores, s => s.userID == users[i].id);
                        newRanking.ranking = score.rank;
                        newRanking.score = score.value.ToString();

                        listRanking1AT.Add(newRanking);

                    }
                    // Raised last so anything waiting on this flag sees a complete list.
                    rank1ATLoad = true;
                });

            }

            );
    }
    /// <summary>
    /// Same two-step load as GetLeaderBoardType1AT, but for the all-time score board into
    /// listRanking2AT.
    /// </summary>
    public void GetLeaderBoardType2AT()
    {
        if (rank2ATLoad == true)
            return;

        listRanking2AT.Clear();
        rank2ATLoad = false;

        List<string> usersID = new List<string>();

        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_SCORE",
            LeaderboardStart.PlayerCentered,
            8,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (LeaderboardScoreData data) =>
            {

                int iLength = data.Scores.Length;


                for (int i = 0; i < iLength; i++)
                {

                    usersID.Add(data.Scores[i].userID);


                }
                Social.LoadUsers(usersID.ToArray(), (IUserProfile[] users) =>
                {
                    listRanking2AT.Clear();


                    for (int i = 0; i < users.Length; i++)
                    {
                        LeaderBoard newRanking = new LeaderBoard();

                        newRanking.name = users[i].userName;
                        IScore score = System.Array.Find(data.Scores, s => s.userID == users[i].id);
                        newRanking.ranking = score.rank;
                        newRanking.score = score.value.ToString();
                        listRanking2AT.Add(newRanking);

                    }
                    rank2ATLoad = true;
                });

            }

            );
    }
    /// <summary>
    /// Same two-step load for the all-time time board, filling listRanking3AT.
    /// </summary>
    public void GetLeaderBoardType3AT()
    {
        if (rank3ATLoad == true)
            return;

        listRanking3AT.Clear();
        rank3ATLoad = false;

        List<string> usersID = new List<string>();

        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_TIME",
            LeaderboardStart.PlayerCentered,
            8,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (LeaderboardScoreData data) =>
            {

                int iLength = data.Scores.Length;


                for (int i = 0; i < iLength; i++)
                {

                    usersID.Add(data.Scores[i].userID);


                }
                Social.LoadUsers(usersID.ToArray(), (IUserProfile[] users) =>
                {
                    listRanking3AT.Clear();


                    for (int i = 0; i < users.Length; i++)
                    {
                        LeaderBoard newRanking = new LeaderBoard();

                        newRanking.name = users[i].userName;
                        IScore score = System.Array.Find(data.Scores, s => s.userID == users[i].id);
                        newRanking.ranking = score.rank;
                        newRanking.score = score.value.ToString();
                        listRanking3AT.Add(newRanking);

                    }
                    rank3ATLoad = true;
                });

            }

            );
    }

    /// <summary>
    /// Weekly gold board: the same steps as the all-time loader, with LeaderboardTimeSpan.Weekly,
    /// filling listRanking1W.
    /// </summary>
    public void GetLeaderBoardType1W()
    {
        if (rank1WLoad == true)
            return;

        listRanking1W.Clear();
        rank1WLoad = false;

        List<string> usersID = new List<string>();
        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_GOLD",
            LeaderboardStart.PlayerCentered,
            8,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.Weekly,
            (LeaderboardScoreData data) =>
            {
                int iLength = data.Scores.Length;


                for (int i = 0; i < iLength; i++)
                {

                    usersID.Add(data.Scores[i].userID);


                }
                Social.LoadUsers(usersID.ToArray(), (IUserProfile[] users) =>
                {
                    listRanking1W.Clear();


                    for (int i = 0; i < users.Length; i++)
                    {
                        LeaderBoard newRanking = new LeaderBoard();

                        newRanking.name = users[i].userName;
                        IScore score = System.Array.Find(data.Scores, s => s.userID == users[i].id);
                        newRanking.ranking = score.rank;
                        newRanking.score = score.value.ToString();
                        listRanking1W.Add(newRanking);

                    }
                    rank1WLoad = true;
                });

            }

            );
    }
    /// <summary>
    /// Weekly score board, filling listRanking2W; guarded by rank2WLoad, which UpdateMyScoreType2
    /// clears.
    /// </summary>
    public void GetLeaderBoardType2W()
    {
        if (rank2WLoad == true)
            return;
        listRanking2W.Clear();
        rank2WLoad = false;

        List<string> usersID = new List<string>();

        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_SCORE",
            LeaderboardStart.PlayerCentered,
            8,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.Weekly,
            (LeaderboardScoreData data) =>
            {

                int iLength = data.Scores.Length;


                for (int i = 0; i < iLength; i++)
                {

                    usersID.Add(data.Scores[i].userID);


                }
                Social.LoadUsers(usersID.ToArray(), (IUserProfile[] users) =>
                {
                    listRanking2W.Clear();


                    for (int i = 0; i < users.Length; i++)
                    {
                        LeaderBoard newRanking = new LeaderBoard();

                        newRanking.name = users[i].userName;
                        IScore score = System.Array.Find(data.Scores, s => s.userID == users[i].id);
                        newRanking.ranking = score.rank;
                        newRanking.score = score.value.ToString();
                        listRanking2W.Add(newRanking);

                    }
                    rank2WLoad = true;
                });

            }

            );
    }
    /// <summary>
    /// Weekly time board, filling listRanking3W; guarded by rank3WLoad, which UpdateMyScoreType3
    /// clears.
    /// </summary>
    public void GetLeaderBoardType3W()
    {
        if (rank3WLoad == true)
            return;

        listRanking3W.Clear();
        rank3WLoad = false;
        List<string> usersID = new List<string>();

        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_TIME",
            LeaderboardStart.PlayerCentered,
            8,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.Weekly,
            (LeaderboardScoreData data) =>
            {

                int iLength = data.Scores.Length;


                for (int i = 0; i < iLength; i++)
                {

                    usersID.Add(data.Scores[i].userID);


                }
                Social.LoadUsers(usersID.ToArray(), (IUserProfile[] users) =>
                {
                    listRanking3W.Clear();


                    for (int i = 0; i < users.Length; i++)
                    {
                        LeaderBoard newRanking = new LeaderBoard();

                        newRanking.name = users[i].userName;
                        IScore score = System.Array.Find(data.Scores, s => s.userID == users[i].id);
                        newRanking.ranking = score.rank;
                        newRanking.score = score.value.ToString();
                        listRanking3W.Add(newRanking);

                    }
                    rank3WLoad = true;
                });

            }

            );
    }
    /// <summary>
    /// Daily gold board, filling listRanking1D with up to 8 entries around the player for the
    /// current day span.
    /// </summary>
    public void GetLeaderBoardType1D()
    {
        if (rank1DLoad == true)
            return;

        listRanking1D.Clear();
        rank1DLoad = false;

        List<string> usersID = new List<string>();
        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_GOLD",
            LeaderboardStart.PlayerCentered,
            8,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.Daily,
            (LeaderboardScoreData data) =>
            {
                int iLength = data.Scores.Length;


                for (int i = 0; i < iLength; i++)
                {

                    usersID.Add(data.Scores[i].userID);


                }
                Social.LoadUsers(usersID.ToArray(), (IUserProfile[] users) =>
                {
                    listRanking1D.Clear();


                    for (int i = 0; i < users.Length; i++)
                    {
                        LeaderBoard newRanking = new LeaderBoard();

                        newRanking.name = users[i].userName;
                        IScore score = System.Array.Find(data.Scores, s => s.userID == users[i].id);
                        newRanking.ranking = score.rank;
                        newRanking.score = score.value.ToString();
                        listRanking1D.Add(newRanking);

                    }
                    rank1DLoad = true;
                });

            }

            );
    }
    /// <summary>
    /// Daily score board, filling listRanking2D in the same scores-then-profiles order.
    /// </summary>
    public void GetLeaderBoardType2D()
    {
        if (rank2DLoad == true)
            return;

        listRanking2D.Clear();
        rank2DLoad = false;
        List<string> usersID = new List<string>();

        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_SCORE",
            LeaderboardStart.PlayerCentered,
            8,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.Daily,
            (LeaderboardScoreData data) =>
            {

                int iLength = data.Scores.Length;


                for (int i = 0; i < iLength; i++)
                {

                    usersID.Add(data.Scores[i].userID);


                }
                Social.LoadUsers(usersID.ToArray(), (IUserProfile[] users) =>
                {
                    listRanking2D.Clear();


                    for (int i = 0; i < users.Length; i++)
                    {
                        LeaderBoard newRanking = new LeaderBoard();

                        newRanking.name = users[i].userName;
                        IScore score = System.Array.Find(data.Scores, s => s.userID == users[i].id);
                        newRanking.ranking = score.rank;
                        newRanking.score = score.value.ToString();
                        listRanking2D.Add(newRanking);

                    }
                    rank2DLoad = true;
                });

            }

            );
    }
    /// <summary>
    /// Daily time board, filling listRanking3D; like the other loaders, it sets its flag only after
    /// all profiles are turned into rows.
    /// </summary>
    public void GetLeaderBoardType3D()
    {
        if (rank3DLoad == true)
            return;

        listRanking3D.Clear();
        rank3DLoad = false;
        List<string> usersID = new List<string>();

        PlayGamesPlatform.Instance.LoadScores(
            "YOUR_LEADERBOARD_ID_TIME",
            LeaderboardStart.PlayerCentered,
            8,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.Daily,
            (LeaderboardScoreData data) =>
            {

                int iLength = data.Scores.Length;


                for (int i = 0; i < iLength; i++)
                {

                    usersID.Add(data.Scores[i].userID);


                }
                Social.LoadUsers(usersID.ToArray(), (IUserProfile[] users) =>
                {
                    listRanking3D.Clear();


                    for (int i = 0; i < users.Length; i++)
                    {
                        LeaderBoard newRanking = new LeaderBoard();

                        newRanking.name = users[i].userName;
                        IScore score = System.Array.Find(data.Scores, s => s.userID == users[i].id);
                        newRanking.ranking = score.rank;
                        newRanking.score = score.value.ToString();
                        listRanking3D.Add(newRanking);

                    }
                    rank3DLoad = true;
                });

            }

            );
    }
    public void OnDestroy()
    {
    }


    // Update is called once per frame
    void Update()
    {

    }
}
