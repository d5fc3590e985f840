/*
 * Reward showcase with participation rewards keyed on games played (wins plus losses) and best win
 * streak, and reward lines for one tier tab. Start runs RefreshUi once, reading season info from
 * PvpManager and reward tables from ArenaManager. Tabs call ShowTier, which reuses the stored
 * season info to mark the player's row. Each enable registers a back-press listener that closes
 * the panel through a cover event.
 */
using System.Collections.Generic;
using Arena_System.Data;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using GameEvent;
using Services;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui.RewardShowCase {
	public class ArenaRewardPanelUi : MonoBehaviour {
		[Space (10f)]
		[SerializeField] List<ArenaPaticipationRewardItemdUi> playCountPaticipationRewardItemdUis;

		[SerializeField] List<ArenaPaticipationRewardItemdUi> winStreakPaticipationRewardItemdUis;

		[Space (10f)]
		[SerializeField] RectTransform rewardLineContainer;

		List<ArenaRewardLineUi> listRewardUiShowCase;

		[Space (10f)]
		[SerializeField] List<Image> tierList;

		[SerializeField] private Image currentRankTier;

		[SerializeField] Color normalColorTab;

		[SerializeField] Color highLightColorTab;

		private PlayerPvPSeasonInfo playerPvPSeasonInfo;

		#region Unity Methods
		private void Awake () {
			// Rows are collected once and never added to, so a tier with more reward entries than
			// rows shows only the first ones.
			listRewardUiShowCase = rewardLineContainer.GetListComponent<ArenaRewardLineUi> ();
		}

		/// <summary>
		/// The listener is registered together with this game object.
		/// </summary>
		private void OnEnable () {
			ApplicationHandler.AddBackPressListenner (this.Close, this.gameObject);
		}
		private void Start () {
			RefreshUi ();
		}

		#endregion

		public void RefreshUi () {
			PvPManager pvpManager = GameSingleton.Instance.PvpManager;
			ArenaManager arenaManager = Singleton<ArenaManager>.Instance;
			playerPvPSeasonInfo = pvpManager.PlayerSeasonInfo;

			// For example, 12 wins and 8 losses make 20 games played. The streak rewards use
			// bestWin, not the current streak.
			int playCount = playerPvPSeasonInfo.win + playerPvPSeasonInfo.lose;
			int winStreak = playerPvPSeasonInfo.bestWin;

			var playRewards = arenaManager.ArenaDatabase.paticipationPlayCountReward;
			var winStreakRewards = arenaManager.ArenaDatabase.paticipationWinStreakReward;
			// The loops are bounded by the UI lists, so each reward table needs at least as many
			// entries as there are items.
			for (int i = 0; i < playCountPaticipationRewardItemdUis.Count; i++) {
				playCountPaticipationRewardItemdUis[i].RefreshUi (playRewards[i], playCount);
			}

			for (int j = 0; j < winStreakPaticipationRewardItemdUis.Count; j++) {
				winStreakPaticipationRewardItemdUis[j].RefreshUi (winStreakRewards[j], winStreak);
			}

			ShowTierReward (playerPvPSeasonInfo.tier);
		}

		public void ShowTier (string tier) {
			ShowTierReward (tier);
		}

		/// <summary>
		/// Maps the tier id to a tab index. An unrecognised id leaves currentRankTier unchanged,
		/// and the method stops early only while that field is still null.
		/// </summary>
		void ShowTierReward (string tier) {
			switch (tier) {
				case "bronze":
					currentRankTier = tierList[0];
					break;
				case "silver":
					currentRankTier = tierList[1];
					break;
				case "gold":
					currentRankTier = tierList[2];
					break;
				case "platinum":
					currentRankTier = tierList[3];
					break;
				case "diamond":
					currentRankTier = tierList[4];
					break;
			}

			if (currentRankTier == null) return;
			foreach (Image img in tierList) {
				img.color = normalColorTab;
			}
			currentRankTier.color = highLightColorTab;

			// The reward rows for the requested tier.
			List<RewardByRankData> rewards = Singleton<ArenaManager>.Instance.GetRewardByRankDatas (tier);

			int needQuantityRewardLine = rewards.Count;
			bool isPlayerTier = false;
			int playerPosition = 0;
			// While season info is still null, as when ShowTier runs before RefreshUi, no row is
			// highlighted.
			if (playerPvPSeasonInfo != null) {
				isPlayerTier = tier == playerPvPSeasonInfo.tier;
				playerPosition = playerPvPSeasonInfo.rank;
			}
			for (int i = 0; i < listRewardUiShowCase.Count; i++) {

				if (i < needQuantityRewardLine) {
					listRewardUiShowCase[i].RefreshUi (rewards[i], isPlayerTier, playerPosition);

				}
				// Rows beyond the reward count are hidden, not destroyed.
				listRewardUiShowCase[i].SetActive (i < needQuantityRewardLine);
			}
		}

		/// <summary>
		/// Hides this panel with the same cover event used to show panels, passing false.
		/// </summary>
		public void Close () {
			EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, true, 230f);
		}
	}
}
