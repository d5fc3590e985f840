using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Hero.Data
{
    // Star-up costs: entry star-1 is what a hero of that star pays to gain one star.
    [CreateAssetMenu(fileName = "Hero Upgrade Data", menuName = "Hero/Hero Upgrade Data")]
    public class HeroUpgradeData : ScriptableObject
    {
        public List<HeroUpgradeMaterial> UpgradeDataList = new List<HeroUpgradeMaterial>();
    }
}
