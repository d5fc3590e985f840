/*
 * Renders one resource-shop card from ItemData and starts its purchase. Refresh must run after
 * ItemData is set. It fills the price, the remaining buy count for stamina and power, the amount,
 * the base and bonus split, the sale badge, and the type's icon and colors. The buy button
 * publishes ShowPopupConfirmBuyResource for gem-priced items, which HeroShopPopupManager turns
 * into a confirmation popup. Other items go straight to a consumable in-app purchase.
 */
using System;
using System.Globalization;
using Common.Utilities;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Common;
using Inventory.LogicManger;
using PlayerData;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Scene_Main_Menu.Special_Shop.ResourceShops
{
    public class ResourceCardUi : MonoBehaviour
    {
        [SerializeField] private Image img;
        [SerializeField] private Image imgGem;
        [SerializeField] private Image imgIconG;
        [SerializeField] private Text value;
        [SerializeField] private Text priceText;
        [SerializeField] private Text remainBuyTime;
        [SerializeField] private Button btnBuy;
        /// <summary>
        /// SetIconNColor indexes textColor up to 2 and iconG up to 3, so these arrays need at least
        /// 3 and 4 entries.
        /// </summary>
        [SerializeField] private Color[] textColor;
        [SerializeField] private Sprite[] iconG;
        [SerializeField] private Text baseValueText;
        [SerializeField] private Text bonusValueText;
        [SerializeField] private GameObject bonusObj;
        [SerializeField] private GameObject benifitObj;
        [SerializeField] private Image iconBonusResource;
        [Space(10)] [SerializeField] private Text oldPriceText;
        [SerializeField] private Text salevalueText;
        /// <summary>
        /// Assigned by ResourceShopUiHandler right before each Refresh.
        /// </summary>
        [HideInInspector] public ResourceShopItem ItemData;
        private ItemDatabaseManager itemDatabaseManager;

        private void Awake()
        {
            // ItemData is read at click time, so the listener added once in Awake follows
            // whichever item was assigned last.
            btnBuy.onClick.AddListener(() =>
            {
                if (ItemData.PaymentType == PaymentType.Gem)
                {
                    MessageBroker.Default.Publish(new ShowPopupConfirmBuyResource(ItemData));
                }
                else
                {
                    GameSingleton.Instance.InappPurchaseManager.BuyConsumable(ItemData.Id,null, ItemData);
                }
            });
        }

        public void Refresh()
        {
            imgGem.gameObject.SetActive(ItemData.PaymentType == PaymentType.Gem);
            if (ItemData.PaymentType == PaymentType.Gem)
            {
                // Concatenating with an empty string turns PayValue into its text, e.g. 500
                // becomes "500".
                priceText.text = string.Concat(ItemData.PayValue, string.Empty);
            }
            else
            {
                // Non-gem price text, overwritten further down whenever store metadata exists for
                // ItemData.Id.
                priceText.text = "$99.99";
            }
            // Stamina and Power are limited by their Demi counters. With DemiStamina at 3, the
            // card shows "3/10" and can be bought; at 0 or below the button is disabled.
            if (ItemData.Type == PlayerResourceType.Stamina || ItemData.Type == PlayerResourceType.Power)
            {
                PlayerResourceType demitype = ItemData.Type == PlayerResourceType.Stamina
                    ? PlayerResourceType.DemiStamina
                    : PlayerResourceType.DemiPower;
                
                remainBuyTime.gameObject.SetActive(true);
                var remain = Singleton<PlayerManager>.Instance.GetValue(demitype);

                btnBuy.interactable = remain > 0;
                remainBuyTime.text = string.Format("{0}/{1}", remain,
                    10);
            }
            else
            {
                btnBuy.interactable = true;
                remainBuyTime.gameObject.SetActive(false);
            }
            img.sprite = ItemData.ItemImg;
            img.SetNativeSize();
            value.text = string.Format("+{0:N0}", ItemData.Value);

            // Applies only when both base and bonus are positive, e.g. base 1000 and bonus 200
            // show "1,000" and "+200" (N0 grouping follows the current culture).
            if (ItemData.BaseValue > 0 && ItemData.BonusValue > 0)
            {
                baseValueText.text = string.Format("{0:N0}", ItemData.BaseValue);
                bonusValueText.text = string.Format("+{0:N0}", ItemData.BonusValue);
                var totalGem = ItemData.BaseValue + ItemData.BonusValue;
                var totalPercent = (float) ItemData.BonusValue / ItemData.BaseValue * 100;
            }
            
            bonusObj.SetActive(ItemData.BaseValue > 0 && ItemData.BonusValue > 0);
            benifitObj.SetActive(ItemData.BaseValue > 0 && ItemData.BonusValue > 0);
            SetIconNColor();
            // The sale badge's parent is shown only when SaleValue is above 0, though its text is
            // written either way.
            salevalueText.transform.parent.gameObject.SetActive(ItemData.SaleValue > 0);
            salevalueText.text = string.Format("-{0}%", ItemData.SaleValue);
            
            var metaData = GameSingleton.Instance.InappPurchaseManager.GetProductMetadata(ItemData.Id);
            // The struck-out old price needs both store metadata and a sale.
            oldPriceText.gameObject.SetActive(metaData != null && ItemData.SaleValue > 0);

            if (metaData != null)
            {
                var priceValue = metaData.localizedPrice;
                var currency = metaData.isoCurrencyCode;
                // Recovers the pre-sale price from the discounted store price: 4.99 with SaleValue
                // 50 gives 4.99 / 50 * 100 = 9.98.
                var oldPrice = priceValue / (100 - ItemData.SaleValue) * 100;
                // The invariant culture with "#,#.##" gives e.g. "USD 9.98" or "USD 1,234.5",
                // independent of device locale.
                var newPriceString = string.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", currency,
                    priceValue);
                var oldPriceString = string.Format(CultureInfo.InvariantCulture, "{0} {1:#,#.##}", currency,
                    oldPrice);
                // Runs for any payment type whenever metadata exists, so it also replaces a gem
                // price set above.
                priceText.text =newPriceString;
                oldPriceText.text = oldPriceString;
            }
            

        }

        /// <summary>
        /// Maps the resource type to color and sprite indexes: Gold 2/1, Gem 1/0, Stamina 0/2,
        /// Power 0/3. Any other type throws, which aborts Refresh after its earlier steps have
        /// already run.
        /// </summary>
        private void SetIconNColor()
        {
            var type = ItemData.Type;
            var colorIndex = 0;
            var spriteIndex = 0;
            switch (type)
            {
                case PlayerResourceType.Gold:
                    colorIndex = 2;
                    spriteIndex = 1;
                    break;
                case PlayerResourceType.Gem:
                    colorIndex = 1;
                    spriteIndex = 0;
                    break;
                case PlayerResourceType.Stamina:
                    colorIndex = 0;
                    spriteIndex = 2;
                    break;
                case PlayerResourceType.Power:
                    colorIndex = 0;
                    spriteIndex = 3;
                    break;
                default: throw new ArgumentOutOfRangeException();
            }

            value.color = textColor[colorIndex];
            imgIconG.sprite = iconG[spriteIndex];
            iconBonusResource.sprite = iconG[spriteIndex];
            bonusValueText.color = textColor[colorIndex];
            baseValueText.color = textColor[colorIndex];
        }
    }
}
