namespace DradaNo.Base
{
    public enum SubEventId
    {
        None,
        ExchangeItem,
        IapMisson,
        NoelBoss
    }
}
