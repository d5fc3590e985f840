/*
 * Serializable pair giving a reward id and how many of it to grant.
 */
namespace MainMenu
{
    [System.Serializable]
    public struct OnlineGiftStruct
    {
        public int rewardID;
        public int count;
    }
}
