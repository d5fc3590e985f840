/// <summary>
/// Names UI panels; None is zero, the default for an unset field.
/// </summary>
public enum GamePanel
{
    None,
    Reward,
    Shop,
    MagicShop,
    DailyQuest,
    MainQuest,
    Collection,
    PrepareCampain,
    Craft,
    Setting,
    Congrat,
    Storage,
    SpecialShop,
    Update,
    SelectAvatar,
    SelectLanguage
}
