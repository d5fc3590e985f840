/*
 * Gives hero shop packs fixed values; None is 0, which is the default value.
 */
namespace ShopHero2.Data
{
    public enum HeroShop2PackId
    {
        None = 0,
        RandomPack = 1,
        Tire1Pack = 2,
        Tire2Pack = 3,
        Tire3Pack = 4,
    }
}
