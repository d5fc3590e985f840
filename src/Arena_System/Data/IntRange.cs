using System;

namespace Arena_System.Data
{
    [Serializable]
    public class IntRange
    {
        public int Start;
        public int End;

        public bool IsBetween(int value)
        {
            return value >= Start && value <= End;
        }
    }
}
