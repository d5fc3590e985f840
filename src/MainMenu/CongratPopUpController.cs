/*
 * Shows a reward icon and count in the congratulation popup and keeps a callback. Closing the
 * popup hides it through the cover event, runs the stored callback and then asks
 * PanelHolderManager to close the Congrat panel.
 */
using System;
using Common.Utilities;
using GameEvent;
using Inventory.Models;
using MainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class CongratPopUpController : MonoBehaviour
    {
        [SerializeField]
        private Image rewardIcon;

        [SerializeField]
        private Text textCount;

        /// <summary>
        /// Stored by SetUpCongratVisual and run on close. It may be null, because ClosePopUp
        /// invokes it with ?.
        /// </summary>
        private Action action;

        public void SetUpCongratVisual(Sprite texture,string count, Action act)
        {
            rewardIcon.sprite = texture;
            textCount.text = count;
            action = act;
        }

        public void ClosePopUp()
        {
            // Order on close: hide with the cover animation first, then run the caller's callback,
            // then close the panel.
            Singleton<EventDispatcher>.Instance.Dispatch(
                new ShowUIWithCoverEvent(transform.rectTransform(), false, showCoroutine: true, canvasCoverRadius: 230f));
            action?.Invoke();
            PanelHolderManager.Instance.ClosePanel(GamePanel.Congrat);
        }
    }
}
