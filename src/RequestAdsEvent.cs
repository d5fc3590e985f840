/*
 * Event with no data; AdmobManager subscribes RequestAdsHandler to it through the EventDispatcher.
 */
using GameEvent.Contracts;

public class RequestAdsEvent : IGameEvent
{

    public RequestAdsEvent()
    {
    }

}
