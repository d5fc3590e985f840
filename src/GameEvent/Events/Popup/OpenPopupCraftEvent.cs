using GameEvent.Contracts;

namespace GameEvent.Events.Popup
{
    public class OpenPopupCraftEvent : IGameEvent
    {
    }
}
