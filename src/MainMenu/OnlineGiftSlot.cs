/*
 * One gift slot in an online gift row, showing the reward item's icon, its amount and a highlight.
 */
using Common.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class OnlineGiftSlot : MonoBehaviour
    {
        [SerializeField]
        private GameObject lightBound;

        [SerializeField]
        private Image rewardIcon;

        [SerializeField]
        private Text textRewardCount;

        /// <summary>
        /// Presenting a gift turns the highlight off and activates the slot; OnlineGiftDetail
        /// lights it when the gift is taken.
        /// </summary>
        public void PresentRewardSlot(OnlineGiftStruct giftStruct)
        {
	        rewardIcon.sprite = Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(giftStruct.rewardID).Icon;
            textRewardCount.text = giftStruct.count.NumberToString();
            SetActivateLightBound(false);
            gameObject.SetActive(true);
        }

        public void SetActivateLightBound(bool active)
        {
            lightBound.SetActive(active);
        }
    }
}
