/*
 * Turns world boss damage into a score. Start resets the static score, and each damage report from
 * WorldBossStatsManager is added and shown. When the allies lose, the score is saved as boss
 * damage and gold is granted once.
 */
using Common.Utilities;
using Database;
using Managers.Inventory;
using UnityEngine;
using UnityEngine.UI;
using BossSystem.Data;

namespace Gameplay
{
    public class WorldBossPointShower : MonoBehaviour
    {
        [SerializeField] private Text textPoint;
        private static long score = 0;
        public static long Score
        {
            get
            {
                return score;
            }
        }
        [SerializeField]
        private int startGoldReward = 5000;
        [SerializeField]
        private float goldRewardMultiplier = 0.001f;

        private void Start()
        {
            score = 0;
            WorldBossStatsManager.reportDamageTaken += RecordPoint;
            GameplayManager.Instance.gameEvent += Instance_gameEvent;
        }

        private void OnDestroy()
        {
            WorldBossStatsManager.reportDamageTaken -= RecordPoint;
            GameplayManager.Instance.gameEvent -= Instance_gameEvent;
        }

        private void Instance_gameEvent(EGameplayEvents gameEvent)
        {
            if(gameEvent != EGameplayEvents.AllyLose)
            {
                return;
            }

            // Unsubscribing here makes the save and the reward run only once per battle.
            GameplayManager.Instance.gameEvent -= Instance_gameEvent;
            DatabaseManager.Instance.BossDatabaseManager.SetDamageToBoss(BossType.WorldBoss, 0, score);
            // A score of zero gives no gold. Otherwise, with the defaults, the reward is 5000 plus
            // score × 0.001, so a score of 200,000 gives 5200.
            int rewardGold = score == 0 ? 0 : (int)(startGoldReward + score * goldRewardMultiplier);
            RewardAndGiftStruct gold = new RewardAndGiftStruct();
            gold.rewardID = 195;
            gold.rewardValue = rewardGold;
            GameplayComponentCacher.Instance.GameplayParameters.AddBonusReward(gold);

            InventoryManager.Instance.AddItem(gold.rewardID, gold.rewardValue, false, false);

        }

        private void RecordPoint(float takenDamageOnWorldBoss)
        {
            // Each report is truncated before it is added, so 12.9 adds 12.
            score += (int)takenDamageOnWorldBoss;
            ShowPoint();
        }

        private void ShowPoint()
        {
            // The N0 format adds group separators and no decimals, for example 1,234,567.
            textPoint.text = string.Format("{0:N0}", score);
        }
    }
}
