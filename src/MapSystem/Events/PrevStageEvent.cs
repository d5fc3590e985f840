using GameEvent.Contracts;

namespace GameEvent.Events.Map
{
    public class PrevStageEvent : IGameEvent
    {
    }
}
