/*
 * Shows a tier's icon, its id as the name, and up to two rewards for a position within it, all
 * read from ArenaManager.
 */
using System.Collections.Generic;
using Arena_System.Data;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using Database;
using Inventory.LogicManger;
using Scene_Main_Menu.Special_Shop.Data;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Arena_System.Ui {
	public class ArenaRewardCaseUi : MonoBehaviour {
		[SerializeField] Image tierIcon;

		[SerializeField] Text tierName;

		[Space (10f)]
		[SerializeField] Image reward1Icon;

		[SerializeField] Text reward1valueText;

		[Space (10f)]
		[SerializeField] Image reward2Icon;

		[SerializeField] Text reward2valueText;

		[Space (10f)]

		[SerializeField] string rankId = "bronze";

		/// <summary>
		/// A pos below 1 becomes 1, and the reward lookup gets pos and pos + 1, so pos 3 asks for 3
		/// and 4. rankId is overwritten on every call.
		/// </summary>
		public void RefreshUi (string rank = "bronze", int pos = 1) {
			rankId = rank;
			pos = pos > 0 ? pos : 1;
			ItemDatabaseManager itemDatabaseManager = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
			TierVisual visual = Singleton<ArenaManager>.Instance.GetTierVisual (rankId);
			List<ItemIdWithvalue> rewards = Singleton<ArenaManager>.Instance.GetTierReward (rankId, pos, pos + 1).ListReward;

			tierIcon.sprite = visual.Icon;
			tierName.text = rankId;

			// The first reward is read unconditionally, so the list must hold at least one entry.
			reward1Icon.sprite = itemDatabaseManager.GetItemVisual (rewards[0].ItemId).Icon;
			reward1valueText.text = rewards[0].ItemValue + string.Empty;

			if (rewards.Count >= 2) {
				reward2Icon.transform.parent.gameObject.SetActive (true);
				reward2Icon.sprite = itemDatabaseManager.GetItemVisual (rewards[1].ItemId).Icon;
				reward2valueText.text = rewards[1].ItemValue + string.Empty;
			} else {
				// With only one reward, the second reward's parent object is hidden so the empty
				// slot disappears.
				reward2Icon.transform.parent.gameObject.SetActive (false);
			}

		}
	}
}
