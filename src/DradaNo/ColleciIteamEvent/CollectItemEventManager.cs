/*
 * Runs the item-exchange event. It loads the receipt database from Resources, loads or creates the
 * player's claim counts from a save file, and resets those counts when the remote event id
 * changes. The UI uses RewardAvailable and IsRewardVail to test claimability and calls
 * ClaimReward, which grants the reward, takes the materials and cost, bumps the count and saves.
 * JsonDataFormat reads or replaces the same user data as a JSON string. IsActive and GetRemainTime
 * compare the database's tick window with the local clock.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.DradaNo.Base.GameEvents;
using Common.Utilities;
using GameConfigs;
using GameEvent;
using GameEvent.Contracts;
using GDradaNo.ColleciIteamEvent.Models;
using DradaNo.Base;
using DradaNo.Base.GameEvents;
using DradaNo.Base.Logics;
using DradaNo.ColleciIteamEvent.Data;
using Hero.Manager;
using Hero.Models;
using Managers.Inventory;
using Newtonsoft.Json;
using PlayerData;
using Scene_Main_Menu.Special_Shop.Data;
using UniRx;
using UnityEngine;

namespace DradaNo.ColleciIteamEvent
{
    public class CollectItemEventManager : Singleton<CollectItemEventManager>, IGOESubEvent
    {
        private CollectItemEventDatabase database;
        private CollectItemEventUserData userData;
        /// <summary>
        /// Relative save path handed to FileHelper for both loading and saving.
        /// </summary>
        string userDataPath = "/collectitem.dat";
        string databasePath = "Data/Events/CollectItemEventDatabase";
        CompositeDisposable disposable = new CompositeDisposable();

        public void WarmUp()
        {
        }

        /// <summary>
        /// Order matters: the database must be loaded before LoadUserData seeds counts from its
        /// receipts, and user data must exist before CheckEventId compares ids.
        /// </summary>
        void Start()
        {
            Init();
            LoadUserData();
            CheckEventId();
            Singleton<EventDispatcher>.Instance.AddListener<ReInitDataEvent>(HandlerReinitData);
        }

        /// <summary>
        /// Discards all claims, seeds a zero count for every receipt in the database and writes the
        /// file.
        /// </summary>
        void HandlerReinitData(ReInitDataEvent @event)
        {
            userData = new CollectItemEventUserData();
            foreach (var receipt in database.Data)
            {
                userData.exchangeRewardClaimCount.Add(receipt.Id, 0);
            }

            SaveUserData();
        }

        public int GetCurrentClaimCount(ExchangeRewardReceipt receipt)
        {
            return userData.GetRewardExchangeClaimCount(receipt.Id);
        }

        public List<ExchangeRewardReceipt> GetExchangeRewardReceipts()
        {
            return database.Data;
        }

        public void LoadUserData()
        {
            userData = FileHelper.LoadPlayerResourceFromFile<CollectItemEventUserData>(userDataPath);
            // When the loader returns null, a record with a zero count per receipt is built and
            // saved at once.
            if (userData == null)
            {
                userData = new CollectItemEventUserData();
                foreach (var receipt in database.Data)
                {
                    userData.exchangeRewardClaimCount.Add(receipt.Id, 0);
                }

                SaveUserData();
            }
        }

        /// <summary>
        /// Resets progress only when the remote id is non-empty, differs from the saved one and is
        /// not the configured default. For example, saved id A and remote B yield fresh zero counts
        /// tagged B, while a remote id equal to the default keeps A's counts.
        /// </summary>
        private void CheckEventId()
        {
            var idFromUserData = userData.eventId;
            // RemoteSettings returns the configured default id when the key is absent.
            var idFromServer = RemoteSettings.GetString(
                Singleton<GameConfigManager>.Instance.Config.EVENT_ID,
                Singleton<GameConfigManager>.Instance.Config.DEFAULT_EVENT_ID);
            if (!string.IsNullOrEmpty(idFromServer))
            {
                if (idFromUserData == idFromServer)
                {
                }
                else
                {
                    if (idFromServer == Singleton<GameConfigManager>.Instance.Config.DEFAULT_EVENT_ID)
                    {
                    }
                    else
                    {
                        userData = new CollectItemEventUserData();
                        userData.eventId = idFromServer;
                        foreach (var receipt in database.Data)
                        {
                            userData.exchangeRewardClaimCount.Add(receipt.Id, 0);
                        }

                        SaveUserData();
                    }
                }
            }
        }

        public void SaveUserData()
        {
            FileHelper.SaveDataToFile(userData, userDataPath);
        }


        public string JsonDataFormat
        {
            get => JsonConvert.SerializeObject(userData);
            set
            {
                // Empty input is ignored with a warning, and a parse failure logs the error and
                // restores the previous record; both return before the file is written.
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("BossData json value IsNullOrEmpty");
                    return;
                }

                var previousUserData = userData;
                userData = new CollectItemEventUserData();
                try
                {
                    userData = JsonConvert.DeserializeObject<CollectItemEventUserData>(value);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    userData = previousUserData;
                    return;
                }


                // Imported data goes through the same event id check as a fresh load before it is
                // written.
                CheckEventId();
                SaveUserData();
            }
        }

        public bool RewardAvailable()
        {
            foreach (var receipt in database.Data)
            {
                if (IsRewardVail(receipt))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A receipt that crafts a hero the player already owns is never claimable. Otherwise it
        /// needs claims below the receipt's ClaimCount, an affordable craft cost and every material
        /// in its required amount.
        /// </summary>
        public bool IsRewardVail(ExchangeRewardReceipt receipt)
        {
            var material = receipt.MaterialList;
            var cost = receipt.CraftCostList;
            var recieptClaimCount = receipt.ClaimCount;

            // This lookup inserts a zero entry for an unseen id, which ClaimReward later relies on
            // when incrementing.
            var claimCount = userData.GetRewardExchangeClaimCount(receipt.Id);
            if (userData.exchangeRewardClaimCount.ContainsKey(receipt.Id))
            {
                claimCount = userData.exchangeRewardClaimCount[receipt.Id];
            }

            var inventory = Singleton<InventoryManager>.Instance;
            var playerManager = Singleton<PlayerManager>.Instance;

            if (receipt.HeroCrafted != null && receipt.HeroCrafted.id != Hero.Data.HeroId.None &&
                Singleton<HeroManager>.Instance.IsContainHero(receipt.HeroCrafted.id))
            {
                return false;
            }

            if (claimCount < recieptClaimCount && playerManager.IsValueVaild(cost))
            {
                foreach (var materialItem in material)
                {
                    if (!inventory.IsItemValueVaild(materialItem.ItemId, materialItem.ItemValue))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// Revalidates first, then grants the reward before consuming materials and cost. The
        /// increment always finds its key because IsRewardVail has just ensured one. The count is
        /// then saved, the refresh message updates the panel icon, and analytics records the
        /// receipt id.
        /// </summary>
        public void ClaimReward(ExchangeRewardReceipt receipt)
        {
            if (IsRewardVail(receipt))
            {
                receipt.OnClaimReward();
                var inventory = Singleton<InventoryManager>.Instance;
                inventory.ConsumeItems(receipt.MaterialList);
                Singleton<PlayerManager>.Instance.ConsumeResourceValue(receipt.CraftCostList);
                userData.exchangeRewardClaimCount[receipt.Id] += 1;
                SaveUserData();
                MessageBroker.Default.Publish(new RefreshCollectionPanelEvent());
                AnalyticsManager.LogExchangeEventRewardEvent(receipt.Id);
            }
        }

        public void Init()
        {
            database = Utilities.LoadScriptableObject<CollectItemEventDatabase>(databasePath);
        }

        public bool IsActive()
        {
            // Inclusive at both ends: the event is active when start <= DateTime.Now.Ticks <= end,
            // measured on the local clock.
            long startTimeAsTick = database.StartTime;
            long endTimeInAsTick = database.EndTime;

            if (DateTime.Now.Ticks >= startTimeAsTick && !(DateTime.Now.Ticks > endTimeInAsTick))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Formats the remaining span from its days, hours and minutes components; 1 day 2 hours 30
        /// minutes left gives "1d :2h :30m". At or past the end it returns the finished text
        /// instead.
        /// </summary>
        public string GetRemainTime()
        {
            var current = DateTime.Now.Ticks;

            var remainTime = database.EndTime - current;
            var remainTimeAsString = string.Empty;
            if (remainTime > 0)
            {
                TimeSpan timeSpan = TimeSpan.FromTicks(remainTime);
                remainTimeAsString = string.Format("{0}d :{1}h :{2}m", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
            }
            else
            {
                remainTimeAsString = "Event has finished";
            }
            return remainTimeAsString;
        }

        public string GetEventName()
        {
            // Name and description are stored as strings passed through
            // GameSettingManager.GetString.
            return GameSettingManager.GetString(database.EventName);
        }

        public string GetEventDes()
        {
            return GameSettingManager.GetString(database.EventDes);
        }
    }
}
