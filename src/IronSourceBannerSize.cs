/// <summary>
/// Banner sizes numbered from 1; TABLET_BANNER is marked Obsolete.
/// </summary>
public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    [System.Obsolete]
    TABLET_BANNER = 4,
    SMART_BANNER = 5
}
