namespace Gameplay
{
    public enum EffectType
    {
        None, Stun, Freeze, Charm, Silent, MoveSlow, Poison, BuffsArmor, DebuffsArmor, AtkSpeedDown, DebuffsPhysicDamage, MoveSpeedUp, BuffsPhysicDamage
    }
}
