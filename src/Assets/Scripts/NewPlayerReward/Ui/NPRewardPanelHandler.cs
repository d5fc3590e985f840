/*
 * Runs the seven-day new-player reward panel. A day counter from PlayerManager and a stored time
 * decide which card can be claimed: the current day's card, once more than a day has passed. The
 * panel refreshes when opened and on each claim message while enabled, and IsAvailableReward sets
 * the notification badge from the same check.
 */
using Common.Utilities;
using Database;
using DG.Tweening;
using GameEvent.Events;
using GameEvent.Events.Notification;
using PlayerData;
using Services;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.NewPlayerReward.Ui
{
	public class NPRewardPanelHandler : global::MainMenu.SubRewardPanelUI
	{
        
        [SerializeField]
        private GameObject buttonNewbie;
        [SerializeField]
        private RectTransform cardContainer;

        [SerializeField]
        private NPDatabase database;

        [SerializeField]
        private GameObject cardPrefab;

        [SerializeField]
        private List<NPRewardCardHandler> cardUiList;

        private CompositeDisposable disposable = new CompositeDisposable();

        private void Awake()
        {
            var daynum = Singleton<PlayerManager>.Instance.GetNPRewardDay();
            // Days 0 to 6 are the seven rewards, so a counter above 6 hides the entry button and
            // this panel.
            if (daynum > 6)
            {
                buttonNewbie.SetActive(false);
                gameObject.SetActive(false);
            }
        }

        private void OnEnable()
        {
            MessageBroker.Default.Receive<NPRewardClaimedEvent>()
                .Subscribe(@event => {
                    RefreshUi();
                }).AddTo(disposable);
        }
        private void OnDisable()
        {
            // Clear disposes the subscription but keeps the container usable for the next
            // OnEnable.
            disposable.Clear();
        }

        private void RefreshUi()
        {
            var lastTimeChange = Singleton<DatabaseManager>.Instance.PlayerDatabaseManager.RewardData.LastimeGetNpReward;
            // Strictly more than one day in ticks must have passed since the stored time.
            bool timeToClaimForNextDay = TimeHelper.GetDiffFromNowInTicks(lastTimeChange) > TimeHelper.OneDay;

            var currentDay = Singleton<PlayerManager>.Instance.GetNPRewardDay();

            for (int i=0;i< cardUiList.Count;i++)
            {
                cardUiList[i].day = i;
                cardUiList[i].data = database.RewardList[i];
                // With currentDay 2 and more than a day passed, cards 0 and 1 show claimed, card 2
                // is claimable and later cards are locked; RewardList needs an entry per card.
                cardUiList[i].RefreshUi(i == currentDay && timeToClaimForNextDay, i < currentDay);
            }
        }

        public override bool IsAvailableReward()
        {
            var lastTimeChange = Singleton<DatabaseManager>.Instance.PlayerDatabaseManager.RewardData.LastimeGetNpReward;
            bool timeToClaimForNextDay = TimeHelper.GetDiffFromNowInTicks(lastTimeChange) > TimeHelper.OneDay;

            var currentDay = Singleton<PlayerManager>.Instance.GetNPRewardDay();

            for (int i = 0; i < cardUiList.Count; i++)
            {
                // Only the card matching currentDay can pass, so this holds when currentDay is
                // below the card count and the time has passed.
                if (i == currentDay && timeToClaimForNextDay)
                {
                    MessageBroker.Default.Publish(new OnSetNotificationValueEvent(GameNotification.NotiCategory.NPReward, 1));
                    return true;
                }
            }
            MessageBroker.Default.Publish(new OnSetNotificationValueEvent(GameNotification.NotiCategory.NPReward, 0));
            return false;
        }


        public override void OpenSubPanel()
        {
            subPanel.SetActive(true);
            RefreshUi();
        }

        public override void UpdateVisual()
        {
        }
    }
}
