/*
 * Game event carrying a finished game's map ID and auto-loop flag, which RateManager checks before
 * prompting.
 */
using GameEvent.Contracts;

namespace Services
{
    public class FinishAGameEvent : IGameEvent
    {
        public FinishAGameEvent(int mapID, bool isAutoLoop)
        {
            MapID = mapID;
            IsAutoLoop = isAutoLoop;
        }

        public int MapID { get; set; }
        public bool IsAutoLoop { get; set; }
    }
}
