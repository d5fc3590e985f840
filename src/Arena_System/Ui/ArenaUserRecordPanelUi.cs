/*
 * Shows the player's season counters, avatar and name, and hands off to other screens through its
 * button methods. While enabled it listens to the cloud data manager's request-completed callback
 * and redraws avatar and name when an avatar update finishes. RefreshUi writes every counter from
 * a PlayerPvPSeasonInfo. RefreshRank rewrites only the rank text. ShowRewardShowCase publishes an
 * arena event on the UniRx MessageBroker, and OpenAvatarPanel opens the avatar picker behind a
 * cover.
 */
using UnityEngine.UI;
using Services;
using UnityEngine;

namespace Arena_System.Ui {
	public class ArenaUserRecordPanelUi : MonoBehaviour {

		[SerializeField] private Text userPointText;

		[SerializeField] private Text userRankText;

		[SerializeField] private Text winCountText;

		[SerializeField] private Text loseCountText;

		[SerializeField] private Text winStreakText;

		[SerializeField] private Text bestWinStreakText;

		[SerializeField] private Image avatar;

		[SerializeField] private Text playerName;

		#region Unity methods

		/// <summary>
		/// The avatar is drawn before subscribing, so it is current on every enable. OnDisable
		/// removes the handler, so a hidden panel gets no callbacks.
		/// </summary>
		private void OnEnable () {
			ShowAvatar ();
			GameSingleton.Instance.CloudDataManager.onClientRequestCompleted += OnClientRequestCompleted;
		}

		private void OnDisable () {
			GameSingleton.Instance.CloudDataManager.onClientRequestCompleted -= OnClientRequestCompleted;
		}

		#endregion

		/// <summary>
		/// Only UpdateUserAvatar requests lead to a redraw, and the success flag is not consulted.
		/// </summary>
		private void OnClientRequestCompleted (ClientRequest request, bool isSuccess) {
			switch (request) {
				case ClientRequest.UpdateUserAvatar:
					ShowAvatar ();
					break;
			}
		}

		/// <summary>
		/// countWin fills the current win-streak text and bestWin the best-streak text.
		/// </summary>
		public void RefreshUi (PlayerPvPSeasonInfo playerData) {
			userPointText.text = playerData.point.ToString ();
			userRankText.text = playerData.rank.ToString ();
			winCountText.text = playerData.win.ToString ();
			loseCountText.text = playerData.lose.ToString ();
			winStreakText.text = playerData.countWin.ToString ();
			bestWinStreakText.text = playerData.bestWin.ToString ();
		}

		/// <summary>
		/// Changes only the rank text; the other counters keep what RefreshUi last wrote.
		/// </summary>
		public void RefreshRank (int rank) {
			userRankText.text = rank.ToString ();
		}

		public void ShowRewardShowCase () {
			UniRx.MessageBroker.Default.Publish (new Arena_System.Logic.ArenaEvents (Arena_System.Logic.ArenaEvent.ShowRewardShowCase));
		}

		/// <summary>
		/// The panel is first prepared through PanelHolderManager, then shown by dispatching a
		/// ShowUIWithCoverEvent with true as its first flag. ArenaRewardPanelUi.Close sends the
		/// same kind of event with false to hide its panel.
		/// </summary>
		public void OpenAvatarPanel () {
			RectTransform panel = PanelHolderManager.Instance.PanelSelectAvatar;
			PanelHolderManager.Instance.StandardPanelView (panel);
			Common.Utilities.Singleton<GameEvent.EventDispatcher>.Instance.Dispatch (new ShowUIWithCoverEvent (panel, true, true, 230f));

		}

		private void ShowAvatar () {
			avatar.sprite = GameSingleton.Instance.AvatarCollection.GetAvatar (GameSingleton.Instance.CloudDataManager.UserProfile.avatarId);
			playerName.text = GameSingleton.Instance.CloudDataManager.UserProfile.name;
		}
	}
}
