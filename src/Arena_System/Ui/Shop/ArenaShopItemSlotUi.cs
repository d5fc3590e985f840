/*
 * One arena shop item slot. It looks up the inventory item by id for the name and description,
 * then shows the price and an icon with the entry's value. Buying only publishes
 * ShowPopupConfirmBuyArenaItem with the shop entry, so a listener handles the purchase.
 */
using Arena_System.Data;
using Common.Utilities;
using Database;
using Inventory.LogicManger;
using Inventory.UIControler;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui.Shop {
	public class ArenaShopItemSlotUi : MonoBehaviour {
		[SerializeField] IconVisualForReward iconVisual;

		[SerializeField] Text itemNameText;

		[SerializeField] Text itemDesText;

		[SerializeField] Text itemPriceText;

		/// <summary>
		/// Set by ArenaShopItemPanelManager before RefreshUi is called.
		/// </summary>
		[HideInInspector] public ArenaShopItem itemData;
		ItemDatabaseManager itemDatabaseManager;

		public void RefreshUi () {
			if (itemDatabaseManager == null) {
				itemDatabaseManager = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
			}

			// The local itemdata is the inventory item, and the field itemData is the shop entry;
			// they differ only in case.
			Inventory.Models.BaseItem itemdata = itemDatabaseManager.GetItemById (itemData.ItemData.ItemId);
			itemNameText.text = itemdata.GetDisplayName ();
			itemDesText.text = itemdata.GetDetailString ();
			// Plain conversion with no grouping, unlike the hero slot's N0 price.
			itemPriceText.text = itemData.Price + string.Empty;
			iconVisual.ShowIcon (itemData.ItemData.ItemId, itemData.ItemData.ItemValue);
		}

		public void SetActive (bool active = true) {
			gameObject.SetActive (active);
		}

		public void BuyItem () {
			MessageBroker.Default.Publish (
				new ShowPopupConfirmBuyArenaItem () {
					item = itemData
				}
			);
		}

		public void ShowItemInfo () {

		}
	}
}
