using Common.Utilities;
using UnityEngine;

namespace GameConfigs
{
    public class GameConfigManager : Singleton<GameConfigManager>
    {
        private const string ConfigPath = "Data/GameConfig";
        private GameConfigScripableObject config;

        public GameConfigScripableObject Config
        {
            get
            {
                if (config == null)
                    config = Resources.Load<GameConfigScripableObject>(ConfigPath) ?? ScriptableObject.CreateInstance<GameConfigScripableObject>();
                return config;
            }
        }

        public GameConfigScripableObject GetValue() => Config;

        public int PlayCount => Config.PLAY_COUNT_TO_SHOW_ADS;

        public int GetGoldReward(int stageId, int mapId) => Config.GOLD_REWARD_PER_STAGE * (stageId + 1);

        public int GetExpReward(int stageId, int mapId) => Config.EXP_REWARD_PER_STAGE * (stageId + 1);
    }
}
