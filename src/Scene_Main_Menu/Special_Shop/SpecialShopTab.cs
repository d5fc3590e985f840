/*
 * Names the special shop's tabs: special, gem, gold, stamina and exp.
 */
namespace Scene_Main_Menu.Special_Shop
{
    public enum SpecialShopTab
    {
        Special,
        Gem,
        Gold,
        Stamina,
        Exp
    }
}
