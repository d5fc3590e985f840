/*
 * The player's standing when the last arena season ended; status 1 while its reward is unclaimed,
 * seasonResult 1 up a tier, 0 kept, -1 down.
 */
using System;

namespace Services
{
    [Serializable]
    public class LastSeasonInfo
    {
        public string season;
        public string tier;
        public int rank;
        public int point;
        public int status;
        public int seasonResult;
    }
}
