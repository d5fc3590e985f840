using GameEvent.Contracts;

namespace Assets.Scripts.GameEvent.Events.Map
{
    public class NextStageEvent : IGameEvent
    {
    }
}
