namespace Scene_Main_Menu.Special_Shop.Data
{
    // A span of time given in DateTime ticks, ends included.
    [System.Serializable]
    public class TimeRange
    {
        public long StarTime;
        public long EndTime;

        public bool IsBetweenRange(long ticks)
        {
            return ticks >= StarTime && ticks <= EndTime;
        }
    }
}
