/*
 * Runs the tower mode as a singleton: it loads the static tower database and upgrade tables, then
 * reads the player's saved progress from a local file. The public methods read and change that
 * progress: shop slots, owned towers with their levels and skills, the chosen tower and capital,
 * map stars, and daily hero play counts. Every change is written back to the file at once and is
 * usually followed by a MessageBroker event that listeners react to. Init must run first, because
 * every other method reads the loaded database, upgrade tables and user data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.BossSystem.Data;
using Assets.Scripts.Hero.Data;
using CongSyvazaChien.TowerSystem.Models;
using CongSyvazaChien.TowerSystem.UiControler;
using Common.Utilities;
using Firebase.Database;
using GameEvent.Events;
using Gameplay;
using Hero.Data;
using Hero.Models;
using Managers.Inventory;
using PlayerData;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CongSyvazaChien.TowerSystem
{
    public class CTManager : Singleton<CTManager>
    {
        /// <summary>
        /// Relative file name passed to FileHelper for loading and saving the player's progress.
        /// </summary>
        private string userDataPath = "/ct.dat";
        private string databasePath = "Data/Cong Syvaza/CT Database";
        private string upgradeDatabasePath = "Data/Cong Syvaza/CT UpgradeDatabase";

        /// <summary>
        /// Player progress for this mode; it is created or loaded in LoadUserData and saved after
        /// every change.
        /// </summary>
        private CongthanhUserData userData;

        private CongSyvazaDatabase database;

        private CTUpgradeDataBase upgradeDataBase;

        public void WarmUp()
        {
        }

        private void Awake()
        {
            Init();
        }

        public List<CTMapModel> GetMapDataList()
        {
            return database.MapDataList;
        }

        public List<CTTowerModel> GetTowerDataList()
        {
            // Entries with an Id below 100 count as ordinary towers; those at 100 or above are
            // capitals (see GetCapiitalDataList).
            return database.TowerDataList.FindAll(model => (int)model.Id < 100);
        }

        public List<CTTowerModel> GetCapiitalDataList()
        {
            return database.TowerDataList.FindAll(model => (int)model.Id >= 100);
        }

        public CongSyvazaDatabase GetDatabase()
        {
            return database;
        }

        public CTUpgradeDataBase UpgradeDataBase()
        {
            return upgradeDataBase;
        }

        /// <summary>
        /// The order matters: LoadUserData fills new progress with one star slot per map, so the
        /// database must load first, and both reset checks read userData.
        /// </summary>
        private void Init()
        {
            database = Utilities.LoadScriptableObject<CongSyvazaDatabase>(databasePath);
            upgradeDataBase = Utilities.LoadScriptableObject<CTUpgradeDataBase>(upgradeDatabasePath);
            LoadUserData();
            CheckTimeAndResetHeroPlayCount();
            CheckTimeNResetShop();
        }

        /// <summary>
        /// Daily reset: once the saved reset time has passed, this restores the shop's manual
        /// refresh allowance, sets every map's stars to zero, clears hero play counts and sets the
        /// next reset to the start of tomorrow.
        /// </summary>
        public void CheckTimeAndResetHeroPlayCount()
        {
            if (DateTime.Now.Ticks > userData.NextTimeReset)
            {
                userData.CurrentRefreshTime = database.MaximumShopRefreshTime;

                ResetMapStarData();

                ResetHeroPlayCountData();
            }
        }

        /// <summary>
        /// If no save file can be read, progress starts with zero stars for each map. The result is
        /// saved straight away, so the file exists from the first launch on.
        /// </summary>
        private void LoadUserData()
        {
            userData = FileHelper.LoadPlayerResourceFromFile<CongthanhUserData>(userDataPath);
            if (userData == null)
            {
                userData = new CongthanhUserData();
                foreach (CTMapModel mapData in database.MapDataList)
                {
                    userData.MapStarData.Add(0);
                }
            }

            // A loaded save whose star list is empty gets one zero entry per map here.
            CheckMapStarData();

            SaveUserData();
        }

        private void SaveUserData()
        {
            FileHelper.SaveDataToFile(userData, userDataPath);
        }

        /// <summary>
        /// Rolls a new shop once the stored auto-refresh time has passed; ResetCTShop also sets the
        /// next time.
        /// </summary>
        public void CheckTimeNResetShop()
        {
            if (DateTime.Now.Ticks > userData.NextTimeShopAutoRefresh)
            {
                ResetCTShop();
            }
        }

        /// <summary>
        /// slotId indexes the current shop slots. The slot holds an index into
        /// database.ShopItemData, and CurrentItemBuyCount is kept in the same slot order.
        /// </summary>
        public void OnBuyItem(int slotId)
        {
            int itemId = userData.CurrentShopItemList[slotId];
            CTShopItemData itemData = database.ShopItemData[itemId];
            if (itemData != null)
            {
                var playerManager = PlayerManager.Instance;

                // The price is checked first and only then taken, so the slot's buy count, the
                // inventory and the save file change only after a payment that succeeded.
                if (playerManager.IsValueVaild(itemData.Price))
                {
                    userData.CurrentItemBuyCount[slotId]++;
                    playerManager.ConsumeResourceValue(itemData.Price);
                    InventoryManager.Instance.AddItem(itemData.Item.ItemId, itemData.Item.ItemValue);
                    SaveUserData();
                    MessageBroker.Default.Publish(new CTEventShopRefresh());
                }
            }
        }

        /// <summary>
        /// A manual refresh needs a refresh left for the day and enough resources for
        /// database.RefreshShopValue. The daily reset restores the refresh count to
        /// MaximumShopRefreshTime.
        /// </summary>
        public void OnForceRefreshShop()
        {
            if (userData.CurrentRefreshTime > 0)
            {
                var playerManager = PlayerManager.Instance;
                if (playerManager.IsValueVaild(database.RefreshShopValue))
                {
                    playerManager.ConsumeResourceValue(database.RefreshShopValue);
                    userData.CurrentRefreshTime--;
                    RefreshCTShopItemList();
                }
            }
        }

        /// <summary>
        /// Draws database.TotalShopItem random indices in [0, ShopItemData.Count). Unity's integer
        /// Random.Range leaves out its upper bound, and the same item can fill several slots.
        /// </summary>
        public List<int> GetShopItems()
        {
            List<int> itemList = new List<int>();
            int totalItem = database.ShopItemData.Count;
            for (int i = 0; i < database.TotalShopItem; i++)
            {
                itemList.Add(Random.Range(0, totalItem));
            }

            return itemList;
        }

        /// <summary>
        /// Replaces the slots and resets the buy-count list to one zero per slot, so both lists
        /// keep the same length.
        /// </summary>
        public void RefreshCTShopItemList()
        {
            userData.CurrentShopItemList = GetShopItems();
            userData.CurrentItemBuyCount = new List<int>();
            foreach (var unused in userData.CurrentShopItemList)
            {
                userData.CurrentItemBuyCount.Add(0);
            }

            SaveUserData();
            MessageBroker.Default.Publish(new CTEventShopRefresh());
        }

        public void ResetCTShop()
        {
            // Rounds the next auto-refresh up to the next full hour. At 14:25, for example, the
            // value is today's start plus 15 steps of TimeHelper.OneHour, which is 15:00. At 23:40
            // it becomes 24 steps, which is midnight.
            userData.NextTimeShopAutoRefresh = (DateTime.Now.Hour + 1) * TimeHelper.OneHour + DateTime.Today.Ticks;
            RefreshCTShopItemList();
        }

        public int GetCurrentRefreshTime()
        {
            return userData.CurrentRefreshTime;
        }

        public long GetNextTimeShopReset()
        {
            return userData.NextTimeShopAutoRefresh;
        }

        public List<int> GetCurrentItemBuyCount()
        {
            return userData.CurrentItemBuyCount;
        }

        public List<CTShopItemData> GetCurrentShopItem()
        {
            List<CTShopItemData> list = new List<CTShopItemData>();
            for (int i = 0; i < userData.CurrentShopItemList.Count; i++)
            {
                list.Add(database.ShopItemData[userData.CurrentShopItemList[i]]);
            }

            return list;
        }

        #region Tower logic

        /// <summary>
        /// Returns the cost entry for leveling up from currentTowerLevel, or null once the level
        /// reaches database.TowerLevelMax.
        /// </summary>
        public UpgradeData GetTowerUpgradeData(int currentTowerLevel)
        {
            if (currentTowerLevel < database.TowerLevelMax)
            {
                return upgradeDataBase.TowerUpgradeConfig[currentTowerLevel];
            }

            return null;
        }

        public CTTowerVisualData GetTowerVisual(TowerId towerId)
        {
            CTTowerVisualData visualData = database.ToweVisualList.Find(data => data.Id == towerId);

            return visualData;
        }

        /// <summary>
        /// Returns -1 and logs an error if the player does not own the tower; callers test for a
        /// negative value.
        /// </summary>
        public int GetTowerLevel(TowerId towerId)
        {
            List<TowerUserData> towerList = userData.TowerData;
            TowerUserData towerData = towerList.Find(data => data.Id == towerId);
            if (towerData != null)
            {
                return towerData.Level;
            }
            else
            {
                Debug.LogError("Chua so huu tru nay");
                return -1;
            }
        }

        /// <summary>
        /// For capitals, UpgradeLevel is the index into CapitalUpgradeResourceList, so an entry is
        /// needed for each possible UpgradeLevel. The event that follows carries the tower's Level.
        /// </summary>
        public void EvolveCapital(TowerId id)
        {
            if (IsOwnTower(id))
            {
                var playerManager = PlayerManager.Instance;

                int currentLevel = userData.TowerData.Find(data => data.Id == id).UpgradeLevel;

                PlayerResourceWithValue upgradeResource = upgradeDataBase.CapitalUpgradeResourceList[currentLevel];

                if (playerManager.IsValueVaild(upgradeResource, 1, true))
                {
                    playerManager.ConsumeResourceValue(upgradeResource);
                    int towerDataIndex = userData.TowerData.FindIndex(towerData => towerData.Id == id);
                    userData.TowerData[towerDataIndex].UpgradeLevel++;
                    SaveUserData();
                    MessageBroker.Default.Publish(
                        new CTEventTowerLevelUp(id, userData.TowerData[towerDataIndex].Level));
                }
            }
        }

        /// <summary>
        /// Levels run from 0 to TowerLevelMax - 1. With TowerLevelMax 10, for example, a tower at
        /// level 9 is refused. The cost row is chosen by the current level, and numberLevel goes to
        /// both the check and the consume call.
        /// </summary>
        public void UpgradeTowerLevel(TowerId towerId, int numberLevel = 1)
        {
            int towerLevel = GetTowerLevel(towerId);

            if (towerLevel >= 0)
            {
                if (towerLevel >= database.TowerLevelMax - 1)
                {
                    Debug.LogError("This tower level reach max");
                    return;
                }

                var playerManager = PlayerManager.Instance;

                // Leaving the method is the only feedback when resources are short: the last
                // argument true is passed to IsValueVaild, and nothing is saved or published.
                List<PlayerResourceWithValue> upgradeCostList = upgradeDataBase.TowerUpgradeConfig[towerLevel].UpgradeCostList;
                if (playerManager.IsValueVaild(upgradeCostList, numberLevel, true))
                {
                    playerManager.ConsumeResourceValue(upgradeCostList,numberLevel);
                    int towerDataIndex = userData.TowerData.FindIndex(towerData => towerData.Id == towerId);
                    userData.TowerData[towerDataIndex].Level += numberLevel;
                    SaveUserData();
                    MessageBroker.Default.Publish(
                        new CTEventTowerLevelUp(towerId, userData.TowerData[towerDataIndex].Level));
                }
            }
        }

        /// <summary>
        /// Buying a tower takes its price from database.TowerUnlockValues. A tower with no entry
        /// there cannot be bought this way. A new tower starts at level 0 with three skill levels,
        /// all at 0.
        /// </summary>
        public void UnlockTower(TowerId id)
        {
            if (!IsOwnTower(id))
            {
                TowerUnlockValue towerUnlockValue = database.TowerUnlockValues.Find(value => value.Id == id);
                if (towerUnlockValue != null)
                {
                    var playerManager = PlayerManager.Instance;

                    if (playerManager.IsValueVaild(towerUnlockValue.Value, 1, true))
                    {
                        playerManager.ConsumeResourceValue(towerUnlockValue.Value, true);
                        userData.TowerData.Add(new TowerUserData()
                        { Id = id, Level = 0, SkillsLevel = new List<int>() { 0, 0, 0 } });
                        SaveUserData();
                        MessageBroker.Default.Publish(new CTEventTowerUnlock(id));
                    }
                }
            }
        }
        
        public bool CheckResourceToPlay(bool showPopupOutofResource = false)
        {
            return PlayerManager.Instance.IsValueVaild(database.ResourceToPlay, 1, showPopupOutofResource);
        }

        /// <summary>
        /// Grants the given tower record as it is, without cost, and ignores it if a tower with
        /// that Id is already owned.
        /// </summary>
        public void UnlockTower(TowerUserData towerData)
        {
            if (!IsOwnTower(towerData.Id))
            {
                userData.TowerData.Add(towerData);
                SaveUserData();
                MessageBroker.Default.Publish(new CTEventTowerUnlock(towerData.Id));
            }
        }

        public TowerId GetCurrentTower()
        {
            return userData.CurrentTower;
        }

        public TowerId GetCurrentNexus()
        {
            return userData.CurrentCapital;
        }

        /// <summary>
        /// The database entry is deep-cloned, so writing the player's levels onto it leaves the
        /// shared database asset as it was. Returns null if the tower is not owned.
        /// </summary>
        public CTTowerModel GetFullDataUserTower(TowerId towerId)
        {
            TowerUserData towerData = userData.TowerData.Find(data => data.Id == towerId);
            if (towerData == null)
            {
                Debug.LogError("Chua so huu tru nay");
                return null;
            }

            CTTowerModel dbTowerModel = (CTTowerModel)Utilities.DeepClone(database.TowerDataList.Find(data => data.Id == towerId));
            dbTowerModel.Level = towerData.Level;
            dbTowerModel.SkillsLevel = towerData.SkillsLevel;
            dbTowerModel.UpgradeLevel = towerData.UpgradeLevel;
            return dbTowerModel;
        }

        /// <summary>
        /// Like GetFullDataUserTower, but it takes the player record directly and does not check
        /// ownership.
        /// </summary>
        public CTTowerModel GetTowerModel(TowerUserData towerUserData)
        {
            CTTowerModel dbTowerModel = (CTTowerModel)Utilities.DeepClone(database.TowerDataList.Find(data => data.Id == towerUserData.Id));
            dbTowerModel.Level = towerUserData.Level;
            dbTowerModel.SkillsLevel = towerUserData.SkillsLevel;
            dbTowerModel.UpgradeLevel = towerUserData.UpgradeLevel;
            return dbTowerModel;
        }

        public CTTowerModel GetFullDataTower(TowerId towerId, int level = 0)
        {
            CTTowerModel dbTowerModel = (CTTowerModel)Utilities.DeepClone(database.TowerDataList.Find(data => data.Id == towerId));
            dbTowerModel.Level = level;
            return dbTowerModel;
        }

        #endregion

        #region skill logic

        public UpgradeData GetResourceForUpgradeSkill(int currentLevel)
        {
            return upgradeDataBase.SkillUpgradeDatas[currentLevel];
        }

        /// <summary>
        /// towerData is the list's own element, so the increment already changes the stored record;
        /// writing it back at its index keeps that record in place before saving.
        /// </summary>
        public void UpgradeTowerSkill(TowerId towerId, int skillIndex)
        {
            TowerUserData towerData = userData.TowerData.Find(data => data.Id == towerId);
            int currentSkillLvl = towerData.SkillsLevel[skillIndex];
            // The same check also takes care of payment: it confirms the cost, and true lets it
            // show a popup when resources are short.
            if (IsSkillReadyToUpgrade(towerData.Level, currentSkillLvl, true))
            {
                PlayerManager.Instance.ConsumeResourceValue(GetResourceForUpgradeSkill(currentSkillLvl).UpgradeCostList);
                int towerIndexInArray = userData.TowerData.IndexOf(towerData);
                towerData.SkillsLevel[skillIndex]++;
                userData.TowerData[towerIndexInArray] = towerData;
                SaveUserData();
                MessageBroker.Default.Publish(new CTEventSkillLevelUp());
            }
        }

        /// <summary>
        /// Levels at or above SkillLevelMax give an empty list instead of asking the turret skill
        /// database.
        /// </summary>
        public List<VisualSkillDataConfig> GetSkillDataConfig(TowerId towerId, int skillIndex = 0, int level = 0)
        {
            if (level >= database.SkillLevelMax)
            {
                return new List<VisualSkillDataConfig>();
            }
            return GameSingleton.Instance.TurretSkillDatabaseManager.GetTurretSkillInfoData((int)towerId, skillIndex, level);
        }

        public TowerSkillModel GetSkillData(TowerSkillId skillId)
        {
            return database.TowerSkillDataList.Find(model => model.SkillId == skillId);
        }

        public Sprite GetSkillIcon(TowerSkillId skillId)
        {
            TowerSkillModel skillData = database.TowerSkillDataList.Find(model => model.SkillId == skillId);
            if (skillData != null)
            {
                return skillData.Icon;
            }
            return null;
        }

        /// <summary>
        /// A skill must stay below its tower's level and below SkillLevelMax. With tower level 3,
        /// for example, skill level 2 can upgrade but 3 cannot. After that the cost for the current
        /// skill level must be affordable.
        /// </summary>
        public bool IsSkillReadyToUpgrade(int towerLevel, int skillLevel, bool showPopup = false)
        {
            return skillLevel < towerLevel && skillLevel < database.SkillLevelMax
                   && PlayerManager.Instance.IsValueVaild(GetResourceForUpgradeSkill(skillLevel).UpgradeCostList,1,showPopup);
        }

        #endregion

        #region Capital Logic

        public UpgradeData GetCapitalUpgradeData(int currentCapitalLevel)
        {
            return upgradeDataBase.CapitalUpgradeData[currentCapitalLevel];
        }

        #endregion

        #region StageLogic

        public CTMapModel GetMapData(int mapId)
        {
            CTMapModel mapData = database.MapDataList.Find(data => data.Id == mapId);
            if (mapData == null)
            {
                Debug.LogError("Map data not found: " + mapId);
            }

            return mapData;
        }

        /// <summary>
        /// Leaves a list that already has entries as it is and only fills an empty one.
        /// </summary>
        private void CheckMapStarData()
        {
            if (userData.MapStarData.Any()) return;
            foreach (CTMapModel mapData in database.MapDataList)
            {
                userData.MapStarData.Add(0);
            }
        }

        /// <summary>
        /// MapStarData is indexed by map id, and any star count above zero marks the map as
        /// unlocked.
        /// </summary>
        public bool IsMapUnlock(int mapId)
        {
            return userData.MapStarData[mapId] > 0;
        }

        public void SetMapStar(int mapId, int star = 1)
        {
            userData.MapStarData[mapId] = star;
            SaveUserData();
            MessageBroker.Default.Publish(new CTEventMapStarChange(mapId, star));
        }

        /// <summary>
        /// Returns the highest map index with stars, or -1 when no map has any.
        /// </summary>
        public int GetIdLastMapUnlocked()
        {
            return userData.MapStarData.FindLastIndex(i => i > 0);
        }

        public List<CreepSystem.Data.CreepMinimalData> GetCreeps()
        {
            return database.CreepList;
        }

        #endregion

        public bool IsOwnTower(TowerId id)
        {
            return userData.TowerData.Exists(data => data.Id == id);
        }

        public CTTeamData GetTeamDataFromMap(CTMapModel mapData)
        {
            return new CTTeamData()
            {
                HeroList = mapData.HeroList,
                CapitalData = GetTowerModel(mapData.CapitalData),
                TowerData = GetTowerModel(mapData.TowerData),
            };
        }

        /// <summary>
        /// The current tower and capital are looked up among owned towers, so the ids must point to
        /// owned entries for GetTowerModel to find them.
        /// </summary>
        public CTTeamData GetUserTeamData(List<MinimalHeroData> heroList)
        {
            CTTeamData teamData = new CTTeamData();
            TowerId currentTowerId = userData.CurrentTower;
            TowerId currentCapitalId = userData.CurrentCapital;
            teamData.HeroList = heroList;
            teamData.CapitalData = GetTowerModel(userData.TowerData.Find(towerData => towerData.Id == currentCapitalId));
            teamData.TowerData = GetTowerModel(userData.TowerData.Find(towerData => towerData.Id == currentTowerId));
            return teamData;
        }

        public void AssignTower(TowerId id)
        {
            if (IsOwnTower(id))
            {
                userData.CurrentTower = id;
                SaveUserData();
                MessageBroker.Default.Publish(new CTEventAssignTower(id));
            }
        }

        /// <summary>
        /// Publishes the same CTEventAssignTower event as AssignTower.
        /// </summary>
        public void AssignCapital(TowerId id)
        {
            if (IsOwnTower(id))
            {
                userData.CurrentCapital = id;
                SaveUserData();
                MessageBroker.Default.Publish(new CTEventAssignTower(id));
            }
        }

        /// <summary>
        /// A hero with no entry gets 0 added to the dictionary; this entry is not saved here.
        /// </summary>
        public int GetHeroPlayCount(HeroId id)
        {
            if (!userData.HeroPlayCount.ContainsKey(id))
            {
                userData.HeroPlayCount.Add(id, 0);
            }

            return userData.HeroPlayCount[id];
        }

        public void OnHeroesEnterBattle(List<HeroId> heroes)
        {
            foreach (HeroId heroId in heroes)
            {
                OnHeroEnterBattle(heroId);
            }
        }

        /// <summary>
        /// Each configured reward rolls a value from minValue to maxValue, both included (hence the
        /// +1). A roll of 0 is dropped. With min 0 and max 2, for example, the possible results are
        /// 0, 1 or 2, and 0 adds nothing.
        /// </summary>
        public List<RewardAndGiftStruct> GetRewardData(int mapId)
        {
            List<RewardAndGiftStruct> rewardList = new List<RewardAndGiftStruct>();
            RewardAndGiftStruct temp;
            temp = new RewardAndGiftStruct();
            //Kieemt tra reaward moi map
            List<RewardWithRandomValue> valueList = database.RewardList[mapId].RewardList;
            for (int i = 0; i < valueList.Count; i++)
            {
                temp.rewardID = valueList[i].itemId;
                temp.rewardValue = Random.Range(valueList[i].minValue, valueList[i].maxValue + 1);
                if (temp.rewardValue > 0)
                {
                    rewardList.Add(temp);
                }
            }

            return rewardList;
        }

        /// <summary>
        /// Each hero's count goes up once per battle entry. IsHeroPlayCountVail compares it with
        /// database.HeroPlayCount, and the daily reset clears it.
        /// </summary>
        public void OnHeroEnterBattle(HeroId id)
        {
            if (!userData.HeroPlayCount.ContainsKey(id))
            {
                userData.HeroPlayCount.Add(id, 0);
            }

            userData.HeroPlayCount[id]++;

            SaveUserData();
        }

        public void ResetHeroPlayCountData()
        {
            userData.HeroPlayCount = new Dictionary<HeroId, int>();
            // The next reset is the start of tomorrow, so the hero count reset happens once per
            // calendar day.
            userData.NextTimeReset = DateTime.Today.Ticks + TimeHelper.OneDay;
            SaveUserData();
        }

        public void ResetMapStarData()
        {
            userData.MapStarData.Clear();
            foreach (CTMapModel mapData in database.MapDataList)
            {
                userData.MapStarData.Add(0);
            }

            SaveUserData();
        }

        public bool IsHeroPlayCountVail(HeroId id)
        {
            return GetHeroPlayCount(id) < database.HeroPlayCount;
        }

        #region Logic for call external

        /// <summary>
        /// Both capital stat methods pass the same upgrade tables, Level, UpgradeLevel and
        /// CapitalUpgradeLevelStep to GetAttribute. They differ only in the final true argument and
        /// in whether the result is turned into base stats.
        /// </summary>
        public CharacterBaseStats GetNexusStats(CTTowerModel towerModel)
        {
            return towerModel.GetAttribute(upgradeDataBase.CapitalGainAttributes, towerModel.Level,
                towerModel.UpgradeLevel, upgradeDataBase.CapitalUpgradeLevelStep).GetCharacterBaseStats();
        }

        public HeroAttribute GetCapitalAttribute(CTTowerModel towerModel)
        {
            return towerModel.GetAttribute(upgradeDataBase.CapitalGainAttributes, towerModel.Level,
                towerModel.UpgradeLevel, upgradeDataBase.CapitalUpgradeLevelStep, true);
        }

        #endregion
    }
}
