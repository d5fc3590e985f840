/*
 * Shows the player's last-season arena result as a tier icon, tier name and message, then hides
 * itself after three seconds. The message text comes from GameSettingManager strings chosen by
 * seasonResult.
 */
using System;
using Arena_System.Data;
using Arena_System.Logic;
using Services;
using Common.Utilities;
using GameEvent;
using Assets.Scripts.Arena_System.Logic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui
{
    public class ArenaRankPopup : MonoBehaviour
    {
        [SerializeField] private Image  tierIcon;
        [SerializeField] private Text   messageText;
        [SerializeField] private Text   tierNameText;

        public void RefreshUi()
        {
            var pvpManager = GameSingleton.Instance.PvpManager;
            var lastSeason = pvpManager.PlayerSeasonInfo.lastSeason;
            var result = lastSeason.seasonResult;
            var currentPointInfo = pvpManager.PlayerSeasonInfo;
            var tierVisual = Singleton<ArenaManager>.Instance.GetTierVisual(lastSeason.tier, result);
            var message = string.Empty;
            // seasonResult 1 means rank up, 0 keep and -1 down; any other value leaves the message
            // empty. The keep message shows the current tier, the other two the last season's tier
            // visual.
            switch (result)
            {
                case 1:
                    message = string.Format(GameSettingManager.GetString("arena_rank_up"), tierVisual.TierId);
                    break;
                case 0:
                    message = string.Format(GameSettingManager.GetString("arena_rank_keep"), currentPointInfo.tier);
                    break;
                case -1:
                    message = string.Format(GameSettingManager.GetString("arena_rank_down"), tierVisual.TierId);
                    break;
            }
            messageText.text = message;
            tierIcon.sprite = tierVisual.Icon;
            tierNameText.text = tierVisual.TierId;

            // Three seconds later the popup closes through the cover event and RewardPanelClosed
            // is published on the MessageBroker for any listeners.
            Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(l =>
            {
                EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false);
                MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.RewardPanelClosed));
            });
        }
    }
}
