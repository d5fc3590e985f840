/*
 * Holds what one quest row shows: its icon, name and description, a bar fill amount, the player's
 * progress against the target, and the reward.
 */
using UnityEngine;

namespace QuestSystem{
    [System.Serializable]
    public struct QuestElementUI
    {
        public Sprite questIcon;
        public string questName;
        public string description;
        public float questBarFillAmount;
        public int playerProgress;
        public int targer;
        public RewardAndGiftStruct reward;
    }
}
