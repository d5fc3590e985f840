using System;

namespace BossSystem
{
    // The game server's world-boss answer (getBossInfo): turns left and its clock, in seconds.
    [Serializable]
    public class BossFightStatus
    {
        public int fight_remain;
        public long current_time;
        public long next_reset_day;
        public long next_reset_week;
    }
}
