using Common.Utilities;
using GameConfigs;
using GameEvent.Events;
using Newtonsoft.Json;
using UnityEngine;

namespace PlayerData
{
    // Loads and saves the player's resources and reward state, and gives them as JSON for the cloud.
    public class PlayerDatabaseManager
    {
        public static string resourceFile = "/playerres.dat";
        public static string rewardFile = "/reward.dat";

        public PlayerResources PlayerResources { get; private set; }
        public RewardData RewardData { get; private set; }

        public PlayerDatabaseManager()
        {
            PlayerResources = FileHelper.LoadPlayerResourceFromFile<PlayerResources>(resourceFile) ?? NewPlayerResources();
            RewardData = FileHelper.LoadPlayerResourceFromFile<RewardData>(rewardFile) ?? new RewardData();
        }

        private static PlayerResources NewPlayerResources()
        {
            var res = new PlayerResources();
            var config = Singleton<GameConfigManager>.Instance.GetValue();
            res.Values[PlayerResourceType.Gold] = 1000;
            res.Values[PlayerResourceType.Gem] = 50;
            res.Values[PlayerResourceType.Stamina] = config.PLAYER_RES_MAXVALUE;
            res.Values[PlayerResourceType.Power] = config.PLAYER_RES_MAXVALUE;
            res.Values[PlayerResourceType.Level] = 1;
            res.Values[PlayerResourceType.InventorySlot] = config.INVENTORY_SLOT_PER_PAGE * 2;
            return res;
        }

        public void SaveData()
        {
            FileHelper.SaveDataToFile(PlayerResources, resourceFile);
            FileHelper.SaveDataToFile(RewardData, rewardFile);
        }

        public string JsonPlayerResourceDataFormat
        {
            get { return JsonConvert.SerializeObject(PlayerResources); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("PlayerResource json value IsNullOrEmpty");
                    return;
                }
                PlayerResources = JsonConvert.DeserializeObject<PlayerResources>(value) ?? NewPlayerResources();
                SaveData();
            }
        }

        public string JsonRewardDataFormat
        {
            get { return JsonConvert.SerializeObject(RewardData); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("Reward json value IsNullOrEmpty");
                    return;
                }
                RewardData = JsonConvert.DeserializeObject<RewardData>(value) ?? new RewardData();
                SaveData();
            }
        }
    }
}
