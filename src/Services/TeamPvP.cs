/*
 * An arena team: the heroes pushed to users/{uid}/pvp/team.
 */
using System;
using System.Collections.Generic;
using Hero.Models;

namespace Services
{
    [Serializable]
    public class TeamPvP
    {
        public List<MinimalHeroData> team = new List<MinimalHeroData>();
    }
}
