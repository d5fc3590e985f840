/*
 * Names main-menu screens, numbered implicitly from 0; None is the default and HeroShop2 is 17, so
 * reordering renumbers the screens.
 */
namespace MainMenu
{
    public enum ScreenMainMenu
    {
        None,
        Village,
        Maps,
        Inventory,
        Summon,
        Creep,
        Boss,
        ShopHero,
        Shop,
        Craft,
        Collection,
        Tower,
        Arena,
        ArenaShop,
        CongSyvaza,
        CtTowerUpgrade,
        ModePickerPopup,
        HeroShop2
    }
}
