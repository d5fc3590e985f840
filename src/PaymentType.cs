/// <summary>
/// How a purchase is paid: in Gem currency or by IAP.
/// </summary>
public enum PaymentType
{
    Gem,
    IAP
}
