namespace Gameplay
{
    // Names of the Spine events keyed in the skill animations.
    public static class EventNameList
    {
        public const string NUM_1 = "1";
        public const string NUM_2 = "2";
        public const string NUM_3 = "3";
    }
}
