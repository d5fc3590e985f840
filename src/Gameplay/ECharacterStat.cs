namespace Gameplay
{
    public enum ECharacterStat
    {
        Health, CurrentMaxHealth, OriginMaxHealth, Armor, MoveSpeed, MagicResist, PhysicDamages, MagicDamages, AttackSpeed,
        DebuffResist, CritDamage, CritRate, HealthRegen, Dodge, Cooldown, CompleteMagicResist, CompletePhysicResist, SelfHealingEffective
    }
}
