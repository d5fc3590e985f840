/*
 * Drives the menu button for the limited-time hero pack. Refresh shows the button only while the
 * remote config flag is on, and shows the notification icon until the player has pressed the
 * button. Refresh runs on enable and again on each HeroTimeLimitPurchasedEvent.
 */
using UnityEngine;
using Common.Utilities;
using UniRx;
using PlayerData;
using DradaNo.SubEvents.HeroPackWithLimitTime.Ui;

public class ButtonOpenPackTimeLimit : MonoBehaviour
{
    [SerializeField]
    private GameObject notifiIcon;

    private void Start()
    {
        // The subscription is tied to this component, so it ends when the component is destroyed.
        MessageBroker.Default.Receive<HeroTimeLimitPurchasedEvent>().Subscribe(@event =>
        {
            Refresh();
        }).AddTo(this);
    }

    private void OnEnable()
    {
        Refresh();
    }

    private void Refresh()
    {
        var manager = Singleton<HeroPackTimeLimitManager>.Instance;
        this.gameObject.SetActive(manager.GetActiveStatusFromRemoteConfig());
        notifiIcon.SetActive(Singleton<PlayerManager>.Instance.GetDatabase().PlayerResources.isClickHeroPackageIcon == false);
    }

    public void OpenHeroPackTimeLimit()
    {
        var manager = Singleton<HeroPackTimeLimitManager>.Instance;
        if(manager.GetActiveStatusFromRemoteConfig() == false)
        {
            return;
        }

        // The flag is set before Refresh so the notification icon hides at once.
        Singleton<PlayerManager>.Instance.GetDatabase().PlayerResources.isClickHeroPackageIcon = true;
        Refresh();
        UniRx.MessageBroker.Default.Publish(new OpenHeroPackTimeLimitPanelEvent());
    }
}
