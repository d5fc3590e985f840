using System;
using System.Collections.Generic;

namespace CongSyvazaChien.TowerSystem.Models
{
    // An owned tower or capital: its level, skill levels and evolutions.
    [Serializable]
    public class TowerUserData
    {
        public TowerId Id;
        public int Level;
        public List<int> SkillsLevel = new List<int>();
        public int UpgradeLevel;
    }
}
