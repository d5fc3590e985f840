using System.Collections.Generic;
using Hero.Models;

namespace CongSyvazaChien.TowerSystem.Models
{
    // One side of a battle: heroes, capital and tower.
    public class CTTeamData
    {
        public List<MinimalHeroData> HeroList;
        public CTTowerModel CapitalData;
        public CTTowerModel TowerData;
    }
}
