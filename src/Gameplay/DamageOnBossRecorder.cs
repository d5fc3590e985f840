/*
 * Adds up all damage the boss reports and, when the match is won or lost, turns the total into a
 * gold bonus reward.
 */
using UnityEngine;

namespace Gameplay
{
    public class DamageOnBossRecorder : MonoBehaviour
    {
        public float TotalDamageOnBoss
        {
            get { return totalDamageOnBoss; }
        }

        [SerializeField]
        private float totalDamageOnBoss;
        [SerializeField]
        private int startGoldReward = 1000;
        [SerializeField]
        private float goldRewardMultiplier = 0.001f;

        private void Start()
        {
            BossStatsManager.reportDamageTaken += BossStatsManager_reportDamageTaken;
            GameplayManager.Instance.gameEvent += Instance_gameEvent;
        }
        /// <summary>
        /// Both subscriptions are removed, including the static one that would outlive this object.
        /// </summary>
        private void OnDestroy()
        {
            BossStatsManager.reportDamageTaken -= BossStatsManager_reportDamageTaken;
            GameplayManager.Instance.gameEvent -= Instance_gameEvent;
        }
        private void BossStatsManager_reportDamageTaken(float value)
        {
            totalDamageOnBoss += value;
        }

        private void Instance_gameEvent(EGameplayEvents gameEvent)
        {
            switch (gameEvent)
            {
                case EGameplayEvents.AllyWin:
                case EGameplayEvents.AllyLose:
                    // Unsubscribing first means the bonus is added only once per match.
                    GameplayManager.Instance.gameEvent -= Instance_gameEvent;
                    // No damage gives no reward. Otherwise, with the defaults, the reward is 1000
                    // plus 0.1% of the total, so 250000 damage gives 1250.
                    int rewardValue = (totalDamageOnBoss == 0)?0: (int)(startGoldReward + totalDamageOnBoss * goldRewardMultiplier);
                    var rewardBonus = new RewardAndGiftStruct();
                    rewardBonus.rewardID = 195;
                    rewardBonus.rewardValue = rewardValue;
                    GameplayComponentCacher.Instance.GameplayParameters.AddBonusReward(rewardBonus);
                    break;
            }
        }
    }
}
