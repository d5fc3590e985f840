using System;

namespace Gameplay
{
    [Serializable]
    public struct CardReward
    {
        public int rewardID;
        public int rewardCount;
        public float rate;
    }
}
