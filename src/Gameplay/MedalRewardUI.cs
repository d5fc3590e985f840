/*
 * Shows one medal slot: an item icon with a count, taken either from a given sprite or by item id
 * from the item database, and a completed-level sign that can appear at once or fade and slide in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Common.Utilities;
using Database;

namespace Gameplay
{
    public class MedalRewardUI : MonoBehaviour
    {
        #region Members

        [SerializeField]
        private Image rewardIcon;
        [SerializeField]
        private Text rewardCount;
        [SerializeField]
        private GameObject completedLevelSign;

        #endregion

        #region Methods

        public void ActivateCompletedMedal()
        {
            completedLevelSign.SetActive(true);
        }

        /// <summary>
        /// Starts the sign transparent and 20 units up, then fades it to full over 0.3 s and moves
        /// it to local y 0 over 0.5 s; the object is activated after both tweens start.
        /// </summary>
        public void FadeInCompletedMedal()
        {
            //Change alpha from 0 to 1 
            var completedSignCanvasGroup = completedLevelSign.GetComponent<CanvasGroup>();
            completedSignCanvasGroup.alpha = 0;
            //Move
            var completedSignRect = completedLevelSign.GetComponent<RectTransform>();
            completedSignRect.anchoredPosition3D = new Vector3(0, 20f, 0);

            completedSignCanvasGroup.DOFade(1f, 0.3f);

            completedSignRect.DOLocalMoveY(0f, 0.5f);

            completedLevelSign.SetActive(true);
        }

        public void ActivateLockedSign()
        {
        }

        public void DeactivateLockedSign()
        {
        }

        public void FadeOutLockSign()
        {
        }

        public void PresentMedalReward(Sprite icon, int count)
        {
            rewardIcon.sprite = icon;
            rewardCount.text = CommonStaticFields.NumberToString(count);
            rewardIcon.gameObject.SetActive(true);
        }

        /// <summary>
        /// Takes the icon by item id from the item database's visual data; the count is formatted
        /// as in the sprite overload.
        /// </summary>
        public void PresentMedalReward(int rewardID, int count)
        {
            rewardIcon.sprite = Singleton<DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(rewardID).Icon;
            rewardCount.text = CommonStaticFields.NumberToString(count);
            rewardIcon.gameObject.SetActive(true);
        }

        #endregion
    }
}
