/// <summary>
/// Positions start at 1, so a default field holds unnamed zero.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}
