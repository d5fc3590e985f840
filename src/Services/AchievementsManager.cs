/*
 * Forwards achievement unlocks to the platform. Awake fills a map from AchievementID values to
 * platform id strings and subscribes to UnlockAchievementEvent, and Start creates the platform
 * backend. Events arriving before Start are dropped by the null check in the handler.
 */
using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using UnityEngine;

namespace Services
{
	public class AchievementsManager : MonoBehaviour {

        private IAchievement platformAchievement;

        private Dictionary<AchievementID, string> dictAchievementID = new Dictionary<AchievementID, string>();

        private void Awake()
        {
            InitAchievementDictionary();

            Singleton<EventDispatcher>.Instance.AddListener<UnlockAchievementEvent>(UnlockAchievementHandler);
        }

        void Start () {
            platformAchievement = new AndroidAchievements();
        }

        private void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener<UnlockAchievementEvent>(UnlockAchievementHandler);
        }

        private void InitAchievementDictionary()
        {
            // Each id can be added once; Add throws on a duplicate key.
            dictAchievementID.Add(AchievementID.achievement_achievement_1, "ACHIEVEMENT_ID_1");
			dictAchievementID.Add(AchievementID.achievement_achievement_2, "ACHIEVEMENT_ID_2");
			dictAchievementID.Add(AchievementID.achievement_achievement_3, "ACHIEVEMENT_ID_3");
			dictAchievementID.Add(AchievementID.achievement_achievement_4, "ACHIEVEMENT_ID_4");
			dictAchievementID.Add(AchievementID.achievement_achievement_5, "ACHIEVEMENT_ID_5");
        }

        private void UnlockAchievementHandler(UnlockAchievementEvent @event)
        {
            if (platformAchievement != null)
            {
                // An AchievementID missing from the map throws KeyNotFoundException from the
                // dictionary lookup.
                platformAchievement.UnlockAchivementByID(dictAchievementID[@event.achievementID]);
            }
        }
    }
}
