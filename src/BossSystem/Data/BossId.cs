/*
 * Boss identifiers in declaration order; Event is last, with value 8.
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
        Event
    }
}
