/*
 * Platform achievement backend that AchievementsManager creates in Start; every member body is
 * empty, so its calls return without doing anything.
 */
using UnityEngine;

namespace Services
{
	public class AndroidAchievements : IAchievement {

        public AndroidAchievements() { }

        public void Init()
        {

        }

        public void IncrementAchievement(string id)
        {
        }

        public void UnlockAchivementByID(string id)
        {
        }

        public void ShowAchievementUI()
        {
        }
    }
}
