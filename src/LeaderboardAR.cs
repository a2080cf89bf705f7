/*
 * Handles Google Play Games sign-in, leaderboards and the startup flow that follows login. Awake
 * configures Play Games and activates it as the social platform, and Start calls LogIn.
 * LoginResult stores the outcome in the static isLogin and pushes unlocked achievements on
 * success. ConnectToColud then merges cloud save data when the local save is new, and
 * StartARProcess begins scanning. Leaderboard ids come from LEADERBOARD_KEY, picked either by the
 * current mode or by a debug index that buttons cycle through.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

/// <summary>
/// Leaderboard ids indexed by GameData.ModeIndex, grouped by difficulty with basic, explosive and
/// mixed in each group, and the order must match that index.
/// </summary>
public class LEADERBOARD_KEY
{
    public static string[] API_KEY =
    {
        "YOUR_LEADERBOARD_ID_BASIC_EASY",//basci_e
        "YOUR_LEADERBOARD_ID_EXP_EASY",//exp_e
        "YOUR_LEADERBOARD_ID_MIX_EASY",//mix_e
        "YOUR_LEADERBOARD_ID_BASIC_NORMAL",//basci_n
        "YOUR_LEADERBOARD_ID_EXP_NORMAL",//exp_n
        "YOUR_LEADERBOARD_ID_MIX_NORMAL",//mix_n
        "YOUR_LEADERBOARD_ID_BASIC_HARD",//basic_h
        "YOUR_LEADERBOARD_ID_EXP_HARD",//exp_h
        "YOUR_LEADERBOARD_ID_MIX_HARD",//mix_h
    };
}

public class LeaderboardAR : MonoBehaviour
{
    private static LeaderboardAR instance;
    public static LeaderboardAR GetInstance { get { return instance; } }

    /// <summary>
    /// Static so AchievementAR can check sign-in before reporting; only LoginResult sets it.
    /// </summary>
    public static bool isLogin = false;
    private bool isEditor = true;
    /// <summary>
    /// Index into LEADERBOARD_KEY.API_KEY used by the debug buttons below.
    /// </summary>
    private int leaderIndex = 0;

    [SerializeField]
    private Text keyText;
    [SerializeField]
    private InputField field;

    private void Awake()
    {
        instance = this;

        // The configuration is set before Activate, which makes Play Games the Social.Active
        // platform that other code casts to PlayGamesPlatform.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().
            EnableSavedGames().
            RequestEmail().
            RequestServerAuthCode(false).
            RequestIdToken().
            Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.Activate();

    }


    private void Start()
    {
        LogIn();
    }

    private void LoginResult(bool success)
    {
        // Also runs on failure, so startup carries on without sign-in.
        isLogin = success;

        if (success)
        {
            Debug.Log("Login Sucess");
            AchievementAR.GetInstance.SyncToServer();
        }
        else
        {
            Debug.Log("Login failed");
        }
        ConnectToColud();
    }

    private void ConnectToColud()
    {
        // Cloud data is fetched only for a new local save. The save is written and startup
        // continues whether or not the download succeeded or held data.
        if (SaveDataManager.GetInstance.isNewData)
        {
            Debug.Log("Conncect to Colud");
            GooglePlayManager.LoadFromCloud((bool success, string data) =>
            {
                if (success && !string.IsNullOrEmpty(data))
                {
                    Debug.Log("> Downloaded data from cloud.");
                    SaveDataManager.GetInstance.Merge(data);
                }
                SaveDataManager.GetInstance.Save();
                StartARProcess();
            });
        }
        else
        {
            StartARProcess();
        }
    }

    private void StartARProcess()
    {
        // Ends the startup path: marks the system initialized, starts scanning and hides the
        // loading overlay shown by LogIn.
        SystemValues.initialized = true;
        ScanUIManager.GetInstance.OnStartScan();
        EtcUIManager.GetInstance.SwitchLoading(false);
    }

    public void LogIn()
    {
        Debug.Log("Google-Play Login");
        // The overlay stays up until StartARProcess, which LoginResult reaches on every path.
        EtcUIManager.GetInstance.SwitchLoading(true);
        try
        {
            Social.localUser.Authenticate((success) =>
            {
                LoginResult(success);
            });
        }
        catch
        {
            // An exception from Authenticate is treated as a failed login, so the startup flow
            // still completes.
            LoginResult(false);
        }
    }

    public void OnShowLeaderBoard(int index = -1)
    {
        if (Social.localUser.authenticated)
        {
            // A negative index, the default, opens the list of all leaderboards; any other index
            // opens that one board.
            if (index < 0)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                PlayGamesPlatform.Instance.ShowLeaderboardUI(LEADERBOARD_KEY.API_KEY[index], (status) =>
                {
                    Debug.Log(">> On Show Leaderboard : " + status);
                });
            }
        }
    }

    public void OnAddScoreToLeaderBorad(int score)
    {
        if (Social.localUser.authenticated)
        {
            GameData GD = GameData.GetInstance;
            // Picks the board for the current difficulty and container mode through
            // GameData.ModeIndex.
            string key = LEADERBOARD_KEY.API_KEY[GameData.ModeIndex(GD.difficult, GD.containerMode)];
            Social.Active.ReportScore(score, key, (success) =>
            {
                if (success)
                {
                    Debug.Log("Update Score Success");
                }
                else
                {
                    Debug.Log("Update Score Fail");
                }
            });
        }
    }

    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public void OnButtonShowLeaderboard()
    {
        OnShowLeaderBoard(leaderIndex);
    }

    public void OnButtonShowAll()
    {
        OnShowLeaderBoard();
    }

    public void OnButtonLeaderKey()
    {
        // Cycles through the ids and wraps; e.g. index 8 becomes 9, which reaches the length 9 and
        // resets to 0.
        if (++leaderIndex >= LEADERBOARD_KEY.API_KEY.Length)
            leaderIndex = 0;

        keyText.text = LEADERBOARD_KEY.API_KEY[leaderIndex];
    }

    public void OnReportScore()
    {
        if (Social.localUser.authenticated)
        {
            // The field must hold an integer, because int.Parse throws otherwise.
            int score = int.Parse(field.text);
            Social.ReportScore(score, LEADERBOARD_KEY.API_KEY[leaderIndex], (success) =>
            {
                if (success)
                {
                    Debug.Log("Update Score Success");
                }
                else
                {
                    Debug.Log("Update Score Fail");
                }
            });
        }
    }

}
