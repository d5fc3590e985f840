namespace Gameplay
{
    public enum DamagesType
    {
        Physic, Magic, TrueDamage, Reflection, OverTime
    }
}
