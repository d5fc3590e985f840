using System;

namespace DradaNo.Base
{
    // A seasonal event of the events database; StartTime and EndTime in ticks.
    [Serializable]
    public class BaseEvent
    {
        public GameEventId EventId;
        public long StartTime;
        public long EndTime;
        public bool IsActive;
    }
}
