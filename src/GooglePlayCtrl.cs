/*
 * Wraps Google Play Games sign-in and leaderboards behind static helpers indexed by game level.
 * active must run first, because it makes PlayGamesPlatform the active Social platform and
 * SpecialShowLeaderBoard and SignOut cast Social.Active to that type. The other methods sign the
 * user in first when needed, and every result is only written to the log.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;

public class GooglePlayCtrl : MonoBehaviour
{
    /// <summary>
    /// Indexed by level 1 to 9; entry 0 is empty because levels start at 1.
    /// </summary>
    public static string[] BOARD_ID = new string[]
    {"", "YOUR_LEADERBOARD_ID_1", "YOUR_LEADERBOARD_ID_2", "YOUR_LEADERBOARD_ID_3", "YOUR_LEADERBOARD_ID_4", "YOUR_LEADERBOARD_ID_5", "YOUR_LEADERBOARD_ID_6", "YOUR_LEADERBOARD_ID_7", "YOUR_LEADERBOARD_ID_8", "YOUR_LEADERBOARD_ID_9"};

    public static void active()
    {
        // Uses a default client configuration with no extra options.
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    public static void loginGoogle()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(delegate (bool success) {
                if (success)
                {
                    Debug.Log("login success");
                }
                else
                {
                    Debug.Log("login fail");
                }
            });
        }
    }

    /// <summary>
    /// time is sent as the score value. When the user is not signed in, the score is reported
    /// inside the login callback on success; the report after the if block runs in either case.
    /// </summary>
    public static void SendBoardScore(int time, int level)
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(delegate (bool success) {
                if (success)
                {
                    Social.ReportScore(time, BOARD_ID[level], delegate (bool su) {
                        if (su)
                        {
                            Debug.Log("write score success !");
                        }
                        else
                        {
                            Debug.Log("write score fail !");
                        }
                    });
                }
                else
                {
                    Debug.Log("login fail !");
                }
            });
        }
        Social.ReportScore(time, BOARD_ID[level], delegate (bool su) {
            if (su)
            {
                Debug.Log("write score success !");
            }
            else
            {
                Debug.Log("write score fail !");
            }
        });
    }

    /// <summary>
    /// Opens the list of all leaderboards; as in SendBoardScore, the call after the if block runs
    /// whether or not a login was started.
    /// </summary>
    public void ShowLeaderBoard()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(delegate (bool success) {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    Debug.Log("login fail !");
                }
            });
        }
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Opens only the leaderboard for the given level; level must be 1 to 9 to hit a non-empty id.
    /// </summary>
    public static void SpecialShowLeaderBoard(int level)
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(BOARD_ID[level]);
    }

    public static void SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
}
