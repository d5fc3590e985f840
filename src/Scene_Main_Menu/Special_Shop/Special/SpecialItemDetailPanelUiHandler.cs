/*
 * Shows a special pack's contents and price in a popup and runs its in-app purchase. Refresh
 * stores the pack, grows the pool of item rows to fit its item list, hides every row, then fills
 * and shows one row per item, with a localized name from the item database, before resizing the
 * scroll area. The buy button checks inventory space first and passes this object as the purchase
 * callback. On result code 0, ReceiveResult records the purchase, closes the popup and asks a
 * SpecialPanelUiHandler in the scene to refresh its remaining-buy counts.
 */
namespace Scene_Main_Menu.Special_Shop.Special
{
    using Common.Utilities;
    using Database;
    using DG.Tweening;
    using GameEvent;
    using GameEvent.Events.HeroShop;
    using GameEvent.Events.Popup;
    using Managers.Inventory;
    using System.Collections.Generic;
    using UIControlder;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class SpecialItemDetailPanelUiHandler : MonoBehaviour, IAPOrder
    {
        [SerializeField]
        private Text packName;
        [SerializeField]
        private Text priceText;
        [SerializeField]
        private RectTransform container;
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Button buyButton;
        [SerializeField]
        private GameObject linePrefab;
        [SerializeField]
        private UpdateScrollSize updateScrollSize;

        /// <summary>
        /// The pack from the last Refresh; BuyItem and ReceiveResult both read it, so Refresh has
        /// to run before the buy button is used.
        /// </summary>
        [SerializeField]
        private Scene_Main_Menu.Special_Shop.Data.SpecialItem pack;

        /// <summary>
        /// Row pool reused across Refresh calls; rows are only ever added to it, never removed.
        /// </summary>
        [SerializeField]
        private List<SpecialPanelItemUiHandler> listItem = new List<SpecialPanelItemUiHandler>();

        // Use this for initialization
        void Awake()
        {
            buyButton.onClick.AddListener(this.BuyItem);
            closeButton.onClick.AddListener(() => {
                this.ClosePopup();
            });
        }

        public void Refresh(Scene_Main_Menu.Special_Shop.Data.SpecialItem pack)
        {
            this.pack = pack;
            this.packName.text = GameSettingManager.GetString(pack.packname);
            var localData = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;

            List<SpecialPanelItemUiHandler> list;
            // The rows returned in list are appended to the pool before any are indexed, so
            // listItem[i] below has to exist for every item in the pack.
            TrashMan.AddMissingItemToList(listItem.Count, this.pack.itemList.Count, this.linePrefab, this.container, out list, Vector3.one);
            listItem.AddRange(list);
            // Hides all rows so that rows left over from a larger earlier pack stay hidden; only
            // the first itemList.Count rows are shown again.
            Clear();
            for (int i = 0; i < pack.itemList.Count; i++)
            {
                var itemData = pack.itemList[i];
                this.listItem[i].gameObject.SetActive(true);
                this.listItem[i].Refresh(itemData, GameSettingManager.GetString(localData.GetItemById(itemData.ItemId).ItemName));
            }

            this.priceText.text = GameSingleton.Instance.InappPurchaseManager.GetLocalizePriceString(pack.packId);

            this.updateScrollSize.UpdateSizeVerticalLayout();

        }

        private void Clear()
        {
            foreach (var item in listItem)
            {
                item.gameObject.SetActive(false);
            }
        }

        private void BuyItem()
        {
            // When the inventory lacks the space the pack needs, an alert popup is published and
            // no purchase starts.
            var isFull = Singleton<InventoryManager>.Instance.IsInventoryFull(this.pack.SpaceInInventory());
            if (isFull)
            {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent(GameSettingManager.GetString("Inventory Full Alert")));
                return;
            }

            // Passing this as the order makes the store report back through ReceiveResult.
            GameSingleton.Instance.InappPurchaseManager.BuyConsumable(this.pack.packId, this, this.pack);
        }

        private void ClosePopup()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, true, 230f);
        }

        public void ReceiveResult(int resultCode)
        {
            // Any other code leaves the popup open and records nothing.
            if (resultCode == 0) // Success
            {
                Singleton<DatabaseManager>.Instance.PlayerDatabaseManager.PlayerResources.BuyOneMoreSpecialPack(this.pack.packId);

                this.ClosePopup();

                // If no such panel is found, the buy counts shown on the list are not refreshed
                // here.
                var panel = FindObjectOfType<SpecialPanelUiHandler>();
                if (panel != null)
                {
                    panel.RefreshBuyCount();
                }
            }
        }
    }
}
