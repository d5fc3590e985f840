using Services;
using UnityEngine;
using UnityEngine.UI;

namespace BossSystem
{
    public class PlayerRankUI : MonoBehaviour
    {
        [SerializeField] protected Text textPlayerRank;
        [SerializeField] protected Text textPlayerName;
        [SerializeField] protected Text textScore;
        [SerializeField] protected Image avatar;

        public virtual void ShowPlayerInfo(PlayerInfo info)
        {
            textPlayerRank.text = info.rank.ToString();
            textPlayerName.text = info.playerName;
            textScore.text = string.Format("{0:N0}", info.score);
            if (avatar != null)
                avatar.sprite = GameSingleton.Instance.AvatarCollection.GetAvatar(info.avatarId);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
