/// <summary>
/// Reward kinds, with None as zero for an unset value.
/// </summary>
public enum GameRewardType
{
    None,
    Item,
    Hero,
    Creep,
    Spell
}
