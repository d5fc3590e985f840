/*
 * One row of rank rewards: reward icons and values, a rank icon for rows starting in the top three
 * or a range text otherwise, and a highlight when the player's position is inside the row.
 */
using Arena_System.Data;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using Database;
using UnityEngine;
using UnityEngine.UI;

public class ArenaRewardLineUi : MonoBehaviour {

	[SerializeField] private GameObject highlightImage;

	[SerializeField] private Image rankIcon;

	[SerializeField] private Text rankText;

	[Space (10f)]
	[SerializeField] Image [] rewardIcon;

	[SerializeField] Text [] rewardvalueText;

	public void RefreshUi (RewardByRankData data, bool isPlayerTier = false, int playerPosition = 0) {
		Inventory.LogicManger.ItemDatabaseManager _itemDatabaseManager = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;

		// rewardIcon and rewardvalueText must be at least as long as ListReward, and slots beyond
		// it keep their old content.
		for (int j = 0; j < data.ListReward.Count; j++) {
			rewardIcon[j].sprite = _itemDatabaseManager.GetItemVisual (data.ListReward[j].ItemId).Icon;
			rewardvalueText[j].text = data.ListReward[j].ItemValue + string.Empty;
		}

		int start = data.StartPosition;
		int end = data.EndPosition;

		// Starts 1 to 3 use GetRankIcon(start - 1), indexes 0 to 2, and a null icon hides it.
		// Starts of 4 and up show text instead.
		rankIcon.gameObject.SetActive (start < 4);
		rankText.gameObject.SetActive (start > 3);

		if (start < 4) {

			var icon = Singleton<ArenaManager>.Instance.GetRankIcon (start - 1);
			if (icon != null) {
				rankIcon.sprite = icon;
			} else {
				rankIcon.gameObject.SetActive (false);
			}
		} else {

			// An end of 0 or less is shown as 1000000, so start 101 with end 0 reads
			// "101~1000000".
			rankText.text = string.Format ("{0}~{1}", start, end > 0 ? end + string.Empty : "1000000");
		}

		// Needs start ≤ position ≤ end. Start 4, end 10 and position 7 lights the row, and with
		// end 0 or less any position from start up does.
		highlightImage.SetActive (isPlayerTier && playerPosition >= start && !(end > 0 && playerPosition > end));
	}

	public void SetActive (bool isActive) {
		gameObject.SetActive (isActive);
	}
}
