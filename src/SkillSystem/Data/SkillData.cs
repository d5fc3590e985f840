/*
 * Lists skill damage types, buff stats and debuff effects. Each enum starts with None at 0, so a
 * default-initialised field means no type.
 */
namespace SkillSystem.Data
{
    public enum SkillDamageType
    {
        None,
        Magic,
        Physic,
        Pure
    }
    public enum BuffTypeEnum
    {
        None,
        Armor,
        MoveSpeed,
        AtkSpeed,
        Health,
        Damage
    }
    public enum DebuffTypeEnum
    {
        None,
        Stun,
        MoveSlow,
        AtkSlow,
        Posion,
        Frezz,
        Taunt,
        Burn,
        ArmorPen,
        ReduceDamage,
        Silent,
        KnockBack
    }
}
