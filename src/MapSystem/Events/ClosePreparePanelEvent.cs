using GameEvent.Contracts;

namespace GameEvent.Events.Map
{
    public class ClosePreparePanelEvent : IGameEvent
    {
    }
}
