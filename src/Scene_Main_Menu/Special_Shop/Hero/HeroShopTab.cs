/*
 * Lists the hero shop's two tabs: Combo and Hero.
 */
namespace Scene_Main_Menu.Special_Shop.Hero
{
    public enum HeroShopTab
    {
        Combo,
        Hero
    }
}
