using GameEvent.Contracts;
using LuckySummon;
using System.Collections.Generic;
using System.Linq;

namespace GameEvent.Events.Common
{
    public class OpenPopupMultilItem : IGameEvent
    {
        public List<LuckySummonItem> RewardItemList;

        public OpenPopupMultilItem(List<LuckySummonItem> rewardItemList)
        {
            RewardItemList = rewardItemList;
        }

        public OpenPopupMultilItem(List<RewardAndGiftStruct> rewards)
        {
            RewardItemList = rewards.Select(r => new LuckySummonItem {ItemId = r.rewardID, Value = r.rewardValue}).ToList();
        }
    }
}
