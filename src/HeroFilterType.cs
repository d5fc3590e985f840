/// <summary>
/// Hero list filters; Team is zero, so it is the default.
/// </summary>
public enum HeroFilterType
{
    Team,
    AllHero,
    Str,
    Agi,
    Intel,
}
