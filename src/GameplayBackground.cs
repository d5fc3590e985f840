/// <summary>
/// Battle background themes; an unset field defaults to None, value zero.
/// </summary>
public enum GameplayBackground
{
    None,
    Forest,
    IceAge,
    Vocano,
    Swamp,
    Desert,
    Ocean,
    Cave,
    Hell,
    HellBoss,
    TheOldQuarter,
    Stadium,
}
