using GameEvent.Contracts;

namespace GameEvent.Events.Map
{
    public class ChangeMapEvent : IGameEvent
    {
        public int MapId { get; }

        public ChangeMapEvent(int mapId)
        {
            MapId = mapId;
        }
    }
}
