/*
 * Publishes badge values for reward notification categories through the UniRx message broker, 1
 * when a reward is claimable and 0 otherwise. The checks run when the object is enabled and again
 * on every RefreshNotification message. That subscription lasts only while the object stays
 * enabled.
 */
using Database;
using GameEvent;
using GameEvent.Events;
using UnityEngine;
using Common.Utilities;
using MainMenu;
using PlayerData;
using UniRx;
using UnityEngine.UI;
using GameEvent.Events.Notification;

namespace Scene_Main_Menu.Reward_System
{
    public class RewardNotificationControler : MonoBehaviour
    {
        [SerializeField] private OnlineGiftDatabase databaseOnlineGift;

        private PlayerDatabaseManager playerDatabaseManager;

        /// <summary>
        /// Holds the refresh subscription; Clear in OnDisable disposes it but leaves the container
        /// usable, so the next OnEnable can subscribe again.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable();

        void Awake()
        {
            playerDatabaseManager = Singleton<DatabaseManager>.Instance.PlayerDatabaseManager;
        }

        void OnEnable()
        {
            CheckDailyReward();
            CheckOnlineReward();
            CheckDiamonChestReward();
            CheckNPReward();

            // Subscribing after the initial checks means only later refresh messages trigger
            // rechecks.
            MessageBroker.Default.Receive<RefreshNotification>().Subscribe(RefreshNotification).AddTo(disposable);
        }

        void RefreshNotification(RefreshNotification refreshNotification)
        {
            CheckDailyReward();
            CheckOnlineReward();
            CheckDiamonChestReward();
            CheckNPReward();
        }

        void OnDisable()
        {
            disposable.Clear();
        }
        
        public void CheckDailyReward()
        {
            var isAvailable = playerDatabaseManager.RewardData.IsDailyRewardAvailable();
            
            MessageBroker.Default.Publish(new OnSetNotificationValueEvent(GameNotification.NotiCategory.DailyReward, isAvailable ? 1 : 0));
        }

        public void CheckOnlineReward()
        {
            var isAvailable = playerDatabaseManager.RewardData.IsOnlineRewardAvailable(databaseOnlineGift);
        }

        public void CheckDiamonChestReward()
        {
            var isAvailable = playerDatabaseManager.RewardData.IsDimondChestAvailable();
            
            MessageBroker.Default.Publish(new OnSetNotificationValueEvent(GameNotification.NotiCategory.DiamonChest, isAvailable ? 1 : 0));
        }

        public void CheckNPReward()
        {
            long lastTime = Singleton<DatabaseManager>.Instance.PlayerDatabaseManager.RewardData.LastimeGetNpReward;
            // True once more than one day has passed since the last claim; for example, a claim 25
            // hours ago gives true and one 23 hours ago gives false.
            bool isAvailable = TimeHelper.GetDiffFromNowInTicks(lastTime) > TimeHelper.OneDay;
            int day = Singleton<PlayerManager>.Instance.GetNPRewardDay();
            // The loop only tests whether day lies in 0 to 6: day 3 with the timer elapsed
            // publishes 1, while day 7 or more, or a timer not yet elapsed, publishes 0.
            for (int i = 0; i < 7; i++)
            {
                if (i == day && isAvailable)
                {
                    MessageBroker.Default.Publish(new OnSetNotificationValueEvent(GameNotification.NotiCategory.NPReward,  1));
                    return;
                }
            }
            MessageBroker.Default.Publish(new OnSetNotificationValueEvent(GameNotification.NotiCategory.NPReward,  0));
        }
    }
}
