/*
 * Item list in the arena shop, following the hero panel's pattern. Awake takes the items from
 * ArenaManager's shop database and grows the slot pool. Each enable and each RefreshArenaShopEvent
 * assigns items to slots in order, refreshes them and hides spares. Afterwards the horizontal
 * scroll size is updated. The subscription is cleared on disable.
 */
using System.Collections.Generic;
using Arena_System.Data;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using UIControlder;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


namespace Arena_System.Ui.Shop {
	public class ArenaShopItemPanelManager : MonoBehaviour {

		[SerializeField] RectTransform container;

		[SerializeField] GameObject itemSlotPrefab;

		[SerializeField] UpdateScrollSize updateScrollSize;

		List<ArenaShopItemSlotUi> listSlotUi;

		/// <summary>
		/// Public but hidden in the Inspector, and Awake replaces it with the database list.
		/// </summary>
		[HideInInspector] public List<ArenaShopItem> listItemData;

		#region Unity Methods

		CompositeDisposable disposable = new CompositeDisposable ();
		void Awake () {
			listSlotUi = container.GetListComponent<ArenaShopItemSlotUi> ();
			listItemData = Singleton<ArenaManager>.Instance.ArenaShopDatabase.ListItemData;
			AddMissingSlotUi ();
		}

		/// <summary>
		/// The pool only grows. With 4 slots and 6 items, two slots come from itemSlotPrefab.
		/// </summary>
		private void AddMissingSlotUi () {
			int currentQuantity = listSlotUi.Count;
			int needQuantity = listItemData.Count;
			if (needQuantity > currentQuantity) {
				List<ArenaShopItemSlotUi> uisAdded;
				TrashMan.AddMissingItemToList (currentQuantity, needQuantity, itemSlotPrefab, container, out uisAdded, Vector3.one);
				listSlotUi.AddRange (uisAdded);
			}
		}

		/// <summary>
		/// Draws first, then redraws on each shop refresh event until disabled.
		/// </summary>
		private void OnEnable () {
			RefreshUi ();
			MessageBroker.Default.Receive<RefreshArenaShopEvent> ()
				.Subscribe ((RefreshArenaShopEvent @event) => {
					RefreshUi ();
				})
				.AddTo (disposable);
		}

		private void OnDisable () {
			disposable.Clear ();
		}

		#endregion

		/// <summary>
		/// itemData is assigned before each slot's RefreshUi, which reads it.
		/// </summary>
		public void RefreshUi () {
			int needShowQuantity = listItemData.Count;
			for (int i = 0; i < listSlotUi.Count; i++) {
				if (i < needShowQuantity) {
					listSlotUi[i].itemData = listItemData[i];
					listSlotUi[i].RefreshUi ();
				}
				listSlotUi[i].SetActive (i < needShowQuantity);
			}
			// Called after the slots are activated or hidden, so the size reflects the final set.
			updateScrollSize.UpdateSizeHorizontalLayout (false);
		}
	}
}
