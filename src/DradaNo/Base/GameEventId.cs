namespace DradaNo.Base
{
    public enum GameEventId
    {
        None,
        Cristmas,
        NewYear,
        TimeLimitSale,
        Valentine
    }
}
