/*
 * Defines the boss reward tables as a Unity asset. The database keeps one list of reward rows for
 * regular bosses and one for event bosses, and each row ties a boss star value to randomized
 * rewards. Callers read a list through its property, then flatten a row with GetListReward before
 * rolling each entry's Value.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.BossSystem.Data;
using UnityEngine;

namespace Assets.Scripts.BossSystem.Data
{
    [CreateAssetMenu(fileName = "Boss Reward Data", menuName = "Boss/Boss Reward Data")]
    public class BossRewardDatabase : ScriptableObject
    {
        [SerializeField]
        private List<BossRewardData> rewardDataList;
        
        [SerializeField] 
        private List<BossRewardData> eventBossRewardData;

        /// <summary>
        /// Every read calls DeepClone on the serialized list and casts the result back, so each
        /// access is a fresh call; read it once and keep the result rather than reading it inside a
        /// loop.
        /// </summary>
        public List<BossRewardData> RewardDataList => (List<BossRewardData>)global::Common.Utilities.Utilities.DeepClone(rewardDataList);
        public List<BossRewardData> EventBossRewardData => (List<BossRewardData>)global::Common.Utilities.Utilities.DeepClone(eventBossRewardData);
    }

    [Serializable]
    public class BossRewardData
    {
        [SerializeField]
        private int bossStar;

        [SerializeField]
        private RewardWithRandomValue expReward;

        [SerializeField]
        private RewardWithRandomValue goldReward;

        [SerializeField]
        private RewardWithRandomValue gemReward;

        [SerializeField]
        private RewardWithRandomValue heroFragmentReward;

        [SerializeField]
        private List<RewardWithRandomValue> otherReward;

        /// <summary>
        /// Collects rewards in a fixed order: exp, gold, gem, hero fragment, then every otherReward
        /// entry. A fixed slot is skipped when it is null or its maxValue is 0, so gold with min 0
        /// and max 0 drops out while min 0 and max 5 stays. otherReward entries get no such check.
        /// The list holds the row's own reward objects.
        /// </summary>
        public List<RewardWithRandomValue> GetListReward()
        {
            List<RewardWithRandomValue> rewardWithRandomValues = new List<RewardWithRandomValue>();
            if (expReward != null && expReward.maxValue != 0)
            {
                rewardWithRandomValues.Add(expReward);
            }
            if (goldReward != null && goldReward.maxValue != 0)
            {
                rewardWithRandomValues.Add(goldReward);
            }
            if (gemReward != null && gemReward.maxValue != 0)
            {
                rewardWithRandomValues.Add(gemReward);
            }
            if (heroFragmentReward != null && heroFragmentReward.maxValue != 0)
            {
                rewardWithRandomValues.Add(heroFragmentReward);
            }
            if (otherReward != null && otherReward.Count > 0)
            {
                rewardWithRandomValues.AddRange(otherReward);
            }
            return rewardWithRandomValues;
        }
        
        public int BossStar { get => bossStar; set => bossStar = value; }
        public RewardWithRandomValue ExpReward { get => expReward; set => expReward = value; }
        public RewardWithRandomValue GoldReward { get => goldReward; set => goldReward = value; }
        public RewardWithRandomValue GemReward { get => gemReward; set => gemReward = value; }
        public RewardWithRandomValue HeroFragmentReward { get => heroFragmentReward; set => heroFragmentReward = value; }
    }
}
