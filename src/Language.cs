/// <summary>
/// Interface languages; ENG is zero, so it is the default.
/// </summary>
public enum Language
{
    ENG, VIE, FRE, GER, RUS
}
