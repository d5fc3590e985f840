/*
 * Fills one match-history row from its MatchResult: opponent name, elapsed time, colored point
 * change, result icon and avatar.
 */
using Common.Utilities;
using Services;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui
{
    public class ArenaHistoryItemUi : MonoBehaviour
    {
        [SerializeField] private Text userNameText;
        [SerializeField] private Text userRankText;
        [SerializeField] private Text pointChangeValueText;
        [SerializeField] private Text timeText;
        [Space(10)] [SerializeField] private Sprite[] statusSprites;
        [SerializeField] private Image statusImg;
        [SerializeField] private Image avatarImg;
        [HideInInspector] public MatchResult matchResultData;

        public void RefreshUi()
        {
            var timeSpan = CommonStaticFields.TimeStampToTimeSpan(matchResultData.time);
            var name = matchResultData.attackName;
            var result = matchResultData.result;
            // The plus sign and the green color appear only for positive values: 12 shows a green
            // "+12", -5 a red "-5", and 0 a red "0".
            var pointChange = $"{(matchResultData.pointChange > 0 ? "+" : string.Empty)}{matchResultData.pointChange}";
            var pointChangeString = $"<color={(matchResultData.pointChange > 0 ? "green" : "red")}>{pointChange}</color>";
            userNameText.text = name;
            timeText.text = TimeHelper.GetTimeStringFormated(timeSpan);
            pointChangeValueText.text = pointChangeString;
            // Result 0 picks the first status sprite and any other result the second, so
            // statusSprites needs at least two entries.
            statusImg.sprite = result == 0 ? statusSprites[0] : statusSprites[1];
            avatarImg.sprite = GameSingleton.Instance.AvatarCollection.GetAvatar(matchResultData.attackAvatar);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
