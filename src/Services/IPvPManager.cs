/*
 * Defines the player-versus-player service contract: season join, team upload, matchmaking,
 * results, rankings, history, stamina, medals and rewards. Every method returns void; updates
 * arrive through three Action properties: a keyed update, the offline history and the match
 * history.
 */
using System;
using System.Collections.Generic;

namespace Services
{
    public interface IPvPManager
    {
        Action<string, object> OnPvpUpdated { get; set; }
        Action<List<MatchResult>> OnOfflineHistoryUpdated { get; set; }
        Action<List<MatchResult>> OnHistoryUpdated { get; set; }
        void Init();
        void JoinSeason();
        void PushPvPTeamData(TeamPvP team);
        void FindOpponent();
        void LoadSeasonInfo();
        void LoadPlayerSeasonInfo();
        void LoadPlayerRank();
        void PushMatchResult(int win1lose0);
        void LoadLeaderboards();
        void LoadMatchesHistory();
        void UseStamina();
        void RequestSeasonReward();
        void LoadFightRemain();
        void GetOpponentTeamPvPInfo(string opponentUserID);
        void RequestUseMedal(int value);
        void PushTestUserProfile();
        void ClearOfflineHistory();
        void UpdateArenaBuff(List<ArenaBuff> buffs);
        void UpdateArenaMedal(int updateValue);
        /// <summary>
        /// This shares its name with ICloudDatabase.StopListeningToDB, so a class implementing both
        /// interfaces has one method serving both unless it uses explicit interface implementation.
        /// </summary>
        void StopListeningToDB();
        void RemoveSeasonIdInPvP();
    }
}
