using GameEvent.Contracts;

namespace Gameplay
{
    public class FinishVideoRewardEvent : IGameEvent
    {
    }
}
