using System;

namespace BossSystem
{
    // users/{uid}/bossRewards: the last week's world-boss rank; status 1 while its reward is unclaimed.
    [Serializable]
    public class UserBossReward
    {
        public int rank;
        public int status;
        public long update;
    }
}
