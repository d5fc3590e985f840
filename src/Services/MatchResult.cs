/*
 * One arena fight: the attacker, the defender, their teams, the result (1 win, 0 loss) for the
 * attacker, the points it changed and its time in seconds.
 */
using System;
using System.Collections.Generic;
using Hero.Models;

namespace Services
{
    [Serializable]
    public class MatchResult
    {
        public string attackUid;
        public string attackName;
        public int attackAvatar;
        public List<MinimalHeroData> attackTeam;
        public string defenseUid;
        public string defenseName;
        public List<MinimalHeroData> defenseTeam;
        public int result;
        public int pointChange;
        public long time;

        public MatchResult() { }

        public MatchResult(string uid, string name, List<MinimalHeroData> team, string oppUid, string oppName, List<MinimalHeroData> oppTeam, int win1lose0)
        {
            attackUid = uid;
            attackName = name;
            attackTeam = team;
            defenseUid = oppUid;
            defenseName = oppName;
            defenseTeam = oppTeam;
            result = win1lose0;
            time = CommonStaticFields.TimeStampFrom1970(DateTime.UtcNow);
        }
    }
}
