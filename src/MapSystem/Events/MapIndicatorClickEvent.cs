using GameEvent.Contracts;

namespace GameEvent.Events.Map
{
    public class MapIndicatorClickEvent : IGameEvent
    {
        public int StageId { get; }

        public MapIndicatorClickEvent(int stageId)
        {
            StageId = stageId;
        }
    }
}
