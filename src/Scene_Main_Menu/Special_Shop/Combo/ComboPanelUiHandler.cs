/*
 * Panel for buying hero combo packs. It pages through the ComboList of a ShopComboItemData asset
 * and shows each combo's hero, items, bonuses and prices. On enable it selects the first combo
 * whose hero the player lacks and refreshes one frame later. Next and Prev move the index, and
 * each move calls Refresh. Buy checks inventory space and then starts a non-consumable store
 * purchase, with this panel as the result receiver. A success code refreshes the panel again.
 */
namespace Scene_Main_Menu.Special_Shop.Combo
{
    using Common.Utilities;
    using Database;
    using GameEvent.Events.Reward;
    using global::Hero.Manager;
    using Inventory.LogicManger;
    using Inventory.Models;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    /// <summary>
    /// Plain event class carrying a combo id.
    /// </summary>
    public class ShowHeroSalePopupEvent
    {
        public Scene_Main_Menu.Special_Shop.Data.ComboId id;
        public ShowHeroSalePopupEvent(Scene_Main_Menu.Special_Shop.Data.ComboId id) {
            this.id = id;
        }
    }
    public class ComboPanelUiHandler : MonoBehaviour, IAPOrder
    {
        [SerializeField]
        private global::Hero.UI_Controler.HeroShowupManager heroShowup;
        
        [SerializeField]
        private ComboBonusResourceHandler bonusUiHanlder;
        [SerializeField]
        private Button btnNext;
        [SerializeField]
        private Button btnPrev;
        [SerializeField]
        private Scene_Main_Menu.Special_Shop.Data.ShopComboItemData data;
        [SerializeField]
        private Button btnBuy;
        [SerializeField]
        private Text oldPriceText;
        [SerializeField]
        private Text newpriceText;
        [SerializeField]
        private Text saleOffValueTitle;
        private ItemDatabaseManager itemDatabaseManager;
        private HeroDatabaseManager heroDatabaseManager;
        /// <summary>
        /// Index into data.ComboList. It stays within 0 to totalCombo - 1 because OnEnable, Next
        /// and Prev are the only places that change it internally.
        /// </summary>
        private int currentCombo;
        /// <summary>
        /// Cached once in Awake, so entries added to ComboList later are not reachable through
        /// Next.
        /// </summary>
        private int totalCombo;
        private Scene_Main_Menu.Special_Shop.Data.ComboItem currentComboData;
        private Services.InappPurchaseManager inappPurchaseManager;

        public int CurrentCombo
        {
            get
            {
                return currentCombo;
            }

            set
            {
                this.currentCombo = value;
            }
        }

        private void Awake()
        {
            this.itemDatabaseManager = DatabaseManager.Instance.ItemDatabaseManager;
            this.heroDatabaseManager = DatabaseManager.Instance.HeroDatabaseManager;
            this.inappPurchaseManager = GameSingleton.Instance.InappPurchaseManager;
            totalCombo = data.ComboList.Count;
            // The buy listener is added once in Awake rather than in OnEnable, so re-enabling the
            // panel does not stack handlers.
            this.btnBuy.onClick.AddListener(Buy);
        }
        public void Close() {
            GameEvent.EventDispatcherPortal.ShowUIWithCoverEvent(this.transform.rectTransform(), false, true, 230);
        }
        /// <summary>
        /// Refresh is deferred one frame with a UniRx frame timer. AddTo(this) ties the
        /// subscription to this component's lifetime.
        /// </summary>
        private void OnEnable()
        {
            currentCombo = InitStatCombo();
            Observable.TimerFrame(1, FrameCountType.Update).Subscribe(l => Refresh()).AddTo(this);
        }

        /// <summary>
        /// Returns the first combo whose hero is not owned, or 0 when all are owned. Owning the
        /// heroes of combos 0 and 1 but not 2 yields 2.
        /// </summary>
        int InitStatCombo() {
            var heroMgr = Common.Utilities.Singleton<HeroManager>.Instance;
            for (var i = 0; i < data.ComboList.Count; i++) {
                var combo = data.ComboList[i];
                if(heroMgr.IsContainHero(combo.HeroId) == false) {
                    return i;
                }
            }
            return 0;
        }
        private void Refresh()
        {
            var heroManager = Common.Utilities.Singleton<HeroManager>.Instance;
            currentComboData = data.ComboList[currentCombo];

            // A combo whose hero is already owned cannot be bought again from this panel.
            btnBuy.interactable = heroManager.IsContainHero(currentComboData.HeroId) == false;

            var currentItemList = this.itemDatabaseManager.GetItemList(currentComboData.Items.ToArray());
            var currentHero = heroDatabaseManager.GetHero(currentComboData.HeroId, currentComboData.Star, currentComboData.Level, currentItemList, skillLevel: currentComboData.SkillLevels);
            heroShowup.CurrentHero = currentHero;
            // Items are applied two frames after the hero is set on the showup manager.
            Observable.TimerFrame(2, FrameCountType.Update).Subscribe(l => {
                heroShowup.RefreshItem(currentItemList);
            }).AddTo(this);
            bonusUiHanlder.Refresh(currentComboData.BonusResources, data);
            // Next is disabled on the last combo and Prev on the first, matching the bounds
            // checked in Next and Prev.
            this.btnNext.interactable = currentCombo < totalCombo - 1;
            this.btnPrev.interactable = currentCombo > 0;
            saleOffValueTitle.text = string.Format(GameSettingManager.GetString("saleoffcombo"), currentComboData.SaleOffValue);
            var productMetadata = this.inappPurchaseManager.GetProductMetadata(currentComboData.Id);
            // Without store metadata, both price texts keep whatever they showed before.
            if (productMetadata != null)
            {
                var price = productMetadata.localizedPrice;
                var localizeCurrency = productMetadata.isoCurrencyCode;
                // Rebuilds the pre-sale price from the sale percentage: 4.99 at 50 percent off
                // gives 4.99 / 50 * 100 = 9.98. SaleOffValue must stay below 100.
                var oldPrice = price / (100 - currentComboData.SaleOffValue) * 100;
                // InvariantCulture fixes the separators as "," and "." on every device. The format
                // drops trailing zeros, so 5.00 prints as "USD 5" for a USD product.
                var newPriceText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:#,#.##}", localizeCurrency, price);
                var oldPriceText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:#,#.##}", localizeCurrency, oldPrice);
                this.oldPriceText.text = oldPriceText;
                this.newpriceText.text = newPriceText;
            }
        }
        private void Buy()
        {
            var inventoryManager = Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance;
            // SpaceInInventory counts the combo items the inventory manager recognises. The store
            // purchase starts only when that many slots are not reported full.
            if (inventoryManager.IsInventoryFull(currentComboData.SpaceInInventory(), true) == false)
            {
                inappPurchaseManager.BuyNonConsumable(currentComboData.Id, this, currentComboData);
            }
        }

        public void Next()
        {
            if (currentCombo < totalCombo - 1)
            {
                currentCombo++;
                Refresh();
            }

        }

        public void Prev()
        {
            if (currentCombo > 0)
            {
                currentCombo--;
                Refresh();
            }
        }

        /// <summary>
        /// On code 0 the panel refreshes, which re-checks hero ownership for the buy button. Other
        /// codes leave it unchanged.
        /// </summary>
        public void ReceiveResult(int resultCode)
        {
            if(resultCode == 0)
            {
                this.Refresh();
            } 
        }
    }
}
