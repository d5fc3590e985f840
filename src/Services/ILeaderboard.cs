/*
 * Defines the leaderboard contract. LoadLeaderboard returns player entries for a time span (today,
 * week or all time) and a scope (global or friends), with a maxSize argument. Scores are longs.
 */
using System.Collections.Generic;

namespace Services
{
    public enum LBTimeSpan
    {
        TODAY,
        WEEK,
        ALL_TIME
    }
    public enum LBType
    {
        GLOBAL,
        FRIENDS
    }
    public interface ILeaderboard
    {
        void Init();
        bool IsServiceConnected();
        void ShowDefaulteLeaderboardUI();
        List<PlayerInfo> LoadLeaderboard(LBTimeSpan timeSpan, LBType boardType, int maxSize);
        void SubmitWorldBossScore(long score);
        void LoadTopScore(int maxSize);
    }
}
