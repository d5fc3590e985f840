using System;
using System.Collections.Generic;
using Common.Utilities;
using MainMenu;

namespace PlayerData
{
    // Claim state of the reward centre: daily login, diamond chest, online gifts and the
    // new-player reward. Times are the ticks of the claim day's midnight.
    [Serializable]
    public class RewardData
    {
        public const int DAILY_REWARD_DAYS = 7;
        public const int NP_REWARD_DAYS = 7;

        public int currentDay;
        public long lastTimeGetReward;
        public int numberOfValidChestDay;
        public int[] takenGemChest = new int[5];
        public long lastTimeGetDiamondChest;
        public long lastTimeOnline;
        public int onlineGiftCollected = -1;
        public List<int> takenGiftIndex = new List<int>();
        public long LastimeGetNpReward;
        public int npRewardDay;

        private static bool IsNewDay(long lastTime)
        {
            return lastTime == 0 || TimeHelper.GetDiffFromNowInTicks(lastTime) >= TimeHelper.OneDay;
        }

        public bool IsDailyRewardAvailable()
        {
            return IsNewDay(lastTimeGetReward);
        }

        public void ClaimDailyReward()
        {
            currentDay = (currentDay + 1) % DAILY_REWARD_DAYS;
            lastTimeGetReward = DateTime.Today.Ticks;
        }

        public bool IsDimondChestAvailable()
        {
            return IsNewDay(lastTimeGetDiamondChest);
        }

        public void ClaimDimondChest()
        {
            lastTimeGetDiamondChest = DateTime.Today.Ticks;
        }

        public void ResetOnlineGift()
        {
            onlineGiftCollected = -1;
            takenGiftIndex.Clear();
        }

        // A gift is open from its hour for two hours, once a day, in order.
        public bool IsOnlineRewardAvailable(OnlineGiftDatabase database)
        {
            if (database == null || database.onlineGiftDatabase == null) return false;
            var newDay = TimeHelper.GetDiffFromNowInTicks(lastTimeOnline) > TimeHelper.OneDay;
            var hour = DateTime.Now.Hour;
            for (var i = 0; i < database.onlineGiftDatabase.Length; i++)
            {
                var time = database.onlineGiftDatabase[i].timeToGet;
                if (time > hour || hour - time >= 2) continue;
                if (newDay || (i > onlineGiftCollected && !takenGiftIndex.Contains(i))) return true;
            }
            return false;
        }

        public bool IsNPRewardAvailable()
        {
            return npRewardDay < NP_REWARD_DAYS && TimeHelper.GetDiffFromNowInTicks(LastimeGetNpReward) > TimeHelper.OneDay;
        }
    }
}
