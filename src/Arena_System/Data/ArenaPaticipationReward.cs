using System;

namespace Arena_System.Data
{
    // Gold for a count of games played or of wins in a row inside Range.
    [Serializable]
    public class ArenaPaticipationReward
    {
        public IntRange Range = new IntRange();
        public int GoldValue;
    }
}
