/*
 * One slot of the daily reward board, showing the reward item, its amount and a taken marker.
 */
using Inventory.Models;
using Inventory.UIControler;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class DailyRewardUI : MonoBehaviour
    {
        [SerializeField]
        private Text rewardValue;

        [SerializeField]
        private GameObject checkedSym;

        [SerializeField]
        private GameObject gotCover;

        [SerializeField] private StorageSlotUi storageSlotUI;

        /// <summary>
        /// Sets the item and formatted amount, and shows the cover and check mark only when
        /// isTaken; SetAsTakenReward turns both on without touching the item.
        /// </summary>
        public void PresentDailyRewardState(BaseItem baseItem, int rewardCount, bool isTaken)
        {
            storageSlotUI.Item = baseItem;
            rewardValue.text = rewardCount.NumberToString();
            
            gotCover.SetActive(isTaken);
            checkedSym.SetActive(isTaken);
        }

        public void SetAsTakenReward()
        {
            gotCover.SetActive(true);
            checkedSym.SetActive(true);
        }
    }
}
