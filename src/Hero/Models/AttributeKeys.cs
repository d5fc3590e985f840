/*
 * Lists stat keys numbered implicitly from 0 in declaration order, so reordering changes every
 * number; Health here is 3, while AttributeId.Health is 2.
 */
namespace Hero.Models
{
    public enum AttributeKeys
    {
        Agility,
        Intelligent,
        Strength,
        Health,
        HealthRegen,
        MoveventSpeed,
        Damage,
        CritRate,
        CritDamage,
        AttackSpeed,
        MagicDamage,
        MagicResist,
        Armor,
        DodgeRate,
        CoolDownReduction,
        EffectReduction,
        LifeStealRate,
        ReflectionRate,
    }
}
