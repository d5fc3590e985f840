/*
 * One participation reward tier: the range label, the gold amount, and a highlight when the
 * player's count falls inside the range.
 */
using Arena_System.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui.RewardShowCase {
	public class ArenaPaticipationRewardItemdUi : MonoBehaviour {
		[SerializeField] Text topText;

		[SerializeField] Text goldvalueText;

		[SerializeField] GameObject highlight;

		public void RefreshUi (ArenaPaticipationReward reward, int paticipationCount = 0) {

			int start = reward.Range.Start;
			int end = reward.Range.End;
			bool isBetDetween = reward.Range.IsBetween (paticipationCount);
			// An end of 10000 or more is shown as open-ended. Start 50 with end 99999 gives "Over
			// 50", while 10 to 19 gives "10~19".
			if (end < 10000) {
				topText.text = string.Format ("{0}~{1}", start, end);
			} else {
				topText.text = string.Format ("Over {0}", start);
			}
			// N0 adds thousands separators and no decimals.
			goldvalueText.text = string.Format ("{0:N0}", reward.GoldValue);
			highlight.SetActive (isBetDetween);
		}
	}
}
