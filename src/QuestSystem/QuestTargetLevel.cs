/*
 * Pairs one quest target count with the reward for reaching it.
 */
using UnityEngine;
namespace QuestSystem
{
   [System.Serializable]
    public struct QuestTargetLevel
    {
        public int questTarget;
        public RewardAndGiftStruct questReward;
    }
}
