// Stand-in for Unity Ads (UnityEngine.Advertisements): every placement is ready and an ad shown answers Finished at the next frame.
using System;
using ServiceStandIns;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool isInitialized, isShowing;

        public static void Initialize(string gameId, bool testMode = false) => isInitialized = true;

        public static bool IsReady(string placementId = null) => isInitialized && !isShowing;

        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            isShowing = true;
            Debug.Log($"[Ads] showing {placementId}");
            NextFrame.Post(() =>
            {
                isShowing = false;
                showOptions?.resultCallback?.Invoke(ShowResult.Finished);
            });
        }
    }
}
