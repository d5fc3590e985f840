/*
 * Identifies the special-shop packages, from PackExp through PackNewbie.
 */
namespace Scene_Main_Menu.Special_Shop.Data
{
    public enum SpecialPackage
    {
        PackExp,
        PackGold,
        PackGem,
        PackStamina,
        PackPower,
        PackTongHop,
        PackNewbie
    }
}
