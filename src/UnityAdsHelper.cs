/*
 * Singleton wrapper over Unity Ads that shows a rewarded or plain video behind a fade-out and
 * reports the outcome through callbacks. Each show request clears earlier callbacks, locks rays
 * and UI, fades to black, and shows the ad once the fade ends. HandleRewardVideo then unlocks
 * input, fades back in, reports the result and saves.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Quadavik.SaveSystem;

public class UnityAdsHelper : MonoBehaviour
{
    const string android_game_id = "YOUR_ANDROID_GAME_ID";
    const string ios_game_id = "YOUR_IOS_GAME_ID";
    const string rewarded_video_id = "rewardedVideo";
    const string skip_video_id = "video";

    static UnityAdsHelper instance;
    public static UnityAdsHelper Getinstance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        Advertisement.Initialize(android_game_id);
    }


    DlCallbackBool CallWatchedADS;
    System.Action CallWatchedSkip;


    void Clear()
    {
        // Empty delegates let the += in the show methods and the later Invoke calls run without
        // null checks.
        CallWatchedADS = (bool isBool) => { };
        CallWatchedSkip = () => { };
    }

    bool ShowADS(string id)
    {
        bool isReady = Advertisement.IsReady(id) ;
        if (isReady)
        {
            // Locks input while the ad runs; HandleRewardVideo releases both flags.
            GameData.GetInstance.isRayLocked = true;
            GameData.GetInstance.isUILocked = true;
            SceneMover.GetInstance.SwitchFade(false, ()=>{
                var options = new ShowOptions {
                    resultCallback = HandleRewardVideo
                };
                Advertisement.Show(id, options);
            });
        }
        else
        {
            // Reports failure at once; for a skip-video request this only invokes the empty
            // rewarded callback left by Clear.
            CallWatchedADS.Invoke(false);
            Debug.Log(string.Format("Can't show ADS : " + id));
        }
        return isReady;
    }

    public bool ShowRewardedAd(DlCallbackBool Callback)
    {
        Clear();
        CallWatchedADS += Callback;
        return ShowADS(rewarded_video_id);
    }

    public bool ShowSkipedAd(System.Action Callback)
    {
        Clear();
        CallWatchedSkip += Callback;
        return ShowADS(skip_video_id);
    }

    void HandleRewardVideo(ShowResult result)
    {
        GameData.GetInstance.isRayLocked = false;
        GameData.GetInstance.isUILocked = false;
        SceneMover.GetInstance.SwitchFade(true, null);

        // Only Finished counts as watched; skips and failures both report false.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log ("The ad was successfully shown.");
                CallWatchedADS.Invoke(true);
                break;
            case ShowResult.Skipped:
                Debug.Log ("The ad was skipped before reaching the end.");
                CallWatchedADS.Invoke(false);
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                CallWatchedADS.Invoke(false);
                break;
        }

        // The skip callback runs whatever the result, after the rewarded callback.
        CallWatchedSkip.Invoke();


        SaveDataManager.GetInstance.Save();
    }
}
