/*
 * Defines the online gift data, a list of milestones each with a claim hour and gifts, and the
 * panel that grants them. SetAvailableGift runs on enable, on open and around each claim. It
 * resets the gifts on a new day, then marks each milestone row as taken, missed or available from
 * the current hour and RewardData. ClaimAvailableGift grants the available milestone's gifts,
 * records its index and the day in RewardData, and saves. IsAvailableReward applies the same hour
 * rules without changing data, to set the notification value.
 */
using System;
using Common.Utilities;
using UnityEngine;

namespace MainMenu
{
    [Serializable]
    public class OnlineGiftMilestone
    {
        /// <summary>
        /// Hour of the day, 0 to 23, from which the milestone can be claimed.
        /// </summary>
        public int timeToGet;
        public OnlineGiftStruct[] milestoneGift;
    }

    public class OnlineGiftDatabase : ScriptableObject
    {
        public OnlineGiftMilestone[] onlineGiftDatabase;
    }

    public class OnlineGiftSubPanelController : SubRewardPanelUI
    {
        [SerializeField] 
        private OnlineGiftDatabase databaseOnlineGift;

        [SerializeField] 
        private OnlineGiftDetail[] giftDetail;

        /// <summary>
        /// Set on the first opening so every row is presented only once from OpenSubPanel; a
        /// new-day reset presents them again.
        /// </summary>
        private bool isOpened;
        
        /// <summary>
        /// Index of the milestone that SetAvailableGift last found open; it keeps its previous
        /// value when none is open.
        /// </summary>
        private int availableGift;

        private PlayerData.PlayerDatabaseManager playerDatabaseManager;

        private void Awake()
        {
            playerDatabaseManager = Singleton<Database.DatabaseManager>.Instance.PlayerDatabaseManager;
        }

        private void OnEnable()
        {
            SetAvailableGift();
        }

        private void SetAvailableGift()
        {
	        playerDatabaseManager = Singleton<Database.DatabaseManager>.Instance.PlayerDatabaseManager;
            var lastTime = playerDatabaseManager.RewardData.lastTimeOnline;
            // Claims store today's midnight in lastTimeOnline, so this reset happens once more
            // than OneDay has passed since the start of the claim day, that is, just after the
            // following midnight.
            if (TimeHelper.GetDiffFromNowInTicks(lastTime) > TimeHelper.OneDay)
            {
                playerDatabaseManager.RewardData.ResetOnlineGift();
                ShowUIGiftDatabase();
            }
            
            var currentHour = DateTime.Now.Hour;
            var collectedIndex = playerDatabaseManager.RewardData.onlineGiftCollected;

            for (var i = 0; i < databaseOnlineGift.onlineGiftDatabase.Length; i++)
            {
                var time = databaseOnlineGift.onlineGiftDatabase[i].timeToGet;
                
                // A milestone is closed when its index is at or below the last collected one, or
                // when the current hour is two or more past its hour: with timeToGet 12, it closes
                // at 14:00. Closed rows show as taken if their index was recorded, otherwise as
                // missed.
                if (i <= collectedIndex || currentHour - time >= 2)
                {
                    if (playerDatabaseManager.RewardData.takenGiftIndex.Contains(i))
                    {
                        giftDetail[i].SetAsTakenGift();
                    }
                    else
                    {
                        giftDetail[i].SetAsMissedGift();
                    }
                    continue;
                }

                // An open milestone whose hour has arrived becomes the available one, so at 13:00
                // an hour-12 milestone can be claimed; if several qualify, the last one wins.
                if (time <= currentHour)
                {
                    availableGift = i;
                    ShowAvailableGift();
                }
            }
        }

        public override bool IsAvailableReward()
        {
            var currentHour = DateTime.Now.Hour;
            var rewardData = Singleton<Database.DatabaseManager>.Instance.PlayerDatabaseManager.RewardData;
            // On a new day the collected index is ignored here rather than reset, because this
            // check changes no data.
            var isNewDay = TimeHelper.GetDiffFromNowInTicks(rewardData.lastTimeOnline) > TimeHelper.OneDay;
            
            for (var i = 0; i < databaseOnlineGift.onlineGiftDatabase.Length; i++)
            {
                var time = databaseOnlineGift.onlineGiftDatabase[i].timeToGet;
                
                if ((!isNewDay && i <= rewardData.onlineGiftCollected) || currentHour - time >= 2)
                {
                    continue;
                }
                
                if (time <= currentHour)
                {
                    UniRx.MessageBroker.Default.Publish(new GameEvent.Events.Notification.OnSetNotificationValueEvent(GameNotification.NotiCategory.OnlineReward, 1));
                    return true;
                }
            }
            
            UniRx.MessageBroker.Default.Publish(new GameEvent.Events.Notification.OnSetNotificationValueEvent(GameNotification.NotiCategory.OnlineReward, 0));
            return false;
        }

        public int AvailableGift
        {
            get => availableGift;
            // Wraps around the row count, so with 4 rows, setting 5 gives 1.
            set => availableGift = value % giftDetail.Length;
        }
        
        [SerializeField]
        private ParticleSystem fxClaim;

        public override void OpenSubPanel()
        {
            if (!isOpened)
            {
                isOpened = true;
                ShowUIGiftDatabase();
            }
	        
	        subPanel.gameObject.SetActive(true);

            // States are recomputed after activation so the rows reflect the current hour on every
            // opening.
            SetAvailableGift();
        }

        private void ShowUIGiftDatabase()
        {
            for (var i = 0; i < databaseOnlineGift.onlineGiftDatabase.Length; i++)
            {
                giftDetail[i].PresentADetailGifts(databaseOnlineGift.onlineGiftDatabase[i]);
            }
        }

        private void ShowAvailableGift()
        {
            giftDetail[AvailableGift].SetAsAvailableGift();
        }

        public void ClaimAvailableGift()
        {
            // Recomputes availableGift first so the claim targets the milestone that is open now.
            SetAvailableGift();

            // A gift that would not fit stops the claim before anything is granted or recorded.
            if (!CheckInventorySlot())
            {
                return;
            }
            
            ChangePlayerDataOnTakenGifts();
            
            playerDatabaseManager.RewardData.takenGiftIndex.Add(availableGift);
            
            giftDetail[availableGift].SetAsTakenGift();
            
            fxClaim.transform.SetParent(giftDetail[availableGift].transform);
            fxClaim.transform.localPosition = new Vector3(125, 0f, 0f);
            
            fxClaim.Play();

            // Storing the index and today's midnight closes this milestone and the earlier ones
            // for today; the second SetAvailableGift then shows the row as taken.
            playerDatabaseManager.RewardData.onlineGiftCollected = availableGift;
            playerDatabaseManager.RewardData.lastTimeOnline = DateTime.Today.Ticks;
            
            SetAvailableGift();
            
            GameSettingManager.ButtonClicked();
            
            UniRx.MessageBroker.Default.Publish(new Scene_Main_Menu.Reward_System.RefreshNotification());

            // Saved last so every RewardData change above is stored together.
            playerDatabaseManager.SaveData();
        }

        private void ChangePlayerDataOnTakenGifts()
        {
            // Grants every gift of the milestone and sends them together in one reward popup.
            var gift = databaseOnlineGift.onlineGiftDatabase[availableGift].milestoneGift;

            var itemReward = new System.Collections.Generic.List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>();
            
            for (var i = 0; i < gift.Length; i++)
            {
                var temp = new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue();
                var giftID = gift[i].rewardID;
                var giftValue = gift[i].count;
                
                Singleton<Managers.Inventory.InventoryManager>.Instance.AddItem(giftID, giftValue);

                temp.ItemId = giftID;
                temp.ItemValue = giftValue;
                itemReward.Add(temp);
            }
            
            UniRx.MessageBroker.Default.Publish<GameEvent.Events.Common.OpenPopupShowRewardV1Event>(new GameEvent.Events.Common.OpenPopupShowRewardV1Event(itemReward));
        }

        private bool CheckInventorySlot()
        {
            // Checks each item gift separately against IsInventoryFull with its own count; gifts
            // that are not inventory items are skipped.
            var gift = databaseOnlineGift.onlineGiftDatabase[availableGift].milestoneGift;
            
            for (var i = 0; i < gift.Length; i++)
            {
                var giftID = gift[i].rewardID;
                var giftValue = gift[i].count;

                if (Singleton<Managers.Inventory.InventoryManager>.Instance.IsItem(giftID))
                {
                    if (Singleton<Managers.Inventory.InventoryManager>.Instance.IsInventoryFull(giftValue))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Re-caches the player database manager by calling Awake.
        /// </summary>
        public override void UpdateVisual()
        {
            Awake();
        }
    }
}
