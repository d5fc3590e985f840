/*
 * Shows the player's last arena season result and reward, then plays a claim effect and reveals
 * the new tier. RefreshUi fills tier, rank, points and a pooled list of reward icons, and also
 * adds those rewards to the inventory and medal count. ClaimReward blocks game input while a
 * particle effect plays for four seconds, then ShowNewRank swaps the buttons, writes the rank-up,
 * keep or rank-down text and opens the reward popup. Disabling the panel asks PvPManager to reload
 * the player's season info behind the loading cover.
 */
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using Inventory.UIControler;
using Managers.Inventory;
using Services;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Arena_System.Logic;
using GameEvent.Events.Common;
using Scene_Main_Menu.Special_Shop.Data;

namespace Arena_System.Ui {
    public class ArenaSeasonRewardPanel : MonoBehaviour {

        [SerializeField] private Image tierIcon;

        [SerializeField] private Text lastSeasonTierText;
        [SerializeField] private Text lastSeasonRankText;
        [SerializeField] private Text lastSeasonPointText;

        [Space(10)]
        [SerializeField] private RectTransform rewardContainer;
        [SerializeField] private GameObject rewardPrefab;

        [Space(10)]
        [SerializeField] private GameObject particleObject;
        [SerializeField] private ParticleSystem particle;

        [Space(10)]
        [SerializeField] private GameObject btnClaim;
        [SerializeField] private GameObject btnClose;

        [Space(10)]
        [SerializeField] private GameObject playerRewardPanel;

        /// <summary>
        /// Pool of reward icon views, seeded in Awake from those already under rewardContainer and
        /// grown in RefreshUi.
        /// </summary>
        private List<IconVisualForReward> rewardUiList;

        private ArenaManager arenaManager;
        private PvPManager pvpManager;

        private void Awake() {
            arenaManager = ArenaManager.Instance;
            pvpManager = GameSingleton.Instance.PvpManager;
            rewardUiList = rewardContainer.GetComponentsInChildren<IconVisualForReward>().ToList();
        }

        public void RefreshUi() {
            var rankInfo = pvpManager.PlayerSeasonInfo.lastSeason;
            lastSeasonTierText.text = rankInfo.tier.ToUpper();
            lastSeasonRankText.text = string.Format("Rank: {0}", rankInfo.rank);
            lastSeasonPointText.text = string.Format("Points: {0}", rankInfo.point);
            var tierVisual = arenaManager.GetTierVisual(rankInfo.tier);
            if (tierVisual != null) {
                tierIcon.sprite = tierVisual.Icon;
            }
            // The last-season rank is passed for both rank arguments to look up that tier's
            // reward.
            var tierReward = arenaManager.GetTierReward(rankInfo.tier, rankInfo.rank, rankInfo.rank);
            var rewardCount = tierReward.ListReward.Count;
            List<IconVisualForReward> newRewards;
            // Creates only the icons missing beyond the current pool size, e.g. a pool of 3 and 5
            // rewards adds 2; a larger pool adds none.
            TrashMan.AddMissingItemToList<IconVisualForReward>(rewardUiList.Count, tierReward.ListReward.Count, rewardPrefab, rewardContainer, out newRewards, Vector3.one);
            rewardUiList.AddRange(newRewards);
            // Icons past the reward count stay in the pool but are hidden, so a shorter list
            // reuses the same objects.
            for (int i = 0; i < rewardUiList.Count; i++) {
                if (i < rewardCount) {
                    rewardUiList[i].ShowIcon(tierReward.ListReward[i].ItemId, tierReward.ListReward[i].ItemValue);
                }
                rewardUiList[i].SetActive(i < rewardCount);
            }
            btnClaim.SetActive(true);
            btnClose.SetActive(false);
            // Rewards are granted here when the panel is filled; ClaimReward only plays the effect
            // and shows the result.
            InventoryManager.Instance.AddItemList(tierReward.ListReward, false);
            pvpManager.AddMedal(tierReward.ListReward.Find(reward => reward.ItemId == 191).ItemValue);//191 medal id
        }

        public void Close() {
            GameEvent.EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, true, 230f);
        }

        private void OnDisable() {
            // Reloads season info each time the panel is disabled, with the loading cover shown
            // until the arena screen's handlers hide it.
            pvpManager.LoadPlayerSeasonInfo();
            MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.ShowLoading));
        }

        public void ClaimReward() {
            particleObject.SetActive(true);
            // Game input stays off for the four seconds of the effect and is turned back on at the
            // start of ShowNewRank.
            GameEventSystem.Enable = false;
            particle.Play(true);
            // AddTo(this) ties the timer to this game object, so it is cancelled if the object is
            // destroyed first.
            Observable.Timer(System.TimeSpan.FromSeconds(4))
                    .Subscribe(l => {
                        ShowNewRank();
                    })
                    .AddTo(this);
        }

        private void ShowNewRank() {
            GameEventSystem.Enable = true;
            particleObject.SetActive(false);
            btnClaim.SetActive(false);
            btnClose.SetActive(true);
            playerRewardPanel.SetActive(false);

            var lastSeasonInfo = pvpManager.PlayerSeasonInfo.lastSeason;
            var lastSeasonResult = lastSeasonInfo.seasonResult;
            var seasonInfo = pvpManager.PlayerSeasonInfo;
            var tierVisual = ArenaManager.Instance.GetTierVisual(lastSeasonInfo.tier, lastSeasonResult);
            var tierResultText = string.Empty;
            // 1 and -1 name the tier from the visual looked up with the result, 0 names the
            // player's current tier, and any other value leaves the text empty.
            switch (lastSeasonResult) {
                case 1:
                    tierResultText = string.Format(GameSettingManager.GetString("arena_rank_up"), CommonStaticFields.GetTierName(tierVisual.TierId));
                    break;

                case 0:
                    tierResultText = string.Format(GameSettingManager.GetString("arena_rank_keep"), CommonStaticFields.GetTierName(seasonInfo.tier));
                    break;

                case -1:
                    tierResultText = string.Format(GameSettingManager.GetString("arena_rank_down"), CommonStaticFields.GetTierName(tierVisual.TierId));
                    break;
            }

            lastSeasonTierText.text = tierResultText;
            tierIcon.sprite = tierVisual.Icon;

            var tierReward = arenaManager.GetTierReward(lastSeasonInfo.tier, lastSeasonInfo.rank, lastSeasonInfo.rank);
            // Opens the reward popup with the same tier reward list that RefreshUi granted.
            MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event(tierReward.ListReward, false));
        }
    }
}
