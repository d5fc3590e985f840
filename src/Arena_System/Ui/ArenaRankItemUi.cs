/*
 * Shows one arena leaderboard row: the base PlayerRankUI fills the player info, then a rank icon
 * replaces the rank number when ArenaManager has one for that rank, otherwise the number stays
 * visible.
 */
using Assets.Scripts.Arena_System.Logic;
using BossSystem;
using Services;
using Common.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui
{
    public class ArenaRankItemUi : PlayerRankUI
    {
        [SerializeField] private Image rankIcon;

        public override void ShowPlayerInfo(PlayerInfo info)
        {
            base.ShowPlayerInfo(info);
            // Ranks start at 1 while icon indices start at 0, so rank 1 asks for icon 0.
            var rankIconSprite = Singleton<ArenaManager>.Instance.GetRankIcon((int) info.rank - 1);
            rankIcon.sprite            = rankIconSprite;
            textPlayerRank.gameObject.SetActive(rankIconSprite == null);
            rankIcon.gameObject.SetActive(rankIconSprite != null);
        }
    }
}
