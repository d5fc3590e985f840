using GameEvent.Contracts;

namespace GameEvent.Events.LuckySummonBox
{
    public class ClosePopupShowRewardEvent : IGameEvent
    {
    }
}
