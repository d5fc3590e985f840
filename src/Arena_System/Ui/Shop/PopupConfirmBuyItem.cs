/*
 * Confirmation popup for a single arena shop purchase. RefreshUi fills the name, detail, price and
 * icon from the assigned shopItem, so shopItem must be set first. The shop panel sets it on each
 * message. Confirming asks that item to request its purchase before the base popup handling runs.
 */
using Arena_System.Data;
using Common.UI.Popup;
using Inventory.LogicManger;
using Inventory.UIControler;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui.Shop
{
    public class PopupConfirmBuyItem : BasePopupUi
    {
        [SerializeField]private Text nameText;
        [SerializeField]private Text detailText;
        [SerializeField]private Text priceText;
        [SerializeField] private IconVisualForReward iconVisual;

        public BaseArenaShopItem shopItem;
        private ItemDatabaseManager itemDatabaseManager;
        

        protected override void OnConfirmClicked() {
            // The purchase request is made before the base confirm handling.
            shopItem.RequestPurchaseItem();
            base.OnConfirmClicked();
        }

        public void RefreshUi() {
            // Confirm stays disabled while the item reports it is not available, so the purchase
            // cannot be requested.
            btnConfirm.interactable = shopItem.IsAvaiable(false);
            nameText.text = shopItem.GetDisplayName();
            detailText.text = shopItem.GetDetail();
            priceText.text = shopItem.Price+"";

            // The icon is chosen by concrete type: a shop item shows its item id, and a hero item
            // shows its hero id. Any other subtype leaves the icon from the previous item.
            if (shopItem is ArenaShopItem )
            {
                var si = (ArenaShopItem) shopItem;
                iconVisual.ShowIcon(si.ItemData.ItemId);
            }
            else if (shopItem is ArenaShopHeroItem)
            {
                var si = (ArenaShopHeroItem) shopItem;
                iconVisual.ShowIcon(si.HeroData.id,1,1);
            }

        }
    }
}
