using System;
using UnityEngine;

namespace Gameplay
{
    [Serializable]
    public class NexusUnitData
    {
        public GameObject NexusPrefab;
        public CharacterBaseStats BaseStats;
        public int NexusId;
        public int NexusLevel;
    }
}
