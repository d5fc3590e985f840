using GameEvent.Contracts;

namespace GameEvent.Events.Popup
{
    public class OpenPopupFullInventoryEvent : IGameEvent
    {
    }
}
