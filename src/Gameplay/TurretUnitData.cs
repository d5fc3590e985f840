using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    [Serializable]
    public class TurretUnitData
    {
        public GameObject TurretPrefab;
        public CharacterBaseStats BaseStats;
        public List<int> LevelSkills = new List<int>();
    }
}
