namespace Gameplay.Combat
{
    public static class showValueTakenType
    {
        public const int normalType = 1;
        public const int critType = 2;
        public const int offType = 3;
    }
}
