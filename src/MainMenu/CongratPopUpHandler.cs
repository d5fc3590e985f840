/*
 * Opens the congratulation popup as a panel. The panel and its CongratPopUpController are fetched
 * once from PanelHolderManager and cached. Each ShowCongratPopUpUI call opens the panel,
 * dispatches the cover event that shows it and then hands the sprite, count and callback to the
 * cached controller.
 */
using System;
using Inventory.LogicManger;
using Inventory.Models;
using UnityEngine;

namespace MainMenu
{
    public class CongratPopUpHandler : PanelUIHandler
    {
        private CongratPopUpController congratPopUpController;
        
        /// <summary>
        /// Only the first call fills handledPanel and the controller. Later calls keep the cached
        /// pair.
        /// </summary>
        protected override void InstantiatePanelWithPath()
        {
            if (handledPanel == null)
            {
                handledPanel = PanelHolderManager.Instance.CongratPopup;
                congratPopUpController = handledPanel.GetComponent<CongratPopUpController>();
            }
        }

        public void ShowCongratPopUpUI(Sprite texture, string count, Action act)
        {
            // OpenPanel must come first, because on the first call it is what caches
            // congratPopUpController. Otherwise SetUpCongratVisual would run on a null reference.
            OpenPanel();
            congratPopUpController.SetUpCongratVisual(texture, count, act);
        }

        public override void OpenPanel()
        {
            InstantiatePanelWithPath();
            StandardPanelView();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(handledPanel,true, showCoroutine: true,canvasCoverRadius: 230f));
        }
    }
}
