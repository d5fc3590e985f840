using GameEvent.Contracts;

namespace GameEvent.LuckySummonBox
{
    // Sent when the lucky boxes' free-open times have been read.
    public class FreeOpenDataLoadedEvent : IGameEvent
    {
    }
}
