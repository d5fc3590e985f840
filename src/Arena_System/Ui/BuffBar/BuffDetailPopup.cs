/*
 * Fills the popup with the icon, name, description and time left for the buff in type, and redraws
 * each time the popup is enabled.
 */
using System;
using Arena_System.Data;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using Database;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui.BuffBar {
	public class BuffDetailPopup : MonoBehaviour {
		[SerializeField] Image buffIcon;

		[SerializeField] Text nameText;

		[SerializeField] Text descText;

		[SerializeField] Text timeText;

		[Space]
		public BuffType type;

		Inventory.LogicManger.ItemDatabaseManager _itemDatabaseManager;

		private void OnEnable () {
			RefreshUi ();
		}

		/// <summary>
		/// The database manager is fetched on first use. If GetItem returns null, every field keeps
		/// its previous content.
		/// </summary>
		void RefreshUi () {
			if (_itemDatabaseManager == null) {
				_itemDatabaseManager = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
			}
			Sprite icon = _itemDatabaseManager.GetIconBuff (type);
			ArenaBuffItem buffItemData = _itemDatabaseManager.GetItem (type);
			if (buffItemData != null) {
				long time = Singleton<ArenaManager>.Instance.GetBuffTime (type);
				// Time left is the buff's end time minus the current server time, in seconds. For
				// example, 93,780 seconds shows as 1d:2h:3m, and seconds are dropped.
				var span = TimeSpan.FromSeconds (time - Singleton<ArenaManager>.Instance.CurrentServerTime);
				buffIcon.sprite = icon;
				nameText.text = buffItemData.GetDisplayName ();
				descText.text = buffItemData.GetDetailString ();
				timeText.text = string.Format ("Time remain:{0}d:{1}h:{2}m", span.Days, span.Hours, span.Minutes);
			}
		}
	}
}
