using GameEvent.Contracts;

namespace Gameplay
{
    public class WinAStageEvent : IGameEvent
    {
        public int MapId { get; }
        public int Star { get; }

        public WinAStageEvent(int mapId, int star)
        {
            MapId = mapId;
            Star = star;
        }
    }
}
