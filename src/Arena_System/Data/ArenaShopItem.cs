/*
 * Sells one item from the item database for medals. RequestPurchaseItem checks availability, asks
 * PvPManager to spend the price and shows loading. The server's reply reaches ArenaManager, which
 * calls OnItemPurchase on the item it saved from the confirm popup event. OnItemPurchase then
 * either extends a buff through ArenaManager or adds the item to the inventory, and publishes
 * events that show the reward popup and refresh the shop.
 */
using Arena_System.Logic;
using Arena_System.Ui.BuffBar;
using Arena_System.Ui.Shop;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events.Common;
using GameEvent.Events.Popup;
using Inventory.LogicManger;
using Inventory.Models;
using Managers.Inventory;
using UniRx;
using UnityEngine;

namespace Arena_System.Data
{
    [System.Serializable]
    public class ArenaShopItem : BaseArenaShopItem
    {
        [SerializeField] private Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue itemData;
        /// <summary>
        /// Filled lazily by GetDisplayName and GetDetail; the purchase methods use a local of the
        /// same name, so they neither set nor read this field.
        /// </summary>
        private ItemDatabaseManager itemDatabaseManager;
        public Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue ItemData
        {
            get => itemData;
            set => itemData = value;
        }


        /// <summary>
        /// Only sends the medal request. The purchase completes only if ArenaManager already holds
        /// this item as pending, so the confirm popup event must have been published with it first.
        /// </summary>
        public override void RequestPurchaseItem()
        {
            if (IsAvaiable(true))
            {
                var pvpManager = GameSingleton.Instance.PvpManager;
                pvpManager.RequestUserMedals(price);
                MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.ShowLoading));
            }
        }

        public override void OnItemPurchase()
        {
            MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.HideLoading));
            var itemDatabaseManager = DatabaseManager.Instance.ItemDatabaseManager;
            var itemData = itemDatabaseManager.GetItemById(ItemData.ItemId);

            // Buff items grant no inventory item: their duration is added to the buff's end time
            // on the server clock, and ItemBuffPurchaseedEvent lets buff displays refresh.
            if (itemData is ArenaBuffItem)
            {
                var buffItem = itemData as ArenaBuffItem;
                var buff = buffItem.BuffType;
                ArenaManager.Instance.AddBuffTime(buff, buffItem.BuffDuration);
                MessageBroker.Default.Publish<ItemBuffPurchaseedEvent>(new ItemBuffPurchaseedEvent());
            }
            else
            {
                InventoryManager.Instance.AddItem(ItemData.ItemId, ItemData.ItemValue);
            }

            //show popup
            MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event(ItemData));
            MessageBroker.Default.Publish(new RefreshArenaShopEvent());
            MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.HideLoading));
        }

        public override bool IsAvaiable(bool showMessage = false)
        {
            var pvpManager = GameSingleton.Instance.PvpManager;
            if (pvpManager.IsEnoughMedal(price))
            {
                var itemDatabaseManager = DatabaseManager.Instance.ItemDatabaseManager;
                var itemData = itemDatabaseManager.GetItemById(ItemData.ItemId);
                // Buff items need only enough medals; any other item also needs room in the
                // inventory for ItemValue.
                if (itemData is ArenaBuffItem)
                {
                    return true;
                }

                return !InventoryManager.Instance.IsInventoryFull(ItemData.ItemValue);
            }
            else
            {
                if (showMessage)
                {
                    MessageBroker.Default.Publish(new OpenMessagePopupEvent("You need more Medal of Honor"));
                }

                return false;
            }
        }

        public override string GetDisplayName()
        {
            if (itemDatabaseManager == null)
                itemDatabaseManager = DatabaseManager.Instance.ItemDatabaseManager;
            var itemInfo = itemDatabaseManager.GetItemById(itemData.ItemId);
            return itemInfo.GetDisplayName();
        }

        public override string GetDetail()
        {
            if (itemDatabaseManager == null)
                itemDatabaseManager = DatabaseManager.Instance.ItemDatabaseManager;
            var itemInfo = itemDatabaseManager.GetItemById(itemData.ItemId);
            return itemInfo.GetShopDetail();
        }
    }
}
