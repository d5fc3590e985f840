namespace Gameplay.Combat
{
    public static class HealthTextType
    {
        public const int Damge = 1;
        public const int Crit = 2;
        public const int TrueDamage = 3;
    }
}
