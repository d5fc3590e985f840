using UnityEngine;

namespace GameConfigs
{
    [CreateAssetMenu(fileName = "GameConfig", menuName = "Config/Game Config")]
    public class GameConfigScripableObject : ScriptableObject
    {
        [Header("Hero")]
        public int HERO_LEVEL_MAX = 30;
        public int HERO_STAR_MAX = 6;
        public int SKILL_MAX_LEVEL = 10;
        public float MAGIC_RES_BONUS = 2f;
        public float GOLD_FOR_LEVELUP_FACTOR = 1f;
        [Header("Creep")]
        public int CREEP_LEVEL_MAX = 10;
        public int CREEP_GOLD_LEVELUP_FACTOR = 100;
        [Header("Player resources")]
        public int PLAYER_RES_MAXVALUE = 50;
        public int REGEN_TIME = 300;
        public int INVENTORY_SLOT_PER_PAGE = 20;
        public int INVENTORY_MAX_SLOT = 200;
        public long FREE_BOX_COOLDOWN = 24 * TimeHelper.OneHour;
        [Header("Campaign")]
        public int TOTAL_STAGE = 5;
        public int ENTER_MAP_STAMINA_COST = 5;
        public int GOLD_REWARD_PER_STAGE = 100;
        public int EXP_REWARD_PER_STAGE = 50;
        public int PLAY_COUNT_TO_SHOW_ADS = 3;
        [Header("Boss")]
        public int ENTER_BOSS_COST = 5;
        public int GEM_RESET_DAILYBOSS = 20;
        public int DailyBossResetTime = 8;
        public int ChapterBossLifeTime = 24;
        public int WBOSS_ATK_CHANGE = 3;
        public int WBOSS_RESET_INVERTAL = 8;
        [Header("Tower")]
        public int tw_ExpFactor = 20;
        public long tw_ResetTowerInvertal = 24 * TimeHelper.OneHour;
        public int tw_ChanceEnterFLoor = 3;
        public int tw_ItemClearFloorId = 210;
        public int tw_Scroll = 1;
        public int tw_Power = 5;
        [Header("Craft")]
        public int NUMBER_FRAGMENT_EXCHANGE = 10;
        public int GOLD_VALUE_PER_FRAGMENT = 100;
        [Header("Events")]
        public string EVENT_ID = "event_id";
        public string DEFAULT_EVENT_ID = "none";
        public string IS_SHOW_NOEL_HERO_PACK = "show_noel_hero_pack";
        [Header("Facebook")]
        public int SharePost = 500;
        public int LikePage = 1000;
        public int JoinGroup = 1000;
        [Header("Stats limits")]
        public float MaxMoveSpeed = 10f;
        public float MinMoveSpeed = 1.25f;
        public float MaxAtkSpeed = 3f;
        public float MinAtkSpeed = 0.2f;
        public float MaxMagicResist = 0.8f;
        public float MaxMagicDamage = 5f;
        public float MaxDodgeRate = 0.75f;
        public float MaxCooldown = 0.5f;
        public float MaxSelfHealingEffective = 3f;
        public float MinSelfHealingEffective = 0f;
    }
}
