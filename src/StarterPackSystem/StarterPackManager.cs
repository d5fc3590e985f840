/*
 * Runs a time-limited starter pack offer. StarterPackManager loads the pack list, picks the first
 * pack whose hero the player lacks, and keeps a persisted time window whose expiry count also
 * serves as the price tier. StarterPackButton shows or hides itself from IsAvaiable and opens the
 * panel by publishing a ShowStarterPackEvent. StarterPackPanel renders the chosen pack's hero,
 * bonus icons, countdown and prices, and buys at that same tier. A successful purchase grants the
 * hero and bonus items and pushes the count past the availability limit.
 */
using Common.Utilities;
using Database;
using Gameplay;
using Hero.Manager;
using Hero.UI_Controler;
using Inventory.LogicManger;
using Inventory.UIControler;
using Managers.Inventory;
using PlayerData;
using Popup;
using Scene_Main_Menu.Special_Shop;
using Scene_Main_Menu.Special_Shop.Data;
using Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using GameEvent;
using Hero.Models;
using Inventory.Models;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace StarterPackSystem
{
    public class StarterPackButton : MonoBehaviour
    {
        private UniRx.CompositeDisposable disposable = new UniRx.CompositeDisposable();

        [SerializeField] private GameObject iconNotifi;

        private void OnEnable()
        {
            UniRx.MessageBroker.Default.Receive<ShowStarterPackEvent>().Subscribe(OnShowPanel).AddTo(disposable);            
            Refresh();
        }

        private void OnDisable()
        {
            disposable.Clear();
        }

        private void Refresh()
        {
            // IsAvaiable is not a pure query: it may start or restart the offer window and save
            // player data, so each refresh can advance the price tier.
            bool isAvailable = StarterPackManager.Instance.IsAvaiable();
            // The notification icon stays on until the panel has been shown once; that flag lives
            // only in the manager's field and is not written to the player database.
            iconNotifi.gameObject.SetActive(!StarterPackManager.Instance.IsDisplayed);
            // Deactivating here triggers OnDisable, which drops the event subscription until the
            // object is enabled again.
            gameObject.SetActive(isAvailable);
        }

        private void OnShowPanel(ShowStarterPackEvent showStarterPackEvent)
        {
            StarterPackManager.Instance.IsDisplayed = true;
            Refresh();
        }

        public void OnClicked()
        {
            // The button receives the event it publishes, which marks the pack displayed and hides
            // the icon.
            if (StarterPackManager.Instance.IsAvaiable())
                MessageBroker.Default.Publish(new ShowStarterPackEvent());
            else
                MessageBroker.Default.Publish(new GameEvent.Events.Popup.OpenMessagePopupEvent("No Package Available!"));
        }
    }

    [CreateAssetMenu(fileName = "StarterPackDatabase")]
    public class StarterPackDatabase : ScriptableObject
    {
        [SerializeField] private List<StarterPackItem> listPack;
        [SerializeField] private int lifeTime;

        public List<StarterPackItem> ListPack => listPack;

        /// <summary>
        /// The value is serialized in hours and cast to long before multiplying, so large hour
        /// counts do not overflow int. StarterPackManager adds the result to DateTime tick values.
        /// </summary>
        public long LifeTime => (long) lifeTime * TimeHelper.OneHour;
    }

    [Serializable]
    public class StarterPackItem : IShopItem
    {
        [SerializeField] private int id;
        
        [SerializeField] private MinimalHeroData heroData;
        [SerializeField] private List<ItemIdWithvalue> bonusResource;

        [SerializeField] private int discountValue;
        
        public int Id
        {
            get => id;
            set => id = value;
        }

        public MinimalHeroData HeroData
        {
            get => heroData;
            set => heroData = value;
        }

        public List<ItemIdWithvalue> BonusResource
        {
            get => bonusResource;
            set => bonusResource = value;
        }

        public int DiscountValue
        {
            get => discountValue;
            set => discountValue = value;
        }

        public bool IsAvailable()
        {
            // A pack stays offered only while the player does not own its hero, however that hero
            // was obtained.
            return !HeroManager.Instance.IsContainHero(heroData.id);
        }

        public void OnPurchaseCompleted()
        {
            // StarterPackPanel calls this on purchase result 0, granting the hero and then the
            // bonus items.
            HeroManager.Instance.AddHero(heroData, true);
            InventoryManager.Instance.AddItemList(bonusResource);
        }
    }

    public class StarterPackManager : Singleton<StarterPackManager>
    {
        /// <summary>
        /// Loaded in Start; every method below dereferences it, so calls made before Start runs
        /// meet a null database.
        /// </summary>
        private StarterPackDatabase database;
        private string databasePath = "Data/Sale/StarterPackDatabase";
        
        private bool isDisplayed;
        
        private void Start()
        {
            InitData();
        }

        public void WarmUp()
        {
            
        }
        
        public bool IsDisplayed
        {
            get => isDisplayed;
            set => isDisplayed = value;
        }
        
        private void InitData()
        {
            database = Common.Utilities.Utilities.LoadScriptableObject<StarterPackDatabase>(databasePath);
        }

        public StarterPackItem GetAvailablePack()
        {
            HeroManager _heroManager = HeroManager.Instance;
            PlayerManager _playerManager = PlayerManager.Instance;

            // The persisted id keeps the same pack on show across sessions until its hero is
            // owned.
            int currentPackId = _playerManager.GetDatabase().PlayerResources.currentStarterPackDisplayed;

            StarterPackItem cItem =
                database.ListPack.Find(item => item.Id == currentPackId);

            if (cItem != null && cItem.IsAvailable())
            {
                return cItem;
            }

            // Falls back to list order: with packs 1, 2, 3 and the hero of pack 1 owned, pack 2 is
            // chosen, stored as current and saved. Returns null once every pack's hero is owned.
            foreach (var starterPackItem in database.ListPack)
            {
                if (starterPackItem.IsAvailable())
                {
                    _playerManager.GetDatabase().PlayerResources.currentStarterPackDisplayed = starterPackItem.Id;
                    _playerManager.GetDatabase().SaveData();
                    return starterPackItem;
                }
            }

            return null;
        }

        //Count display
        public void OnPackDisplayed()
        {
            long countDisplay =
                PlayerManager.Instance.GetDatabase().PlayerResources.starterPackDisplayCount; //get old record

            // Once the stored value reaches 3, further calls change nothing and skip the save.
            if (countDisplay < 3) //limit to 3 times
            {
                countDisplay++; //update count time
                PlayerManager.Instance.GetDatabase().PlayerResources.starterPackDisplayCount = (int) countDisplay; //save
                PlayerManager.Instance.GetDatabase().SaveData();
            }
        }

        public bool IsAvaiable()
        {
            PlayerManager _playerManager = PlayerManager.Instance;
            bool isEnable = UnityEngine.RemoteSettings.GetBool("show_starterpack", false); //check on off from remote settings
            // Stored as DateTime ticks; 0 means no window has started yet.
            long startTime = _playerManager.GetDatabase().PlayerResources.starterPackDisplayTime; //get first time display
            long currentTime = DateTime.Now.Ticks;

            // The window opens, and below expires, only while the remote flag is on.
            if (startTime == 0 && isEnable)
            {
                startTime = currentTime;
                _playerManager.GetDatabase().PlayerResources.starterPackDisplayTime = startTime;
                _playerManager.GetDatabase().SaveData();
            }

            long lifeTime = startTime + database.LifeTime;
            // This call also has side effects: it may pick and save a new current pack even when
            // this method returns false.
            StarterPackItem availStarterPack = GetAvailablePack();

            int displayTimeCount = _playerManager.GetDatabase().PlayerResources.starterPackDisplayCount;

            // Each expiry restarts the window at now and raises the count, which GetPriceId uses
            // as the price tier. Example with a 24-hour lifetime: started at T, a check at T+25h
            // moves the count from 0 to 1 and the window start to T+25h. Several missed windows
            // still add only one per check.
            if (isEnable && currentTime > lifeTime) //ahh, expired
            {
                displayTimeCount++; //pretend that we actually display
                _playerManager.GetDatabase().PlayerResources.starterPackDisplayCount = displayTimeCount;
                startTime = currentTime;
                _playerManager.GetDatabase().PlayerResources.starterPackDisplayTime = startTime;
                _playerManager.GetDatabase().SaveData();
            }

            // The pack hides after the fourth expiry (count 4), and for good after purchase, which
            // sets the count to 999.
            return (isEnable && availStarterPack != null && displayTimeCount < 4);
        }

        public long GetRemainTime()
        {
            long startTime = PlayerManager.Instance.GetDatabase().PlayerResources.starterPackDisplayTime;
            long lifeTime = startTime + database.LifeTime;
            // Gives the ticks left in the current window; this goes negative once the window has
            // passed, until IsAvaiable restarts it.
            return lifeTime - DateTime.Now.Ticks;
        }

        public StarerPackPrice GetPriceId()
        {
            PlayerManager _playerManager = PlayerManager.Instance;

            int displayCount = _playerManager.GetDatabase().PlayerResources.starterPackDisplayCount;
            // Tier 0 covers the first window and each expiry moves one tier on, up to the last tier.
            return (StarerPackPrice) Mathf.Min(displayCount, (int) StarerPackPrice.StarterPack3);
        }

        public void OnPackagePurchased()
        {
            // 999 keeps the count check in IsAvaiable false from now on.
            PlayerManager.Instance.GetDatabase().PlayerResources.starterPackDisplayCount = 999;
            PlayerManager.Instance.GetDatabase().SaveData();
        }
    }
    
    public class ShowStarterPackEvent
    {
        
    }

    public class StarterPackPanel : MonoBehaviour, IAPOrder
    {
        [SerializeField] private HeroShowupManager heroShowupManager;
        [SerializeField] private RectTransform container;

        [SerializeField] private GameObject itemPrefab;

        [Space(10)]
        [SerializeField] private Text endTimeText;
        [SerializeField] private Text oldPriceText;
        [SerializeField] private Text newPriceText;
        [SerializeField] private Button btnClose;

        [Space(10)]
        [SerializeField] private String skillPopupPath;
        
        [Space(10)]
        public StarterPackItem item;
        
        private StarterPackManager manager;
        private HeroDatabaseManager heroDatabaseManager;
        private InappPurchaseManager inappPurchaseManager;
        private ItemDatabaseManager itemDatabaseManager;

        private UniRx.CompositeDisposable disposable = new UniRx.CompositeDisposable();

        /// <summary>
        /// Pool of bonus icon views, seeded in Awake from the container's existing children and
        /// grown in Refresh as needed; surplus entries are hidden, not destroyed.
        /// </summary>
        private List<IconVisualForReward> bonusResourceItemVisualList;
        private RectTransform skillPopupRectTransform;
        private HeroSkillPopUp skillPopup;
        private void Awake()
        {
            manager = StarterPackManager.Instance;
            heroDatabaseManager = DatabaseManager.Instance.HeroDatabaseManager;
            inappPurchaseManager = GameSingleton.Instance.InappPurchaseManager;
            itemDatabaseManager = DatabaseManager.Instance.ItemDatabaseManager;
            bonusResourceItemVisualList = container.GetListComponent<IconVisualForReward>();
        }
        
        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(()=>
            {
                btnClose.onClick.Invoke();
            },gameObject);
                        
            UniRx.MessageBroker.Default.Receive<GameEvent.Events.Hero.HeroSkillIconClickedEvent>().Subscribe(OnGetEventShowSkill).AddTo(disposable);
            
            Refresh();
        }

        private void OnDisable()
        {
            disposable.Clear();
        }
        
        private void OnGetEventShowSkill(GameEvent.Events.Hero.HeroSkillIconClickedEvent @event)
        {
            if (skillPopupRectTransform == null)
            {
                // Spawned once and parented under this panel, so later clicks reuse the same
                // popup.
                skillPopupRectTransform = TrashMan.spawn(skillPopupPath).transform.rectTransform();
                skillPopupRectTransform.SetParentAndResetTransform(transform.rectTransform());
                skillPopup = skillPopupRectTransform.GetComponent<HeroSkillPopUp>();
            }
            
            EventDispatcherPortal.ShowUIWithCoverEvent(skillPopupRectTransform, true);

            // The popup content refreshes one frame after it is shown; the timer is added to
            // disposable, so disabling the panel cancels a pending refresh.
            Observable.TimerFrame(1).Subscribe((l =>
            {
                skillPopup.RefreshUi(@event.HeroId, @event.SkillId, @event.SkillLevel);
            })).AddTo(disposable);
            
            // A back-press listener for the popup is registered on every click.
            ApplicationHandler.AddBackPressListenner(() =>
            {
                skillPopup.Close();
            }, skillPopupRectTransform.gameObject);
        }

        private void Refresh()
        {
            // No null check here: the button publishes the show event only when IsAvaiable is
            // true, which requires GetAvailablePack to return a pack.
            item = manager.GetAvailablePack();
            
            var heroData = heroDatabaseManager.GetHero(item.HeroData);
            
            List<BaseItem> heroItems = itemDatabaseManager.GetItemList(item.HeroData.items.ToArray());
            
            heroData.HeroItems = heroItems;
            
            heroShowupManager.CurrentHero = heroData;

            // The hero view's items refresh two frames later; this timer is bound to the component
            // rather than to disposable, so disabling the panel does not cancel it.
            Observable.TimerFrame(2).Subscribe((l =>
            {
                heroShowupManager.RefreshItem(heroItems);
            })).AddTo(this);
            
            var bonusResource = item.BonusResource;
            int bonusResourceCount = bonusResource.Count;
            int currentListCount = bonusResourceItemVisualList.Count;
            
            // Example: with 3 icons and 5 resources, 2 icons are added from itemPrefab; with 5
            // icons and 2 resources, icons 2 to 4 are hidden below.
            if (bonusResourceCount > currentListCount)
            {
                var listAdded = new List<IconVisualForReward>();
                TrashMan.AddMissingItemToList(currentListCount, bonusResourceCount, itemPrefab, container, out listAdded,
                    Vector3.one);
                bonusResourceItemVisualList.AddRange(listAdded);
            }

            for (var index = 0; index < bonusResourceItemVisualList.Count; index++)
            {
                if (index < bonusResourceCount)
                {
                    bonusResourceItemVisualList[index].ShowIcon(bonusResource[index]);
                }

                bonusResourceItemVisualList[index].SetActive(index < bonusResourceCount);
            }

            long endTime = manager.GetRemainTime();

            // Hours and minutes are the parts within the day, not totals, so 50 hours shows as
            // 2d:2h.
            TimeSpan t = TimeSpan.FromTicks(endTime);
            endTimeText.text = string.Format("Close in: {0}d:{1}h:{2}m", t.Days, t.Hours, t.Minutes);

            StarerPackPrice priceId = manager.GetPriceId();
            ProductMetadata product = inappPurchaseManager.GetProductMetadata(priceId);

            if (product != null)
            {
                var price = product.localizedPrice;
                string currSymbol = product.isoCurrencyCode;
                // DiscountValue is a percentage and must stay below 100. Example: price 4.99 at 50
                // gives 4.99 / 50 * 100 = 9.98 as the old price.
                var oldPrice = (price / (100 - item.DiscountValue)) * 100;
                newPriceText.text = String.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", currSymbol, price);
                oldPriceText.text = String.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", currSymbol, oldPrice);
            }
            else
            {
                // Without product metadata, both texts show the same fixed string; the numeric
                // format has no effect on a string argument, so it prints as given.
                newPriceText.text = String.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", "$", "99.99");
                oldPriceText.text = String.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", "$", "99.99");
            }
        }

        public void BuyPack()
        {
            StarerPackPrice priceId = manager.GetPriceId();
            inappPurchaseManager.BuyConsumable(priceId, this);
        }

        public void ClosePanel()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false);
        }

        public void ReceiveResult(int resultCode)
        {
            // Only result 0 grants the pack; other codes leave the panel open. The pack granted is
            // the one chosen at the last Refresh.
            if (resultCode == 0)
            {
                item.OnPurchaseCompleted();
                // The grant makes this pack's hero owned, and this call sets the count to 999,
                // which hides the offer for every remaining pack too.
                manager.OnPackagePurchased();
                ClosePanel();
            }
        }
    }
}
