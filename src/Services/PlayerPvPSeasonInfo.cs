/*
 * The player's arena node users/{uid}/pvp: season, tier, table, standing, fights, medals, buffs,
 * team and the result of the last season.
 */
using System;
using System.Collections.Generic;
using Hero.Models;

namespace Services
{
    [Serializable]
    public class PlayerPvPSeasonInfo
    {
        public int avatarId;
        public int bestWin;
        public int countWin;
        public int fightRemain;
        public int lose;
        public string name;
        public int point;
        public int rank;
        public string season;
        public string table;
        public string tier;
        public int timeOfDay;
        public long update;
        public int win;
        public int medal;
        public List<ArenaBuff> buff = new List<ArenaBuff>();
        public List<MinimalHeroData> team = new List<MinimalHeroData>();
        public LastSeasonInfo lastSeason = new LastSeasonInfo();
    }
}
