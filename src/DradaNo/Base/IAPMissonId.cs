namespace DradaNo.Base
{
    public enum IAPMissonId
    {
        Mission1,
        Mission2
    }
}
