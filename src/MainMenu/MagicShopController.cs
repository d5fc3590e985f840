/*
 * Runs the magic shop panel: it draws the six saved shop items, handles paid purchases, the free
 * slot with an optional rewarded ad that doubles it, gem-paid refreshes, and a live countdown to
 * the next timed refresh. All item state lives in MagicShopManager. This class caches the chosen
 * slot's index, item and state between the selection call and the later buy or claim call, so
 * SelectItem or SelectFreeItem must run first. Every change goes through the manager, which saves
 * it, and the slot UI is then updated to match.
 */
using Database;
using Inventory.LogicManger;
using Inventory.Models;
using Managers.Inventory;
using MainMenu.MagicShop;
using Services;
using GameEvent;
using GameEvent.Events.Common;
using GameEvent.Events.Popup;
using PlayerData;
using Scene_Main_Menu.Special_Shop.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class MagicShopController : MonoBehaviour
    {
        /// <summary>
        /// Indexed by slot position, so it needs an element for every entry in
        /// MagicShopData.ListSelectedItemIndex, which is six from SelectItemToSell.
        /// </summary>
        [SerializeField]
        private SlotItemMagicShop[]
            listSlotItemUI = new SlotItemMagicShop[6];

        [SerializeField] private ConfirmMagicShop confirmPanel;
        [SerializeField] private RectTransform popupVideoAsker;

        /// <summary>
        /// Set by SelectItem or SelectFreeItem and read later by BuySelectedItem or
        /// ClaimFreeReward; together with the two fields below it, it must describe the same slot.
        /// </summary>
        private int selectedSlotIndex;
        private MagicShopItem selectedItemData = new MagicShopItem();
        private MagicShopItemState selectedItemState = new MagicShopItemState();
        private bool isBonusByVideo;

        // Reference managers
        private MagicShopDatabase magicShopDatabase;
        private MagicShopManager magicShopManager;
        private PlayerManager playerManager;
        private EventDispatcher eventDispatcher;
        private InventoryManager inventoryManager;
        private ItemDatabaseManager itemDatabaseManager;
        #region Refresh Components
        [Header("Refresh Components")]
        [SerializeField]
        private Text textTip;
        [SerializeField]
        private Text textTimeRefresh, textPriceRefresh, textCountDown;
        #endregion
        [SerializeField] private AudioSource audioBuyItem;

        #region Shop Initializing Execution
        /// <summary>
        /// Caches the singletons once; the shop database is taken from the manager, so both read
        /// the same configuration.
        /// </summary>
        void Awake()
        {
            magicShopManager = GameSingleton.Instance.MagicShopManager;
            playerManager = PlayerManager.Instance;
            eventDispatcher = EventDispatcher.Instance;
            inventoryManager = InventoryManager.Instance;
            magicShopDatabase = magicShopManager.MagicShopDatabase;
            itemDatabaseManager = DatabaseManager.Instance.ItemDatabaseManager;
        }

        /// <summary>
        /// CheckIn must run before Start1 so that a refresh which fell due while the panel was
        /// closed is applied before drawing. Unity stops the countdown coroutine when the object is
        /// disabled, and each enable starts a new one.
        /// </summary>
        void OnEnable()
        {
            magicShopManager.CheckIn();
            Start1();

            StartCoroutine(DoCountDown());

            ApplicationHandler.AddBackPressListenner(ClosePanel, gameObject);
        }

        void Start()
        {
            Invoke("ShowTip", Time.deltaTime);
        }

        void ShowTip()
        {
            var delayTime = magicShopManager.GetDelayTimeRefresh();
            string stringHour = CommonStaticFields.NumberToString(delayTime);
            // Replaces every "x" in the tip text with the refresh interval in hours; Start runs
            // once per object, so the substitution happens only once.
            textTip.text = textTip.text.Replace("x", stringHour);
        }

        // Do count down hours
        IEnumerator DoCountDown()
        {
            // The target is LastRefresh plus the delay; it is recomputed only after a refresh
            // fires.
            DateTime theNextHour = magicShopManager.TheNextRefreshMoment();
            TimeSpan timeSpan = new TimeSpan();
            while (true)
            {
                timeSpan = theNextHour.Subtract(DateTime.Now);
                timeSpan = TimeSpan.FromHours(timeSpan.TotalHours);
                // TimeSpan.ToString gives hh:mm:ss followed by any fractional seconds, so cutting
                // to 8 characters turns "00:42:17.3456789" into "00:42:17".
                textCountDown.text = timeSpan.ToString().Length > 8 ? timeSpan.ToString().Remove(8) : timeSpan.ToString();

                yield return CommonStaticFields.WaitForSeconds(1f);
                // Near the target, the extra one-second wait lets DateTime.Now reach the refresh
                // moment, which IsPassedTheLastMoment requires before CheckIn will refresh. The
                // target and the UI are then rebuilt from the new LastRefresh.
                if (timeSpan.TotalSeconds <= 1)
                {
                    yield return CommonStaticFields.WaitForSeconds(1f);
                    magicShopManager.CheckIn(); // Save object data
                    theNextHour = magicShopManager.TheNextRefreshMoment();
                    Start1();
                }
            }
        }

        /// <summary>
        /// Redraws everything from the manager's data; used both when the panel is enabled and
        /// after a countdown refresh.
        /// </summary>
        void Start1()
        {
            PresentShopUI();
            PresentRefreshComponents();
            textPriceRefresh.text = CommonStaticFields.NumberToString(magicShopManager.GetRefreshPrice());
        }
        #endregion

        #region Controlling mthods
        /// <summary>
        /// Reads the saved state for the slot rather than the UI, so the count and price in the
        /// confirm panel come from stored data.
        /// </summary>
        public void SelectItem(int slotIndex)
        {
            selectedSlotIndex = slotIndex;
            selectedItemState = magicShopManager.GetItemState(slotIndex);
            selectedItemData = selectedItemState.item;
            confirmPanel.PresentSlotItem(selectedItemData.itemID, selectedItemData.itemCount, selectedItemData.priceID, selectedItemData.priceValue);

            ApplicationHandler.AddBackPressListenner(CloseConfirmPanel, confirmPanel.gameObject);
            GameSettingManager.ButtonClicked();
        }

        public void BuySelectedItem()
        {
            // The confirm panel closes whether or not the purchase goes through.
            CloseConfirmPanel();
            if (playerManager.IsValueVaild(itemDatabaseManager.GetResourceType(selectedItemData.priceID), selectedItemData.priceValue))
            {
                // Checked before charging, so a full inventory leaves the player's balance
                // unchanged.
                if (inventoryManager.IsInventoryFull(selectedItemData.itemID, selectedItemData.itemCount))
                {
                    return;
                }
                // ConsumeResourceValue takes a signed change, so the price is passed negated.
                playerManager.ConsumeResourceValue(itemDatabaseManager.GetResourceType(selectedItemData.priceID), -selectedItemData.priceValue);
                inventoryManager.AddItem(selectedItemData.itemID, selectedItemData.itemCount);

                // The slot UI, the cached state and the stored data are all marked sold; only the
                // manager call writes to disk.
                listSlotItemUI[selectedSlotIndex].MarkThisSlotAsSold();
                selectedItemState.isSold = true;
                magicShopManager.MarkAItemAsSold(selectedSlotIndex);
                
                // Quest progress rises by one per purchase, whatever the item count.
                eventDispatcher.Dispatch(new ReportQuestDataEvent(QuestSystem.EQuestType.BuyMagicShop, 1));
                var item = itemDatabaseManager.GetItemById(selectedItemData.itemID);
                var itemDatas = new List<ItemIdWithvalue>();
                itemDatas.Add(new ItemIdWithvalue{ ItemId = selectedItemData.itemID, ItemValue = selectedItemData.itemCount });
                MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event(itemDatas));
                SoundManager.PlaySound(audioBuyItem);
            }
        }

        #endregion

		#region Free Slot
        /// <summary>
        /// Slot 0 is the free slot, following SelectItemToSell's order. If an ad is ready, the
        /// player is first asked about watching it; otherwise the plain claim popup opens directly.
        /// </summary>
        public void SelectFreeItem()
        {
            selectedSlotIndex = 0;
            selectedItemState = magicShopManager.GetItemState(0);
            selectedItemData = selectedItemState.item;

            if (IsUnityAdsReady())
            {
                OpenVideoPopup();
            }
            else
            {
                ShowPopupFreeClaimReward();
            }
        }
        #endregion

        #region Close / Open Shop
        public void ClosePanel()
        {
            // CloseMagicShopEvent lets MagicShopUIHandler update its free-item badge after the
            // panel closes.
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true, 230));
            eventDispatcher.Dispatch(new CloseMagicShopEvent());
            PanelHolderManager.Instance.ClosePanel(GamePanel.MagicShop);
        }
        #endregion

        #region Open Video Popup
        private void OpenVideoPopup()
        {
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupVideoAsker, true, true, 230));
            ApplicationHandler.AddBackPressListenner(CloseVideoPopup, popupVideoAsker.gameObject);
        }

        void CloseVideoPopup()
        {
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupVideoAsker, false, true, 230));
        }
        #endregion

        #region Refresh Shop
        /// <summary>
        /// Once the daily limit of paid refreshes is reached, this stops with a toast. If the
        /// player cannot afford the refresh, only the click sound plays. The manager saves the new
        /// items before the price is deducted.
        /// </summary>
        public void RefreshShopItem()
        {
            if (!magicShopManager.IsAvailableToRefresh())
            {
                eventDispatcher.Dispatch(new ShowToastEvent("Cannot refresh more today :)"));
                return;
            }
            if (playerManager.IsValueVaild(itemDatabaseManager.GetResourceType(magicShopDatabase.RefreshPriceID), magicShopDatabase.RefreshPrice))
            {
                magicShopManager.RefreshShopItemByGem();
                playerManager.ConsumeResourceValue(itemDatabaseManager.GetResourceType(magicShopDatabase.RefreshPriceID), -magicShopDatabase.RefreshPrice);
                PresentShopUI();
                PresentRefreshComponents();
            }
            GameSettingManager.ButtonClicked();
        }

        private void PresentShopUI()
        {
            // The slot count comes from the stored data, and each entry's isSold flag decides how
            // its slot is drawn.
            MagicShopItemState[] sellingItemIndexs = magicShopManager.MagicShopData.ListSelectedItemIndex;

            int length = sellingItemIndexs.Length;

            MagicShopItem itemData = new MagicShopItem();
            for (int i = 0; i < length; i++)
            {
                itemData = sellingItemIndexs[i].item;
                listSlotItemUI[i].PresentSlotItem(itemData.itemID, itemData.itemCount, itemData.priceID, itemData.priceValue, sellingItemIndexs[i].isSold);
            }
        }

        private void PresentRefreshComponents()
        {
            // Shows remaining paid refreshes over the maximum: MaxRefreshTime 10 with 3 used gives
            // "7/10".
            textTimeRefresh.text = (magicShopDatabase.MaxRefreshTime - magicShopManager.GetRefreshedCounter()) + "/" + magicShopDatabase.MaxRefreshTime;
        }
        #endregion

        #region Gift Bonus

        public bool IsUnityAdsReady()
        {
            return UnityAdsManager.IsAvailable("FreeItem");
        }

        /// <summary>
        /// Checks ad availability again at the moment of showing. When the video ends or closes,
        /// the reward is doubled; ShowPopupFreeClaimReward is passed as the other callback and
        /// opens the plain claim popup.
        /// </summary>
        public void ShowRewardAds()
        {
            CloseVideoPopup();
            if (IsUnityAdsReady())
            {
                UnityAdsManager.ShowUnityAds("FreeItem", HandlOnRewardVideoEndedOrClosed, ShowPopupFreeClaimReward);
            }
            else
            {
                RefuseBonusReward();
            }
        }

        private void HandlOnRewardVideoEndedOrClosed()
        {
            isBonusByVideo = true;
            ClaimFreeReward(isDoubleReward: true);
        }

        /// <summary>
        /// Process for claiming free reward
        /// </summary>
        /// <param name="isDoubleReward">If this parameter is true, double the reward</param>
        public void ClaimFreeReward(bool isDoubleReward = false)
        {
            CloseConfirmPanel();
            // Doubling changes only the amount checked against and added to the inventory: an
            // itemCount of 5 becomes 10 in both places.
            int itemCount = isDoubleReward ? selectedItemData.itemCount * 2 : selectedItemData.itemCount;
            if (inventoryManager.IsInventoryFull(selectedItemData.itemID, itemCount))
            {
                return;
            }
            
            inventoryManager.AddItem(selectedItemData.itemID, itemCount);
            listSlotItemUI[selectedSlotIndex].MarkThisSlotAsSold();
            selectedItemState.isSold = true;
            magicShopManager.MarkAItemAsSold(selectedSlotIndex);
            
            List<ItemIdWithvalue> itemDatas = new List<ItemIdWithvalue>();
            // The reward popup gets the original count, listed twice when doubled: two entries of
            // 5 rather than one entry of 10.
            itemDatas.Add(new ItemIdWithvalue { ItemId = selectedItemData.itemID, ItemValue = selectedItemData.itemCount });
            if (isDoubleReward)
            {
                itemDatas.Add(new ItemIdWithvalue { ItemId = selectedItemData.itemID, ItemValue = selectedItemData.itemCount });
            }
            
            MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event(itemDatas));
            SoundManager.PlaySound(audioBuyItem);
        }

        public void RefuseBonusReward()
        {
            CloseVideoPopup();
            ShowPopupFreeClaimReward();
        }

        /// <summary>
        /// Plain claim path: clears the ad bonus flag and opens the confirm panel for the cached
        /// item, passing a true flag that the paid path does not pass.
        /// </summary>
        void ShowPopupFreeClaimReward()
        {
            isBonusByVideo = false;
            confirmPanel.PresentSlotItem(selectedItemData.itemID, selectedItemData.itemCount, selectedItemData.priceID, selectedItemData.priceValue, true);

            ApplicationHandler.AddBackPressListenner(CloseConfirmPanel, confirmPanel.gameObject);
            GameSettingManager.ButtonClicked();
        }
        #endregion

        private void OpenConfirmPanel()
        {
            confirmPanel.ShowThisPopUp();
            ApplicationHandler.AddBackPressListenner(CloseConfirmPanel, confirmPanel.gameObject);
        }

        /// <summary>
        /// Called at the start of both buying and claiming, so the confirm panel is hidden before
        /// any check can return early.
        /// </summary>
        private void CloseConfirmPanel()
        {
            confirmPanel.CloseThisPopUp();
        }
    }
}
