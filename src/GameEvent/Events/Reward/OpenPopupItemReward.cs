using GameEvent.Contracts;

namespace GameEvent.Events.Reward
{
    public class OpenPopupItemReward : IGameEvent
    {
        public int ItemRewardId;
        public int itemCount;

        public OpenPopupItemReward(int itemRewardId, int itemCount)
        {
            ItemRewardId = itemRewardId;
            this.itemCount = itemCount;
        }
    }
}
