/*
 * Names summon rarities, box prices and chest kinds; each enum counts from 0, so Common, Free and
 * FreeChest are the defaults.
 */
namespace LuckySummon
{
    public enum LuckyItemType
    {
        Common,
        Rare,
        SuperRare,
        Legendary,
    }

    public enum BoxType
    {
        Free,
        Gem20,
        Gem50,
        Gem100,
    }

    public enum LuckyBoxType
    {
        FreeChest, 
        SilverChest,
        GoldChest,
        Gem3,
    }
}
