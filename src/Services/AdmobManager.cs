/*
 * Subscribes to RequestAdsEvent and ShowInterAdsEvent through the shared EventDispatcher in Start,
 * so events dispatched before Start are not received; the handlers and helpers have empty bodies,
 * so those events cause no action here.
 */
using Common.Utilities;
using GameEvent;
using UnityEngine;

namespace Services
{
	public class AdmobManager : MonoBehaviour {

        private string interstitialAdsID = "ADMOB_INTERSTITIAL_AD_UNIT_ID";

        private void Start()
        {
            Singleton<EventDispatcher>.Instance.AddListener<ShowInterAdsEvent>(ShowInterAdsHandler);
            Singleton<EventDispatcher>.Instance.AddListener<RequestAdsEvent>(RequestAdsHandler);
        }

        private void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener<ShowInterAdsEvent>(ShowInterAdsHandler);
            Singleton<EventDispatcher>.Instance.RemoveListener<RequestAdsEvent>(RequestAdsHandler);
        }

        void RequestInterstial()
        {
        }

        private void RequestAdsHandler(RequestAdsEvent @event)
        {
        }

        private void ShowInterAdsHandler(ShowInterAdsEvent @event)
        {
        }

        void ShowAds()
        {
        }


    }
}
