namespace Gameplay
{
    public enum DamageType
    {
        Normal = 1, Critical = 2, Pure = 3
    }
}
