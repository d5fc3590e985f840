/*
 * Event AdmobManager listens for, carrying the delay given at construction in delayToShowAds.
 */
using GameEvent.Contracts;

public class ShowInterAdsEvent : IGameEvent
{
    public float delayToShowAds;

    public ShowInterAdsEvent(float delayShow = 0f)
    {
        this.delayToShowAds = delayShow;
    }

}
