/*
 * Boss identifiers in declaration order; Event has value 8 and the world boss, WBoss, follows it.
 */
namespace BossSystem.Data
{
    public enum BossId
    {
        Thanos,
        Enchantress,
        Tusk,
        Warlock,
        Tiny,
        SandKing,
        Venomancer,
        Tidehunter,
        Event,
        WBoss
    }
}
