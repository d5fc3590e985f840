/*
 * The running arena season as the server tells it, in server seconds: the clock, the next daily
 * reset of the fights and the next season's start.
 */
using System;

namespace Services
{
    [Serializable]
    public class SeasonInfo
    {
        public string season_id;
        public long current_time;
        public long next_reset;
        public long next_season;
    }
}
