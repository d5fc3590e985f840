using System.Collections.Generic;
using Hero.Data;
using Inventory.UIControler;
using LuckySummon;
using UnityEngine;

namespace Popup
{
    // Reveals a list of rewards (items or heroes) one by one.
    public class PopupShowMultilItem : MonoBehaviour
    {
        [SerializeField] private RectTransform itemContainer;
        [SerializeField] private GameObject btnClose;

        private int shownCount;

        public List<LuckySummonItem> RewardItemList { get; set; }

        public void HideItems()
        {
            shownCount = 0;
            foreach (var icon in itemContainer.GetListComponent<IconVisualForReward>()) icon.SetActive(false);
            if (btnClose != null) btnClose.SetActive(false);
        }

        public void ShowNextItem()
        {
            var icons = itemContainer.GetListComponent<IconVisualForReward>();
            if (RewardItemList != null && shownCount < RewardItemList.Count && shownCount < icons.Count)
            {
                var reward = RewardItemList[shownCount];
                if (reward.HeroId != HeroId.None) icons[shownCount].ShowIcon(reward.HeroId, reward.HeroStar, reward.HeroLevel);
                else icons[shownCount].ShowIcon(reward.ItemId, reward.Value);
                icons[shownCount].SetActive(true);
                shownCount++;
            }
            if (btnClose != null) btnClose.SetActive(RewardItemList == null || shownCount >= RewardItemList.Count || shownCount >= icons.Count);
        }
    }
}
