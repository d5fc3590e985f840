using System.Collections.Generic;
using Database;
using UnityEngine;

namespace Gameplay
{
    [CreateAssetMenu(fileName = "Gameplay Parameters", menuName = "Gameplay/Parameters")]
    public class GameplayParameters : ScriptableObject
    {
        public GameMode GameMode;
        public int MapID;
        public int StarLevel;
        public int FloorId;
        public bool isAutoReplayLoop;
        public bool isAutoOnStart;
        public GameplayBackground gameplayBackground;
        public SpellType SpellType;
        public int ExpCampainBonus;
        public List<RewardAndGiftStruct> ListStarReward = new List<RewardAndGiftStruct>();
        public List<RewardAndGiftStruct> ListWinReward = new List<RewardAndGiftStruct>();
        public List<RewardAndGiftStruct> ListBonusReward = new List<RewardAndGiftStruct>();
        public List<RewardAndGiftStruct> ListLoseReward = new List<RewardAndGiftStruct>();
        public List<CardReward> ListCardReward = new List<CardReward>();
        public int BossId;
        public int CurrentBossHealth;
        public int ArenaBasePoint = 10;
        public int ArenaDeltaPoint = 1;

        [Header("ARAM")]
        public int maxAliveHero = 3;
        public float invokeCooldown = 5;
        public float startDeadCooldown = 10;
        public float timeStepToRaiseDeadCooldown = 60;
        public float deadCooldownIncreasement = 5;
        public float delayEachWave = 10;
        public float delayEachUnit = 1;
        public int waveCountToSpawnCannon = 3;
        public float bonusDamageAfterDestroyTower = 0.2f;
        public float bonusArmorAfterDestroyTower = 0.2f;

        public void ClearData()
        {
            ResetListReward();
            ListStarReward.Clear();
            ListCardReward.Clear();
            MapID = 0;
            StarLevel = 0;
            FloorId = 0;
            ExpCampainBonus = 0;
        }

        public void ResetListReward()
        {
            ListWinReward.Clear();
            ListBonusReward.Clear();
            ListLoseReward.Clear();
        }

        public void SetBossParameter(int bossId, int star, int health)
        {
            BossId = bossId;
            StarLevel = star;
            CurrentBossHealth = health;
        }

        public void AddWinReward(RewardAndGiftStruct reward) => ListWinReward.Add(reward);

        public void AddLoseReward(RewardAndGiftStruct reward) => ListLoseReward.Add(reward);

        public void AddBonusReward(RewardAndGiftStruct reward) => ListBonusReward.Add(reward);

        // After the rewards were granted a second time (video ad), the lists show twice their values.
        public void DoubleRewardFromWinAndBonus()
        {
            Double(ListWinReward);
            Double(ListBonusReward);
        }

        private static void Double(List<RewardAndGiftStruct> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var reward = list[i];
                reward.rewardValue *= 2;
                list[i] = reward;
            }
        }

        public void SetDailyBossHp(int health)
        {
            CurrentBossHealth = health;
            DatabaseManager.Instance.BossDatabaseManager.SetDailyBossHp(BossId, health);
        }

        public void SetBossEventHp(int health)
        {
            CurrentBossHealth = health;
            DatabaseManager.Instance.BossDatabaseManager.SetEventBossHp(BossId, health);
        }
    }
}
