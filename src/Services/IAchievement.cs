/*
 * Defines the achievement service contract: initialise it, show its UI, and unlock or increment an
 * achievement. The methods take string ids rather than the AchievementID enum.
 */
using UnityEngine;

namespace Services
{
    public enum AchievementID
    {
        achievement_achievement_1,
        achievement_achievement_2,
        achievement_achievement_3,
        achievement_achievement_4,
        achievement_achievement_5
    }
    public interface IAchievement
    {
        void Init();
        void ShowAchievementUI();
        void UnlockAchivementByID(string id);
        void IncrementAchievement(string id);
    }
}
