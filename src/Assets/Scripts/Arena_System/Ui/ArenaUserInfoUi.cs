/*
 * Sets a user's name and rank texts and, only when a sprite is given, the avatar image, which
 * otherwise keeps its previous sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Arena_System.Ui {
    public class ArenaUserInfoUi : MonoBehaviour {
        [SerializeField] private Image avatar;
        [SerializeField] private Text userName;
        [SerializeField] private Text userRank;

        public void Refresh(string name, string rank, Sprite avatarSpr = null) {
            userName.text = name;
            userRank.text = rank;
            if (avatarSpr != null)
                avatar.sprite = avatarSpr;
        }
    }
}
