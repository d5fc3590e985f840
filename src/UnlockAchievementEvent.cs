/*
 * Event carrying the AchievementID to unlock; AchievementsManager maps it to a platform id string.
 */
using GameEvent.Contracts;

public class UnlockAchievementEvent : IGameEvent
{
    public Services.AchievementID achievementID;

    public UnlockAchievementEvent(Services.AchievementID id)
    {
        achievementID = id;
    }

}
