using GameEvent.Contracts;

namespace GameEvent.Events.Boss
{
    public class RefreshDailyBossDataEvent : IGameEvent
    {
    }
}
