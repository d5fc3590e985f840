using System;
using System.Collections.Generic;
using Hero.Models;

namespace CongSyvazaChien.TowerSystem.Models
{
    // A map of the mode: the enemy heroes and the enemy's capital and tower.
    [Serializable]
    public class CTMapModel
    {
        public int Id;
        public List<MinimalHeroData> HeroList = new List<MinimalHeroData>();
        public TowerUserData CapitalData = new TowerUserData();
        public TowerUserData TowerData = new TowerUserData();
    }
}
