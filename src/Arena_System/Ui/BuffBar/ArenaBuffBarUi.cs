/*
 * Keeps a row of icons in step with ArenaManager's list of active buffs, growing the icon pool
 * when needed. It shows BuffDetailPopup while an icon is held. While enabled it listens on
 * MessageBroker for ShowBuffDetailPopupEvent, which IconBuffUi publishes on press and release. It
 * also listens for ItemBuffPurchaseedEvent, which triggers a redraw. Both subscriptions share one
 * CompositeDisposable that is cleared on disable.
 */
using System;
using System.Collections.Generic;
using Arena_System.Data;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using Database;
using Inventory.LogicManger;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui.BuffBar {

	// send when bought a buff
	public class ItemBuffPurchaseedEvent {
	}

	/// <summary>
	/// isOpen is true when the icon is pressed and false when it is released, so the popup is
	/// visible only while the icon is held.
	/// </summary>
	public class ShowBuffDetailPopupEvent {
		public BuffType buffType;
		public bool isOpen;

		public ShowBuffDetailPopupEvent (BuffType buffType, bool isOpen) {
			this.buffType = buffType;
			this.isOpen = isOpen;
		}
	}

	public class ArenaBuffBarUi : MonoBehaviour {

		[SerializeField] private RectTransform iconContainer;

		[SerializeField] private GameObject iconPrefab;

		[SerializeField] private List<IconBuffUi> iconBuffUis;

		[SerializeField] private BuffDetailPopup detailPopup;

		ItemDatabaseManager _itemDatabaseManager;

		List<BuffType> listBuffActive;

		CompositeDisposable _disposable = new CompositeDisposable ();

		#region Unity Method

		/// <summary>
		/// Icons already placed under the container are reused and then extended. The popup starts
		/// hidden until an icon is pressed.
		/// </summary>
		private void Awake () {
			iconBuffUis = iconContainer.GetListComponent<IconBuffUi> ();
			_itemDatabaseManager = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
			detailPopup.gameObject.SetActive (false);
		}

		void OnEnable () {
			RefreshUi ();
			MessageBroker.Default.Receive<ShowBuffDetailPopupEvent> ()
				.Subscribe (OnGetEventShowPopupDetail)
				.AddTo (_disposable);

			MessageBroker.Default.Receive<ItemBuffPurchaseedEvent> ()
				.Subscribe (Event => { RefreshUi (); })
				.AddTo (_disposable);
		}

		void OnDisable () {
			// Clear disposes the subscriptions but keeps the CompositeDisposable usable, so the
			// next OnEnable can add to it again.
			_disposable.Clear ();
		}

		#endregion

		/// <summary>
		/// The type is set before activation so that the popup's OnEnable draws the requested buff.
		/// </summary>
		void OnGetEventShowPopupDetail (ShowBuffDetailPopupEvent @event) {
			detailPopup.type = @event.buffType;
			detailPopup.gameObject.SetActive (@event.isOpen);
		}

		void RefreshUi () {
			listBuffActive = Singleton<ArenaManager>.Instance.GetListBuffActive ();

			int needQuantityIcon = listBuffActive.Count;
			int currentIconQuantity = iconBuffUis.Count;
			// The pool only grows. For example, with 2 icons and 3 buffs one icon is added. With 5
			// icons and 3 buffs nothing is added and icons 3 and 4 are hidden.
			if (currentIconQuantity < needQuantityIcon) {
				List<IconBuffUi> iconBuffUisAdded;
				TrashMan.AddMissingItemToList<IconBuffUi> (currentIconQuantity, needQuantityIcon, iconPrefab, iconContainer, out iconBuffUisAdded, Vector3.one);
				iconBuffUis.AddRange (iconBuffUisAdded);
			}

			for (int i = 0; i < iconBuffUis.Count; i++) {
				if (i < needQuantityIcon) {
					iconBuffUis[i].buffType = listBuffActive[i];
					Sprite icon = _itemDatabaseManager.GetIconBuff (listBuffActive[i]);
					iconBuffUis[i].RefreshUi (icon);
				}
				// Spare icons are deactivated, not destroyed, so later refreshes can reuse them.
				iconBuffUis[i].SetActive (i < needQuantityIcon);
			}
		}
	}
}
