using GameEvent.Contracts;
using Scene_Main_Menu.Special_Shop.Data;
using System.Collections.Generic;

namespace GameEvent.Events.Common
{
    public class OpenPopupShowRewardV1Event : IGameEvent
    {
        public List<ItemIdWithvalue> ItemDatalist;
        public bool IsEnableAdsBonus;

        public OpenPopupShowRewardV1Event(List<ItemIdWithvalue> itemDatalist, bool isEnableAdsBonus = true)
        {
            ItemDatalist = itemDatalist;
            IsEnableAdsBonus = isEnableAdsBonus;
        }

        public OpenPopupShowRewardV1Event(ItemIdWithvalue item, bool isEnableAdsBonus = true)
            : this(new List<ItemIdWithvalue> {item}, isEnableAdsBonus)
        {
        }
    }
}
