using System;
using System.Collections.Generic;
using Hero.Data;
using Hero.Manager;

namespace Models.Hero
{
    [Serializable]
    public class HeroData
    {
        public const int TEAM_SIZE = 3;

        public List<HeroDataSerializable> HeroList = new List<HeroDataSerializable>();
        public List<HeroId> Team = new List<HeroId>();
        public Dictionary<TeamId, List<HeroId>> Teams = new Dictionary<TeamId, List<HeroId>>();

        // The campaign team is Team; every other mode keeps TEAM_SIZE slots, HeroId.None when empty.
        public List<HeroId> GetTeam(TeamId id)
        {
            if (id == TeamId.Campaign) return Team;
            if (Teams == null) Teams = new Dictionary<TeamId, List<HeroId>>();
            if (!Teams.TryGetValue(id, out var team) || team == null)
                Teams[id] = team = new List<HeroId>();
            while (team.Count < TEAM_SIZE) team.Add(HeroId.None);
            return team;
        }
    }
}
