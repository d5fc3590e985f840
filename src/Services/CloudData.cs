/*
 * The player's cloud save: the JSON of each manager's data, kept under users/{uid}.
 */
namespace Services
{
    public class CloudData
    {
        public bool isAuthenticatedWithGoogle;
        public string jsonMainQuestData;
        public string jsonRewardData;
        public string jsonTutorialData;
        public string jsonGameSettingData;
        public string jsonBossData;
        public string jsonCreepData;
        public string jsonInventoryData;
        public string jsonHeroData;
        public string jsonMapData;
        public string jsonPlayerResourceData;
        public string towerData;
        public string iapEvent;
        public string collectItemEvent;
    }
}
