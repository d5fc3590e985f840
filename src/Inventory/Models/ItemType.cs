/*
 * Classifies inventory items by kind, with explicit values from 0 to 17 so that each stored or
 * sent number keeps meaning the same kind. Kinds cover plain and consumable items, fragments, hero
 * growth items, currency and resource items, chests, tower clears, event items and arena buffs.
 */
namespace Inventory.Models
{
    /// <summary>
    /// None is 0 and is what any unset ItemType field holds, so a kind read as zero means no item
    /// kind. A new kind should take 18, the next free number, because reusing an existing number
    /// would reclassify any item already stored with it.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Value with 0 index
        /// </summary>
        None = 0,

        /// <summary>
        /// Value with 1 index
        /// </summary>
        NormalItem = 1,

        /// <summary>
        /// Value with 2 index
        /// </summary>
        Consumable = 2,

        /// <summary>
        /// Value with 3 index
        /// </summary>
        Fragment = 3,

        /// <summary>
        /// Value with 4 index
        /// </summary>
        HeroExpItem = 4,

        /// <summary>
        /// Value with 5 index
        /// </summary>
        HeroUpgardeItem = 5,

        /// <summary>
        /// Value with 6 index
        /// </summary>
        HeroFragmentItem = 6,

        /// <summary>
        /// Value with 7 index
        /// </summary>
        GemItem = 7,

        /// <summary>
        /// Value with 8 index
        /// </summary>
        GoldItem = 8,

        /// <summary>
        /// Value with 9 index
        /// </summary>
        StaminaItem = 9,

        /// <summary>
        /// Value withj 10 index
        /// </summary>
        PowerItem = 10,

        /// <summary>
        /// Value with 11 index
        /// </summary>
        ChestItem = 11,

        /// <summary>
        /// Value with 12 index
        /// </summary>
        HeroStone = 12,

        /// <summary>
        /// Value with 13 index
        /// </summary>
        ResourceItem = 13,

        /// <summary>
        /// Value with 14 index
        /// </summary>
        ClearFloorTower = 14,

        /// <summary>
        /// Value with 15 index
        /// </summary>
        EventItem = 15,

        /// <summary>
        /// Value with 16 index
        /// </summary>
        EventProps = 16,

        /// <summary>
        /// Value with 17 index
        /// </summary>
        ArenaBuffItem = 17,
    }
}
