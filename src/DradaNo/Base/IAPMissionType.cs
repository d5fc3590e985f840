namespace DradaNo.Base
{
    // What an IAP mission counts.
    public enum IAPMissionType
    {
        None,
        PurchaseCombo
    }
}
