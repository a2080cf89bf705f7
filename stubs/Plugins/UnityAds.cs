// Stand-in for the Unity Ads plug-in: an ad stand-in. It is ready once initialised, and a shown ad
// ends as watched (ShowResult.Finished) through resultCallback on a later frame, delivered by a
// hidden runner object.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;
        static AdRunner runner;

        public static void Initialize(string gameId) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[Ads] showing " + placementId);
            if (runner == null)
            {
                GameObject go = new GameObject("UnityAdsRunner");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<AdRunner>();
            }
            runner.Queue(Time.frameCount, initialized ? ShowResult.Finished : ShowResult.Failed,
                showOptions == null ? null : showOptions.resultCallback);
        }
    }

    // Hidden runner: ends each shown ad in an Update after the frame it was shown in.
    public class AdRunner : MonoBehaviour
    {
        readonly Queue<(int frame, ShowResult result, Action<ShowResult> callback)> pending =
            new Queue<(int frame, ShowResult result, Action<ShowResult> callback)>();

        internal void Queue(int frame, ShowResult result, Action<ShowResult> callback)
        {
            pending.Enqueue((frame, result, callback));
        }

        void Update()
        {
            while (pending.Count > 0 && pending.Peek().frame < Time.frameCount)
            {
                var ad = pending.Dequeue();
                if (ad.callback != null) ad.callback(ad.result);
            }
        }
    }
}
