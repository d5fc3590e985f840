namespace Gameplay
{
    public enum SpellType
    {
        None, Healing, AtkBuffs, Damage, Stun
    }
}
