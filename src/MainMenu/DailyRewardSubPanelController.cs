/*
 * Shows the daily reward board and grants the current day's reward. OpenSubPanel runs Init once to
 * cache the player and item database managers and to copy RewardData.currentDay into availableDay,
 * which then selects the reward, its board slot and the cover highlight. When RewardData reports a
 * reward is due, SetAvailableDay moves the cover onto that slot. ClaimAvailableDayReward then
 * grants the item, records the claim in RewardData and saves.
 */
using UnityEngine;

namespace MainMenu
{
    public class DailyRewardSubPanelController : SubRewardPanelUI
    {
        [SerializeField]
        private RectTransform coverAvailable;

        [SerializeField]
        private DailyRewardUI[] dailyRewardBoard;

        [SerializeField]
        private DailyRewardDatabase database;

        [SerializeField]
        private ParticleSystem fxClaim;

        [SerializeField]
        private Sprite goldIcon;

        [SerializeField] private Sprite diamondIcon;
        [SerializeField] private Sprite powerIcon;
        [SerializeField] private Sprite staminaIcon;

        private PlayerData.RewardData rewardData;

        [SerializeField]
        private int availableDay;

        /// <summary>
        /// Wraps values around the number of database entries, so with 7 days, setting 8 gives 1.
        /// </summary>
        private int AvailableDay
        {
            get => availableDay;
            set => availableDay = value % database.Database.Length;
        }

        private PlayerData.PlayerDatabaseManager playerDatabaseManager;

        private Inventory.LogicManger.ItemDatabaseManager itemDatabaseManager;
        
        /// <summary>
        /// Before Init has cached the player database this returns false without publishing;
        /// otherwise it also pushes 1 or 0 as the daily reward notification value.
        /// </summary>
        public override bool IsAvailableReward()
        {
            if (playerDatabaseManager != null)
            {
                var check = this.playerDatabaseManager.RewardData.IsDailyRewardAvailable();
                UniRx.MessageBroker.Default.Publish(new GameEvent.Events.Notification.OnSetNotificationValueEvent(
                    GameNotification.NotiCategory.DailyReward, check ? 1 : 0));
                return check;
            }
            
            return false;
        }

        /// <summary>
        /// Makes OpenSubPanel call Init only on its first run; UpdateVisual calls Init directly to
        /// reload.
        /// </summary>
        private bool isInit;

        public void Init()
        {
            playerDatabaseManager = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.PlayerDatabaseManager;
            itemDatabaseManager = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager;
            rewardData = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.PlayerDatabaseManager.RewardData;
            availableDay = playerDatabaseManager.RewardData.currentDay;
            PresentDailyRewardBoard();
        }

        private void PresentDailyRewardBoard()
        {
            // Marks every entry before availableDay as taken, so with availableDay 3, days 0 to 2
            // show the taken cover. The board needs at least as many slots as the database has
            // entries.
            int index = 0;
            foreach (var reward in database.Database)
            {
                dailyRewardBoard[index].PresentDailyRewardState(itemDatabaseManager.GetItemById(reward.rewardItemID), reward.rewardValue, index < availableDay);
                index++;
            }
        }

        private void SetAvailableDay()
        {
            availableDay = playerDatabaseManager.RewardData.currentDay;
            var lastTime = playerDatabaseManager.RewardData.lastTimeGetReward;
            // The cover highlights the current day only if no reward was ever claimed (lastTime 0)
            // or at least OneDay ticks have passed since the last claim.
            if (lastTime == 0 || TimeHelper.GetDiffFromNowInTicks(lastTime) >= TimeHelper.OneDay)
            {
                // Reparenting to the slot and resetting position and scale centers the cover on
                // it; SetAsFirstSibling puts it behind the slot's own children.
                coverAvailable.SetParent(dailyRewardBoard[availableDay].GetComponent<RectTransform>());
                coverAvailable.anchoredPosition3D = new Vector3(0, 0, 0);
                coverAvailable.localScale = Vector3.one;
                coverAvailable.gameObject.SetActive(true);
                coverAvailable.SetAsFirstSibling();
            }

            PresentDailyRewardBoard();
        }

        public void ClaimAvailableDayReward()
        {
            var reward = database.Database[availableDay];

            // Only inventory items are checked for space; a full inventory returns before any
            // state changes, leaving the cover visible.
            if (Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.IsItem(reward.rewardItemID))
            {
                if (Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.IsInventoryFull(reward.rewardValue))
                {
                    return;
                }
            }
            
            coverAvailable.gameObject.SetActive(false);

            ChangePlayerData(reward);

            var itemReward = new System.Collections.Generic.List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>();
            var temp = new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue();
            temp.ItemId = reward.rewardItemID;
            temp.ItemValue = reward.rewardValue;
            itemReward.Add(temp);
            UniRx.MessageBroker.Default.Publish<GameEvent.Events.Common.OpenPopupShowRewardV1Event>(new GameEvent.Events.Common.OpenPopupShowRewardV1Event(itemReward));

            // ClaimDailyReward runs after the item is granted and the popup is published, and
            // SaveData comes last so the saved data includes this claim.
            playerDatabaseManager.RewardData.ClaimDailyReward();

            dailyRewardBoard[availableDay].SetAsTakenReward();

            // The claim effect is moved onto the claimed slot and centered before playing.
            fxClaim.transform.SetParent(dailyRewardBoard[availableDay].transform);
            fxClaim.transform.localPosition = Vector3.zero;
            
            fxClaim.Play();
            
            UniRx.MessageBroker.Default.Publish(new Scene_Main_Menu.Reward_System.RefreshNotification());

            playerDatabaseManager.SaveData();
        }

        private void ChangePlayerData(DailyRewardStruct reward)
        {
            Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.AddItem(reward.rewardItemID, reward.rewardValue);
        }

        public override void OpenSubPanel()
        {
            if (!isInit)
            {
                isInit = true;
                Init();
            }

            if (IsAvailableReward())
            {
                SetAvailableDay();
            }

            subPanel.SetActive(true);
        }

        /// <summary>
        /// Hides the cover and reloads from RewardData, redrawing the board without showing the
        /// highlight again.
        /// </summary>
        public override void UpdateVisual()
        {
            coverAvailable.gameObject.SetActive(false);
            Init();
        }
    }
}
