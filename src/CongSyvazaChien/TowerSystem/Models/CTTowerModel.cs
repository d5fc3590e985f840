using System;
using System.Collections.Generic;
using Hero.Models;

namespace CongSyvazaChien.TowerSystem.Models
{
    // A tower or capital of the database, with the level data of the player's copy.
    [Serializable]
    public class CTTowerModel
    {
        public TowerId Id;
        public int Level;
        public List<int> SkillsLevel = new List<int>();
        public int UpgradeLevel;
        public HeroAttribute Attribute = new HeroAttribute();

        // Each level adds the gain of the current evolution; an evolution counts as levelStep
        // levels. isCapital gives the gained part alone.
        public HeroAttribute GetAttribute(List<BaseAttribute> gains, int level, int upgradeLevel, int levelStep, bool isCapital = false)
        {
            var bonus = new HeroAttribute();
            if (gains != null && gains.Count > 0)
            {
                bonus.HeroBaseAttribute = gains[Math.Min(upgradeLevel, gains.Count - 1)] * (level + upgradeLevel * levelStep);
                bonus.CalculateAttribute(HeroType.Strength);
            }

            return isCapital ? bonus : Attribute + bonus;
        }
    }
}
