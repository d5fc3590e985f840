using GameEvent.Contracts;

namespace GameEvent.Events.Map
{
    public class StageLoadedEvent : IGameEvent
    {
        public int StageId { get; }

        public StageLoadedEvent(int stageId)
        {
            StageId = stageId;
        }
    }
}
