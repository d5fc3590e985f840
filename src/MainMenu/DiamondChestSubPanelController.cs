/*
 * Shows the diamond chest row and grants diamonds for every chest unlocked so far. Init, run once
 * from OpenSubPanel and again from UpdateVisual, loads the unlocked chest count and gem amounts
 * from RewardData. When RewardData reports the chest is due, opening the panel unlocks one more
 * chest, up to the number of boxes, rolls fresh amounts from DiamondChestDatabase and shows the
 * open-all button. ClaimAvailableChest then adds the summed diamonds, stores the count, marks the
 * claim and saves.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class DiamondChestSubPanelController : SubRewardPanelUI
    {
        [SerializeField] 
        private Text textBanner;
        /// <summary>
        /// Number of chests, counted from the left, that are unlocked; boxes at or past this index
        /// are drawn as not yet reached.
        /// </summary>
        private int numberOfValidChest;

        [SerializeField]
        private DiamondChestDatabase diamondChestData;
        
        [SerializeField]
        private Sprite diamondTexture;

        private PlayerData.PlayerDatabaseManager playerDatabaseManager;

        [SerializeField]
        private DiamondChestBoxUI[] chestsBox = new DiamondChestBoxUI[5];

        [SerializeField]
        private GameObject buttonOpenAllChest;

        private bool isInit;
        
        void Init()
        {
            playerDatabaseManager = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.PlayerDatabaseManager;
            numberOfValidChest = playerDatabaseManager.RewardData.numberOfValidChestDay;
            textBanner.text = GameSettingManager.GetString("DiamondChestHeader") + numberOfValidChest;

            gemChest = playerDatabaseManager.RewardData.takenGemChest;
        }

        /// <summary>
        /// Reads playerDatabaseManager, which Init sets, so it must run after Init; it also
        /// publishes 1 or 0 as the diamond chest notification value.
        /// </summary>
        public override bool IsAvailableReward()
        {
            var check = this.playerDatabaseManager.RewardData.IsDimondChestAvailable();
            MessageBroker.Default.Publish(new GameEvent.Events.Notification.OnSetNotificationValueEvent(GameNotification.NotiCategory.DiamonChest, check ? 1 : 0));
            return check;
        }

        /// <summary>
        /// Per-box diamond amounts indexed like chestsBox; Init replaces this array with
        /// RewardData.takenGemChest.
        /// </summary>
        private int[] gemChest = new int[5];

        public void ShowDiamondChestStatus()
        {
            var length = chestsBox.Length;
            for (var i = 0; i < length; i++)
            {
                // Unlocked boxes show as available with the amount hidden; the rest show their day
                // label.
                if (i < numberOfValidChest)
                {
                    chestsBox[i].ShowChestStatus(i, 1, CommonStaticFields.NumberToString(gemChest[i]));
                }
                else
                {
                    chestsBox[i].ShowChestStatus(i, 2);
                }
            }
        }

        public override void OpenSubPanel()
        {
            if (!isInit)
            {
                isInit = true;
                Init();
            }

            textBanner.text = GameSettingManager.GetString("DiamondChestHeader") + numberOfValidChest;

            if (IsAvailableReward())
            {
                // One more chest unlocks per due opening, capped at the box count: a stored 2
                // gives 3, and a stored 5 with 5 boxes stays 5.
                numberOfValidChest = Mathf.Clamp(playerDatabaseManager.RewardData.numberOfValidChestDay + 1, 0, chestsBox.Length);
                textBanner.text = GameSettingManager.GetString("DiamondChestHeader") + numberOfValidChest;
                if (diamondChestData == null)
                {
                    Debug.LogError("diamondChestData null");
                }
                // Every opening while a claim is due rerolls all five day amounts into
                // RewardData.takenGemChest from the database ranges.
                for (var i = 0; i < 5; i++)
                {
                    playerDatabaseManager.RewardData.takenGemChest[i] = diamondChestData.GetDiamondOnDay(i);
                }

                ShowDiamondChestStatus();
                buttonOpenAllChest.SetActive(true);
            }
            else
            {
                // When nothing is due, unlocked boxes appear opened with their amounts and the
                // claim button is hidden.
                var length = chestsBox.Length;
                for (var i = 0; i < length; i++)
                {
                    if (i < numberOfValidChest)
                    {
                        chestsBox[i].ShowChestStatus(i, 0, CommonStaticFields.NumberToString(gemChest[i]));
                    }
                    else
                    {
                        chestsBox[i].ShowChestStatus(i, 2);
                    }
                }
                buttonOpenAllChest.SetActive(false);
            }
            subPanel.SetActive(true);
        }

        public void ClaimAvailableChest()
        {
            buttonOpenAllChest.SetActive(false);

            var totalReceive = 0;

            // Sums the amounts of all unlocked boxes; with 3 unlocked boxes holding 10, 12 and 15,
            // the player gets 37 diamonds.
            for (var i = 0; i < numberOfValidChest; i++)
            {
                totalReceive += gemChest[i];
                chestsBox[i].ShowChestStatus(i, 0, CommonStaticFields.NumberToString(gemChest[i]));
            }

            Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance
                .AddItem(diamondChestData.RewardID, totalReceive);

            // The count is written back before ClaimDimondChest, and SaveData follows both so they
            // are stored together.
            playerDatabaseManager.RewardData.numberOfValidChestDay = numberOfValidChest;

            playerDatabaseManager.RewardData.ClaimDimondChest();

            playerDatabaseManager.SaveData();
            MessageBroker.Default.Publish(new Scene_Main_Menu.Reward_System.RefreshNotification());
            MessageBroker.Default.Publish(new GameEvent.Events.Common.OpenPopupShowRewardV1Event(new System.Collections.Generic.List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
            {
                new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue()
                {
                    ItemId = diamondChestData.RewardID,
                    ItemValue = totalReceive
                }
            }));
        }

        /// <summary>
        /// Reloads the count, banner text and amounts from RewardData without redrawing the boxes.
        /// </summary>
        public override void UpdateVisual()
        {
            Init();
        }
    }
}
