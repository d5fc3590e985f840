/// <summary>
/// Daily reward kinds; an unset field defaults to Gold, value zero.
/// </summary>
public enum DailyRewardID
{
    Gold,
    Stamina,
    Gem,
    Power
}
