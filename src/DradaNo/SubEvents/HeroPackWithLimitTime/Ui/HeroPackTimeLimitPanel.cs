/*
 * Shows one limited-time hero pack offer and runs its purchase. On enable it schedules RefreshUi
 * one frame later, routes the back key to the back button, and opens a skill popup when a hero
 * skill icon is clicked. OnDisable clears the disposables. RefreshUi fills in the hero preview,
 * the localized prices, the discount label, the bonus item icons and the lifetime text. Buypackage
 * starts a store purchase with this panel as the IAPOrder callback, and ReceiveResult grants the
 * pack on code 0 or shows a failure popup otherwise.
 */
using Inventory.UIControler;
using Inventory.Models;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hero.UI_Controler;
using DradaNo.SubEvents.HeroPackWithLimitTime.Data;
using Scene_Main_Menu.Special_Shop.Data;
using UnityEngine.Purchasing;
using System.Globalization;
using UniRx;
using Common.Utilities;
using GameEvent;

namespace DradaNo.SubEvents.HeroPackWithLimitTime.Ui
{
    /// <summary>
    /// Empty message type that the menu button publishes to ask for this panel to open.
    /// </summary>
    public class OpenHeroPackTimeLimitPanelEvent
    {

    }

    public class HeroPackTimeLimitPanel : MonoBehaviour, IAPOrder
    {
        [SerializeField]
        private Button btnBack;

        [SerializeField]
        private Button btnBuy;

        [SerializeField]
        private RectTransform itemBonusVisualContainer;

        [SerializeField]
        private GameObject itemBonusPrefab;

        [Space(10)]
        [SerializeField]
        private HeroShowupManager heroShowupManager;

        [SerializeField]
        private Text timeLeftUntilEventEndText;

        [SerializeField]
        private Text lifeTimeText;

        [SerializeField]
        private Text oldPriceText;

        [SerializeField]
        private Text newPriceText;

        [SerializeField]
        private Text saleValueText;

        /// <summary>
        /// Resource path passed to TrashMan.spawn to create the skill popup.
        /// </summary>
        [Space(10)]
        [SerializeField]
        private string skillPopupPath;
        private RectTransform skillPopupRectTransform;
        private Popup.HeroSkillPopUp skillPopup;

        private HeroPackTimeLimitManager manager;
        private Hero.Manager.HeroDatabaseManager heroDatabaseManager;
        private Inventory.LogicManger.ItemDatabaseManager itemDatabaseManager;
        private Managers.Inventory.InventoryManager inventoryManager;
        private Services.InappPurchaseManager inappPurchaseManager;
        private List<IconVisualForReward> itemBonusVisualList;

        /// <summary>
        /// Never assigned in this class, so it stays 0 and RefreshUi always shows the first combo
        /// in the manager's list.
        /// </summary>
        private int currentItemIndex;
        private DradaNo.SubEvents.HeroPackWithLimitTime.Data.HeroPackTimeLimitItem currentItem;

        /// <summary>
        /// Holds the frame timers and the skill-click subscription; cleared on disable.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable();
        private void Awake()
        {
            manager = Singleton<HeroPackTimeLimitManager>.Instance;
            heroDatabaseManager = Singleton<Database.DatabaseManager>.Instance.HeroDatabaseManager;
            itemDatabaseManager = Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager;
            inventoryManager = Singleton<Managers.Inventory.InventoryManager>.Instance;
            inappPurchaseManager = GameSingleton.Instance.InappPurchaseManager;
            itemBonusVisualList = itemBonusVisualContainer.GetListComponent<IconVisualForReward>();
        }

        private void OnEnable()
        {
            Observable.TimerFrame(1).Subscribe(l =>
            {
                RefreshUi();
            }).AddTo(disposable);

            ApplicationHandler.AddBackPressListenner(() =>
            {
                btnBack.onClick.Invoke();
            }, this.gameObject);

            MessageBroker.Default.Receive<GameEvent.Events.Hero.HeroSkillIconClickedEvent>().Subscribe(OnGetEventShowSkill).AddTo(disposable);
        }

        private void OnDisable()
        {
            disposable.Clear();
        }

        private void OnGetEventShowSkill(GameEvent.Events.Hero.HeroSkillIconClickedEvent @event)
        {
            // The popup is spawned once, parented under this panel, and reused for later clicks.
            if(skillPopupRectTransform == null)
            {
                skillPopupRectTransform = TrashMan.spawn(skillPopupPath).transform.rectTransform();
                skillPopupRectTransform.SetParentAndResetTransform(base.transform.rectTransform());
                skillPopup = skillPopupRectTransform.GetComponent<Popup.HeroSkillPopUp>();
            }

            EventDispatcherPortal.ShowUIWithCoverEvent(skillPopupRectTransform, true, true);

            // Filling in the popup waits one frame after it is shown.
            Observable.TimerFrame(1).Subscribe(l =>
            {
                skillPopup.RefreshUi(@event.HeroId, @event.SkillId, @event.SkillLevel);
            }).AddTo(disposable);

            // While the popup is open, a back press closes the popup; the listener is registered
            // against the popup's own object.
            ApplicationHandler.AddBackPressListenner(() =>
            {
                skillPopup.Close();
            }, skillPopupRectTransform.gameObject);
        }

        public void ClosePanel()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent(base.transform.rectTransform(), false);
        }

        public void Buypackage()
        {
            // Availability is checked again at press time, because the hero may now be owned or
            // the lifetime may have passed since the last refresh.
            if(manager.IsPackageAvaiable(currentItem))
            {
                inappPurchaseManager.BuyConsumable(currentItem.Id, this);
            }
        }

        private void RefreshUi()
        {
            currentItem = manager.GetHeroComboData()[currentItemIndex];
            // The hero info is given the pack's item list so that the preview shows the equipment
            // the pack grants.
            var heroInfo = heroDatabaseManager.GetHero(currentItem.HeroData);
            List<BaseItem> heroItems = itemDatabaseManager.GetItemList(currentItem.HeroData.items.ToArray());
            heroInfo.HeroItems = heroItems;
            btnBuy.interactable = manager.IsPackageAvaiable(currentItem);
            heroShowupManager.CurrentHero = heroInfo;

            // The item refresh waits two frames and is tied to this object's lifetime rather than
            // to disposable, so disabling the panel does not cancel it.
            Observable.TimerFrame(2).Subscribe(l =>
            {
                heroShowupManager.RefreshItem(heroItems);
            }).AddTo(this);

            // Placeholder text shown when the store has no metadata for this combo id.
            string newPriceStr = "99.99$";
            string oldPriceStr = "99.99$";

            var productData = inappPurchaseManager.GetProductMetadata(currentItem.Id);

            if (productData != null)
            {
                decimal localPrice = productData.localizedPrice;
                string code = productData.isoCurrencyCode;
                // Recovers the pre-sale price from the discount. A local price of 4.99 at
                // SaleOffValue 50 gives 4.99 / 50 * 100 = 9.98, which formats with the invariant
                // culture as "USD 9.98" for currency code USD.
                decimal oldPrice = localPrice / (100 - currentItem.SaleOffValue) * 100;
                newPriceStr = string.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", code, localPrice);
                oldPriceStr = string.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", code, oldPrice);
            }

            newPriceText.text = newPriceStr;
            oldPriceText.text = oldPriceStr;

            saleValueText.text = string.Format(GameSettingManager.GetString("saleoffcombo"), currentItem.SaleOffValue);

            var itemBonuses = currentItem.ItemBonus;
            var currentItemBonusCount = itemBonuses.Count;
            var currentBonusUiCount = itemBonusVisualList.Count;
            // Bonus slots only grow; the loop below hides any surplus slots.
            if (currentItemBonusCount > currentBonusUiCount)
            {
                var newUi = new List<IconVisualForReward>();
                TrashMan.AddMissingItemToList(currentBonusUiCount, currentItemBonusCount, itemBonusPrefab, itemBonusVisualContainer, out newUi);
                itemBonusVisualList.AddRange(newUi);
            }

            for (int i = 0; i < itemBonusVisualList.Count; i++)
            {
                if (i < currentItemBonusCount)
                {
                    itemBonusVisualList[i].ShowIcon(itemBonuses[i].ItemId, itemBonuses[i].ItemValue);
                }
                itemBonusVisualList[i].SetActive(i < currentItemBonusCount);
            }

            // The lifetime is stored as ticks and turned back into DateTime for display. In the
            // localized event_time text, each "$" becomes a line break.
            System.DateTime startTime = new System.DateTime(currentItem.LifeTime.StarTime);
            System.DateTime endTime = new System.DateTime(currentItem.LifeTime.EndTime);

            var lifeTimeStr = string.Format(GameSettingManager.GetString("event_time"),
                 TimeHelper.GetTimeStringFormatNoSpace(startTime),
                 TimeHelper.GetTimeStringFormatNoSpace(endTime)).Replace("$", System.Environment.NewLine);
            lifeTimeText.text = lifeTimeStr;
        }

        public void ReceiveResult(int resultCode)
        {
            // Code 0 means success, and the pack contents are granted before the panel closes.
            if(resultCode == 0)
            {
                currentItem.OnPurchaseCompleted();
                this.ClosePanel();
            }    
            else
            {
                MessageBroker.Default.Publish(new GameEvent.Events.Popup.OpenMessagePopupEvent("In App Purchase Failed!"));
            }
        }
    }
}
