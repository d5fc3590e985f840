using GameEvent.Contracts;

namespace GameEvent.Events.Creep
{
    public class CheckCreepLevelup : IGameEvent
    {
    }
}
