/*
 * Main-menu button that publishes ShowCristmasEventPanelEvent when clicked. Each time it is
 * enabled, it hides itself unless the event button should show.
 */
using Assets.Scripts.DradaNo.Base.GameEvents;
using Common.Utilities;
using DradaNo.Base;
using DradaNo.ColleciIteamEvent;
using DradaNo.IAPEvent.Logics;
using UniRx;
using UnityEngine;

namespace DradaNo.Base.Ui
{
    public class ButtonOpenEventPanel : MonoBehaviour
    {
        [SerializeField] GameObject iconNotification;
        private void OnEnable()
        {
            var isActive = BRITERENEventManager.Instance.IsShowEventButton();
            gameObject.SetActive(isActive);
            // The notification dot lights when either the IAP event or the exchange event has a
            // claimable reward.
            if (isActive)
            {
                iconNotification.SetActive(IAPEventManager.Instance.RewardAvailable() ||
                                           CollectItemEventManager.Instance.RewardAvailable());
            }
        }

        public void ButtonClicked()
        {
            MessageBroker.Default.Publish(new ShowCristmasEventPanelEvent());
        }
    }
}
