using GameEvent.Contracts;

namespace GameEvent.Events.Hero
{
    public class CloseAllPopupEvent : IGameEvent
    {
    }
}
