/// <summary>
/// Holds compile-time string constants for five achievements and one world-boss leaderboard; being
/// const, each value is copied into every caller when it is built.
/// </summary>
public static class GPGSIds
{
    public const string achievement_achievement_5 = "YOUR_ACHIEVEMENT_5_ID";
    public const string leaderboard_world_boss = "YOUR_LEADERBOARD_WORLD_BOSS_ID";
    public const string achievement_achievement_1 = "YOUR_ACHIEVEMENT_1_ID";
    public const string achievement_achievement_2 = "YOUR_ACHIEVEMENT_2_ID";
    public const string achievement_achievement_3 = "YOUR_ACHIEVEMENT_3_ID";
    public const string achievement_achievement_4 = "YOUR_ACHIEVEMENT_4_ID";
}
