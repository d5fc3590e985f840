/*
 * Tutorial values are implicit from 0, so None is 7 and Any is 8, which makes a default
 * TutorialType equal GetStart, not None.
 */
namespace Tutorial
{
    public enum TutorialType
    {
        GetStart,
        Win12,
        Win13,
        UseExpBottle,
        UseCreep,
        PowerUpHero,
        UseSpell,
        None,
        Any,
        NewHero,
        Win16,
        UnlockBossMode,
        UnlockDarkTower
    }
}
