/*
 * Hero list in the arena shop. Awake takes the hero entries from ArenaManager's shop database and
 * grows the slot pool to match. Every enable, and every RefreshArenaShopEvent while enabled,
 * assigns entries to slots in order, refreshes them, hides spare slots and recomputes the scroll
 * size. The subscription is cleared on disable.
 */
using System.Collections.Generic;
using Arena_System.Data;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using UIControlder;
using Database;
using Hero.Manager;

using UnityEngine;
using UnityEngine.UI;

using UniRx;
namespace Arena_System.Ui.Shop {
	public class ArenaShopHeroPanelManager : MonoBehaviour {

		[SerializeField] RectTransform container;

		[SerializeField] GameObject slotPrefab;

		[SerializeField] UpdateScrollSize scrollSizeUpdate;

		List<ArenaShopHeroSlotUi> listSlotUi;

		List<ArenaShopHeroItem> listHeroData;

		#region Unity Methods

		CompositeDisposable disposable = new CompositeDisposable ();

		void Awake () {
			// Holds a reference to the database list, so the entries are read again on each
			// refresh.
			listHeroData = Singleton<ArenaManager>.Instance.ArenaShopDatabase.ListHeroData;
			listSlotUi = container.GetListComponent<ArenaShopHeroSlotUi> ();
			AddMissingSlotUi ();
		}

		/// <summary>
		/// The pool only grows. With 2 existing slots and 5 heroes, TrashMan adds 3 slots from
		/// slotPrefab under container.
		/// </summary>
		private void AddMissingSlotUi () {
			int currentQuantity = listSlotUi.Count;
			int needQuantity = listHeroData.Count;
			if (needQuantity > currentQuantity) {
				List<ArenaShopHeroSlotUi> uisAdded;
				TrashMan.AddMissingItemToList (currentQuantity, needQuantity, slotPrefab, container, out uisAdded, Vector3.one);
				listSlotUi.AddRange (uisAdded);
			}
		}

		private void OnEnable () {
			RefreshUi ();
			// The first draw happens before subscribing, and later redraws come only from shop
			// refresh events.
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

		void RefreshUi () {
			int needShowQuantity = listHeroData.Count;
			for (int i = 0; i < listSlotUi.Count; i++) {
				if (i < needShowQuantity) {
					// Data is assigned before Refresh, because Refresh reads heroSlotData.
					listSlotUi[i].heroSlotData = listHeroData[i];
					listSlotUi[i].Refresh ();
				}
				listSlotUi[i].SetActive (i < needShowQuantity);
			}
			// Runs after the activation changes, so the layout measures only visible slots.
			scrollSizeUpdate.UpdateHorizontalLayout ();
		}
	}
}
