using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Services
{
    // Shows rewarded videos through Unity Ads.
    public class UnityAdsManager : MonoBehaviour
    {
        public const int AdsEndGameMapID = 10;
        [SerializeField] private string gameId = "0000000";

        private void Awake()
        {
            Advertisement.Initialize(gameId);
        }

        public static bool IsAvailable(string placementId) => Advertisement.IsReady(placementId);

        public static void ShowUnityAds(string placementId, Action onFinished, Action onFailed)
        {
            Advertisement.Show(placementId, new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished) onFinished?.Invoke();
                    else onFailed?.Invoke();
                }
            });
        }
    }
}
