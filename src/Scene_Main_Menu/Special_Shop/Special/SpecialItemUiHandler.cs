/*
 * One card in the special shop list, showing a pack's icon, name, remaining purchases, sale badge
 * and price. SpecialPanelUiHandler calls Refresh with the pack and its buy count, and the card
 * keeps the pack for its two buttons. Tapping the card opens the detail popup through a message
 * while the pack is in stock, or shows a toast otherwise, and logs the view either way. The buy
 * button starts the purchase directly, with no result callback.
 */
namespace Scene_Main_Menu.Special_Shop.Special
{
    using Common.Utilities;
    using Database;
    using GameEvent;
    using GameEvent.Events.HeroShop;
    using GameEvent.Events.Popup;
    using Managers.Inventory;
    using Scene_Main_Menu.Special_Shop.Data;
    using System.Globalization;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using Debug = UnityEngine.Debug;

    public class SpecialItemUiHandler : MonoBehaviour
    {
        [SerializeField]
        private Image packImage;
        [SerializeField]
        private Text packName;

        [SerializeField]
        private Text priceText;

        [SerializeField]
        private Text buyCount;

        [SerializeField]
        private Button clickRect;

        [SerializeField]
        private Button btnBuy;

        [Space(10)]
        [SerializeField]
        private Text oldPriceText;

        [SerializeField]
        private Text saleValueText;

        /// <summary>
        /// Set by Refresh and read by both button handlers.
        /// </summary>
        private SpecialItem pack;

        // Use this for initialization
        private void Awake()
        {
            this.clickRect.onClick.AddListener(this.OnItemClicked);
            this.btnBuy.onClick.AddListener(this.PurchasePack);
        }

        public void Refresh(SpecialItem pack, int bought = 0)
        {
            this.pack = pack;
            packImage.sprite = this.pack.packIcon;
            this.packImage.SetNativeSize();
            this.packName.text = GameSettingManager.GetString(this.pack.packname);
            // Shows what is left over the maximum, e.g. max 3 with 1 bought gives "2/3"; a maximum
            // of 0 or less shows no text.
            this.buyCount.text = this.pack.maxBuyCount > 0 ? string.Format("{0}/{1}", this.pack.maxBuyCount - bought, this.pack.maxBuyCount) : string.Empty;
            // The buy button is disabled only when the bought count equals the maximum exactly.
            if (this.pack.maxBuyCount == bought)
            {
                this.btnBuy.interactable = false;
            }
            // Sale?
            this.saleValueText.transform.parent.gameObject.SetActive(this.pack.SaleValue > 0);
            // The badge's parent is hidden when SaleValue is 0 or less, so this text only shows
            // for a positive sale.
            this.saleValueText.text = string.Format("-{0}%", this.pack.SaleValue);
            // Price
            var productMetadata = GameSingleton.Instance.InappPurchaseManager.GetProductMetadata(this.pack.packId);
            if (productMetadata != null)
            {
                var localizedPrice = productMetadata.localizedPrice;
                var isoCurrencyCode = productMetadata.isoCurrencyCode;
                // Recovers the pre-sale price from the sale percent: a price of 7.5 with SaleValue
                // 25 gives 7.5 / 75 * 100 = 10.
                var oldPrice = localizedPrice / (100 - this.pack.SaleValue) * 100;
                // Invariant culture with "#,#.##" gives comma grouping and at most two decimals
                // after the currency code, e.g. "USD 1,234.5".
                var localizedPriceString = string.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", isoCurrencyCode, localizedPrice);
                var localizedOldPriceString = string.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", isoCurrencyCode, oldPrice);
                this.priceText.text = localizedPriceString;
                this.oldPriceText.text = this.pack.SaleValue > 0 ? localizedOldPriceString : string.Empty;
            }
            else
            {
                // Without store metadata, a fixed price text is shown and the old price is hidden.
                this.priceText.text = "$99.99";
                this.oldPriceText.text = string.Empty;
            }
        }

        private void PurchasePack()
        {
            // When the inventory is full nothing happens, and no alert is shown, unlike in the
            // detail popup.
            if (!Singleton<InventoryManager>.Instance.IsInventoryFull(this.pack.SpaceInInventory()))
            {
                GameSingleton.Instance.InappPurchaseManager.BuyConsumable(this.pack.packId, null, this.pack);
            }
        }

        private void OnItemClicked()
        {
            if (this.IsAvailableToBuy())
            {
                MessageBroker.Default.Publish(new ShowPanelDetailItemSpecialEvent(this.pack));
            }
            else
            {
                EventDispatcherPortal.Dispatch<ShowToastEvent>(new ShowToastEvent("This package has been out of stock!"));
            }

            AnalyticsManager.LogViewSpecialIAPPackage(pack.packname);

        }

        private bool IsAvailableToBuy()
        {
            // A negative maxBuyCount means unlimited; otherwise the pack is available only while
            // bought < max, so max 3 with 3 bought is out of stock.
            if(pack.maxBuyCount < 0) // Unlimited
            {
                return true;
            }

            if (Singleton<DatabaseManager>.Instance.PlayerDatabaseManager.PlayerResources.GetPackageBuyCount(this.pack.packId) < this.pack.maxBuyCount) // Available buy
            {
                return true;
            }

            return false;
        }
    }
}
