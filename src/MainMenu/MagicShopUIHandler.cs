/*
 * Main-menu entry for the magic shop: it opens the panel under a cover and logs the click, and it
 * shows a badge while the free slot is unsold. The badge is recomputed when this object is
 * enabled, after a CheckIn so that a new window's free item counts, and again each time the shop
 * controller dispatches CloseMagicShopEvent.
 */
using GameEvent;
using GameEvent.Events.Common;
using Inventory.LogicManger;
using Inventory.Models;
using Managers.Inventory;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Scene_Main_Menu.Special_Shop.Data;
using UnityEngine.UI;


namespace MainMenu
{
    public class MagicShopUIHandler : PanelUIHandler
    {
        [SerializeField] private GameObject notify;

        protected override void Awake()
        {
            base.Awake();
            eventDispatcher.AddListener<CloseMagicShopEvent>(CloseMagicShopHandler);
        }

        /// <summary>
        /// Runs after the controller's ClosePanel, so a free item claimed inside the shop hides the
        /// badge.
        /// </summary>
        private void CloseMagicShopHandler(CloseMagicShopEvent @event)
        {
            CheckForActivateNotify();
        }

        void OnEnable()
        {
            // CheckIn runs first so that a refresh due since the last visit resets the free slot
            // before the badge is set.
            GameSingleton.Instance.MagicShopManager.CheckIn();
            CheckForActivateNotify();
        }

        private void OnDestroy()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<CloseMagicShopEvent>(CloseMagicShopHandler);
            }
        }

        void CheckForActivateNotify()
        {
            notify.SetActive(GameSingleton.Instance.MagicShopManager.IsFreeSlotAvailable());
        }
        public override void OpenPanel()
        {
            InstantiatePanelWithPath();

            StandardPanelView();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(handledPanel, true, true, 230));

            AnalyticsManager.LogButtonClick(ButtonName.MagicShop);
        }

        /// <summary>
        /// Takes the panel already held by PanelHolderManager on the first call and keeps it in
        /// handledPanel afterwards.
        /// </summary>
        protected override void InstantiatePanelWithPath()
        {
            if (handledPanel == null)
            {
                
                handledPanel = PanelHolderManager.Instance.PanelMagicShop;
            }
        }
    }
}
