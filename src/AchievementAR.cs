/*
 * Tracks achievement progress during play, stores it through SaveDataManager and reports it to
 * Google Play Games. Gameplay code feeds counters into recordProgress through RecordProgress, and
 * OnGameStart seeds those counters from saved values. UpdateAchievement then runs a coroutine that
 * writes the counters to the save and recomputes every locked achievement with GetCondition. It
 * reports any rise over the beforeProgress baseline, unlocks achievements that reach their target,
 * and saves. GetCondition is the one table of progress sources, targets and rewards, and the menu
 * and the server sync read it too.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;
using Quadavik.SaveSystem;

public class AchievementAR : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one kept, and GetInstance returns null
    /// before any Awake has run.
    /// </summary>
    private static AchievementAR instnace;
    public static AchievementAR GetInstance { get { return instnace; } }

    /// <summary>
    /// Number of achievements that have icons; InitIcons reads 2 * 28 = 56 sprites, one unlocked
    /// and one locked per achievement.
    /// </summary>
    private const int ICON_COUNT = 28;

    protected GameData GD;
    protected SaveDataManager save;
    /// <summary>
    /// Per-session counters keyed by progress type. They are seeded from the save in OnGameStart,
    /// changed by RecordProgress, and written out then emptied by _UpdateAchievement.
    /// </summary>
    private Dictionary<UserData.PROGRESS, int> recordProgress = new Dictionary<UserData.PROGRESS, int>();
    /// <summary>
    /// Row 0 holds unlocked icons and row 1 locked icons; the column is the achievement value.
    /// </summary>
    private Sprite[,] icons;
    /// <summary>
    /// Achievements unlocked during the current update pass, drained at the end of
    /// _UpdateAchievement.
    /// </summary>
    private Queue<ACHIEVEMENT> newUnlocked = new Queue<ACHIEVEMENT>();
    /// <summary>
    /// Last progress value seen per achievement; an achievement is only re-reported when its
    /// progress rises above this.
    /// </summary>
    private int[] beforeProgress;

    private void Awake()
    {
        instnace = this;
        GD = GameData.GetInstance;
        save = SaveDataManager.GetInstance;
        MessageManager.GetInstance.RegisterListener(new Listener("OnGameStart", gameObject, "OnGameStart"));
    }

    private void Start()
    {
        InitIcons();
        // The baseline takes the progress saved at startup, so _UpdateAchievement reports only
        // gains made after that.
        beforeProgress = new int[(int)ACHIEVEMENT.Count];
        for (ACHIEVEMENT key = ACHIEVEMENT.CargoOperator; key < ACHIEVEMENT.Count; key++)
        {
            int progress, value, reward;
            GetCondition(key, out progress, out value, out reward);
            beforeProgress[(int)key] = progress;
        }
    }

    private void OnGameStart()
    {
        // Copies every saved progress counter into recordProgress, so later RecordProgress calls
        // add onto the saved totals. For example, a saved Lucky of 4 plus two default calls gives
        // 6 to write back.
        for (UserData.PROGRESS key = UserData.PROGRESS.NoItem; key < UserData.PROGRESS.Count; key++)
        {
            if (!recordProgress.ContainsKey(key))
                recordProgress.Add(key, 0);

            recordProgress[key] = save.GetDataToValue<int>(key);
        }

    }

    private void InitIcons()
    {
        icons = new Sprite[2, ICON_COUNT];

        // Sprites are taken in pairs: for achievement k, loads[2k] goes to row 0 and loads[2k+1]
        // to row 1, e.g. achievement 3 uses loads[6] and loads[7]. Fewer than 56 loaded sprites
        // throws an index error.
        Sprite[] loads = Resources.LoadAll<Sprite>("Achievement/");
        int loadIndex = 0;
        for (ACHIEVEMENT key = ACHIEVEMENT.CargoOperator; (int)key < ICON_COUNT; key++)
        {
            for (int j = 0; j < 2; j++)
            {
                icons[j, (int)key] = loads[loadIndex];
                loadIndex++;
            }
        }
    }

    public void SyncToServer()
    {
        // Reports each unlocked achievement as 100 percent complete and is skipped when not signed
        // in. LeaderboardAR calls this after a successful login, and the cast relies on Play Games
        // having been activated there.
        if (!LeaderboardAR.isLogin)
            return;

        for (int i = 0; i < ACHIEVEMENT_KEY.API_KEY.Length; i++)
        {
            if (IsUnlocked((ACHIEVEMENT)i))
            {
                if (ACHIEVEMENT_KEY.API_KEY.Length > i)
                {
                    ((GooglePlayGames.PlayGamesPlatform)Social.Active).ReportProgress(ACHIEVEMENT_KEY.API_KEY[i], 100d, (bool isSuccess) =>
                    {
                    });
                }
            }
        }

    }

    private void Unlock(ACHIEVEMENT key)
    {
        // The unlock is saved first, then queued so the current _UpdateAchievement pass counts it
        // as new.
        save.SetUnlockData(key);
        newUnlocked.Enqueue(key);
    }

    public bool IsUnlocked(ACHIEVEMENT key)
    {
        return save.GetUnlockAchieve(key);
    }

    public bool IsUnlockToClear()
    {
        ACHIEVEMENT[] clears = { ACHIEVEMENT.CargoOperator, ACHIEVEMENT.CargoExpert, ACHIEVEMENT.CargoMaster,
            ACHIEVEMENT.TankOperator, ACHIEVEMENT.TankExpert, ACHIEVEMENT.TankMaster,
            ACHIEVEMENT.RubberOperator, ACHIEVEMENT.RubberExpert, ACHIEVEMENT.RubberMaster
            };

        int index = 0;
        for (DIFFICULT diff = DIFFICULT.EASY; diff < DIFFICULT.Count; diff++)
        {
            for (CONTAINERMODE cmod = CONTAINERMODE.BASIC; cmod < CONTAINERMODE.Count; cmod++)
            {
                // Maps each difficulty and mode pair to a slot in clears as difficulty * mode
                // count + mode. It returns false on the first slot not unlocked, and true only
                // when every visited slot is unlocked.
                index = (int)diff * (int)CONTAINERMODE.Count + (int)cmod;
                if (!IsUnlocked(clears[index])) return false;
            }
        }

        return true;
    }

    public void GetCondition(ACHIEVEMENT key, out int progress, out int condition, out int reward)
    {
        // Each case reads the achievement's current progress from the save and gives the value it
        // must reach and its reward.
        switch (key)
        {
            case ACHIEVEMENT.CargoOperator:
                progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, DIFFICULT.EASY, CONTAINERMODE.BASIC);
                // The nine drop-count achievements take progress from DropCount for one difficulty
                // and mode. Their target is that difficulty's floor count times the line count.
                condition = SystemValues.MAX_CONTAINER_FLOOR[(int)DIFFICULT.EASY] * SystemValues.MAX_CONTAINER_LINE;
                reward = 5000;
                break;
            case ACHIEVEMENT.CargoExpert:
                progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, DIFFICULT.NORMAL, CONTAINERMODE.BASIC);
                condition = SystemValues.MAX_CONTAINER_FLOOR[(int)DIFFICULT.NORMAL] * SystemValues.MAX_CONTAINER_LINE;
                reward = 5000;
                break;
            case ACHIEVEMENT.CargoMaster:
                progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, DIFFICULT.HARD, CONTAINERMODE.BASIC);
                condition = SystemValues.MAX_CONTAINER_FLOOR[(int)DIFFICULT.HARD] * SystemValues.MAX_CONTAINER_LINE;
                reward = 5000;
                break;
            case ACHIEVEMENT.TankOperator:
                progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, DIFFICULT.EASY, CONTAINERMODE.EXPLOSIVE);
                condition = SystemValues.MAX_CONTAINER_FLOOR[(int)DIFFICULT.EASY] * SystemValues.MAX_CONTAINER_LINE;
                reward = 5000;
                break;
            case ACHIEVEMENT.TankExpert:
                progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, DIFFICULT.NORMAL, CONTAINERMODE.EXPLOSIVE);
                condition = SystemValues.MAX_CONTAINER_FLOOR[(int)DIFFICULT.NORMAL] * SystemValues.MAX_CONTAINER_LINE;
                reward = 5000;
                break;
            case ACHIEVEMENT.TankMaster:
                progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, DIFFICULT.HARD, CONTAINERMODE.EXPLOSIVE);
                condition = SystemValues.MAX_CONTAINER_FLOOR[(int)DIFFICULT.HARD] * SystemValues.MAX_CONTAINER_LINE;
                reward = 5000;
                break;
            case ACHIEVEMENT.RubberOperator:
                progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, DIFFICULT.EASY, CONTAINERMODE.MIXED);
                condition = SystemValues.MAX_CONTAINER_FLOOR[(int)DIFFICULT.EASY] * SystemValues.MAX_CONTAINER_LINE;
                reward = 5000;
                break;
            case ACHIEVEMENT.RubberExpert:
                progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, DIFFICULT.NORMAL, CONTAINERMODE.MIXED);
                condition = SystemValues.MAX_CONTAINER_FLOOR[(int)DIFFICULT.NORMAL] * SystemValues.MAX_CONTAINER_LINE;
                reward = 5000;
                break;
            case ACHIEVEMENT.RubberMaster:
                progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, DIFFICULT.HARD, CONTAINERMODE.MIXED);
                condition = SystemValues.MAX_CONTAINER_FLOOR[(int)DIFFICULT.HARD] * SystemValues.MAX_CONTAINER_LINE;
                reward = 5000;
                break;
            case ACHIEVEMENT.CRANGOD:
                // Sums BestScore over every difficulty and mode pair; the achievement needs that
                // total to reach 200000.
                int result = 0;
                for (DIFFICULT diff = DIFFICULT.EASY; diff < DIFFICULT.Count; diff++)
                {
                    for (CONTAINERMODE cmod = CONTAINERMODE.BASIC; cmod < CONTAINERMODE.Count; cmod++)
                    {
                        result += save.GetDataToValue<int>(UserData.DATATYPE.BestScore, diff, cmod);
                    }
                }
                progress = result;
                condition = 200000;
                reward = 10000;
                break;
            case ACHIEVEMENT.Purist:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.NoItem);
                condition = 1;
                reward = 10000;
                break;
            case ACHIEVEMENT.LuckyDraw:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.Lucky);
                condition = 20;
                reward = 5000;
                break;
            case ACHIEVEMENT.Mediator:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.Mediator);
                condition = 20;
                reward = 5000;
                break;
            case ACHIEVEMENT.Poker:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.CountNor);
                condition = 200;
                reward = 5000;
                break;
            case ACHIEVEMENT.Demolition:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.CountExp);
                condition = 50;
                reward = 5000;
                break;
            case ACHIEVEMENT.Extractor:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.CountRub);
                condition = 50;
                reward = 5000;
                break;
            case ACHIEVEMENT.DoItAgain:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.GameOver);
                condition = 30;
                reward = 5000;
                break;
            case ACHIEVEMENT.Lifeguard:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.LifeSave);
                condition = 30;
                reward = 5000;
                break;
            case ACHIEVEMENT.ToTheMoon:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.MaxHeight);
                condition = 2000;
                reward = 5000;
                break;
            case ACHIEVEMENT.HonkHonk:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.CountTruck);
                condition = 20;
                reward = 5000;
                break;
            case ACHIEVEMENT.HarborFrenzy:
                progress = save.GetDataToValue<int>(UserData.PROGRESS.CountHarbor);
                condition = 1000;
                reward = 10000;
                break;
            default:
                // Unlisted keys get condition 1, so callers that divide by the condition never
                // divide by zero, and progress 0 never meets it.
                progress = 0;
                condition = 1;
                reward = 0;
                break;
        }
    }

    public void UpdateAchievement()
    {
        // The work runs as a coroutine that yields one frame per reported achievement, so the
        // unlocking and saving finish on later frames, not before this returns.
        StartCoroutine(_UpdateAchievement(0f));
    }

    public void OnShowAchievement()
    {
        Debug.Log(">> Try ShowAchievement");
        // Does nothing when the user is not signed in.
        if (Social.localUser.authenticated)
        {
            Debug.Log(">> LocalUser Authenticated!!");
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowAchievementsUI((status)
                =>
            {
                Debug.Log(">>> OnShowAchievement : " + status);
            });
        }
    }

    public Sprite GetIcon(ACHIEVEMENT key)
    {
        // Unlocked achievements use row 0 of the icon table and locked ones row 1.
        int row = IsUnlocked(key) ? 0 : 1;
        return icons[row, (int)key];
    }

    public void RecordProgress(UserData.PROGRESS key, int value = 1, bool isUpdate = false)
    {
        // With isUpdate the counter keeps the larger of the stored and given values: 150 then 120
        // stays 150, and 200 makes it 200. Otherwise the value is added, 1 by default.
        if (!recordProgress.ContainsKey(key))
            recordProgress.Add(key, 0);

        if (isUpdate)
        {
            if (recordProgress[key] < value)
                recordProgress[key] = value;
        }
        else
        {
            recordProgress[key] += value;
        }
    }

    private IEnumerator _UpdateAchievement(float waitTime)
    {
        bool isUnlocked = false;

        // Writes every recorded counter to the save, then empties the dictionary. Counters
        // recorded afterwards start from 0 until OnGameStart seeds them again.
        for (UserData.PROGRESS key = UserData.PROGRESS.NoItem; key < UserData.PROGRESS.Count; key++)
        {
            if (recordProgress.ContainsKey(key))
                save.SetProgressData(key, recordProgress[key]);
        }
        recordProgress.Clear();

        for (ACHIEVEMENT key = ACHIEVEMENT.CargoOperator; key < ACHIEVEMENT.Count; key++)
        {
            int progress = 0, condition = 0, reward = 0;
            // Only locked achievements are checked, each recomputed from the save just written.
            if (IsUnlocked(key))
                continue;

            GetCondition(key, out progress, out condition, out reward);

            // Skips achievements whose progress has not risen since the last report or since
            // Start.
            if (beforeProgress[(int)key] >= progress)
                continue;

            beforeProgress[(int)key] = progress;

            Debug.Log(string.Format("Report Progress : {0} - {1}/{2}", key, progress, condition));
            // Only achievements with an entry in ACHIEVEMENT_KEY are reported, and only while
            // signed in; the unlock check below runs either way.
            if (LeaderboardAR.isLogin && (int)key < ACHIEVEMENT_KEY.API_KEY.Length)
            {
                string apiKey = ACHIEVEMENT_KEY.API_KEY[(int)key];
                // Reported as a percentage clamped at 100 for overshoot; e.g. 15 of 20 gives 75.
                float percent = Mathf.Clamp((float)progress / condition, 0f, 1f) * 100;
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).ReportProgress(apiKey, percent, (bool isSuccess) =>
                {
                });
            }

            if (progress >= condition)
            {
                Unlock(key);
            }
            // Yields one frame per reported achievement, spreading the work over frames.
            yield return null;
        }

        // Drains the achievements unlocked in this pass; if there were any, the rate-us prompt is
        // shown once.
        while (newUnlocked.Count > 0)
        {
            ACHIEVEMENT key = newUnlocked.Dequeue();
            Debug.Log("<color=yellow> UNLOCK KEY </color> : " + key);
            isUnlocked = true;
            yield return null;
        }

        if (isUnlocked)
        {
            RateUs.GetInstance.ShowRateUs();
            newUnlocked.Clear();
        }

        // Saves in every case, including the progress counters written at the start.
        SaveDataManager.GetInstance.Save();
    }
}
