using System.Collections.Generic;
using CreepSystem.Models;
using UnityEngine;

namespace CreepSystem.Data
{
    [CreateAssetMenu(fileName = "Creep Visual", menuName = "Creep/Creep Visual Data")]
    public class CreepVisualCategory : ScriptableObject
    {
        private const string CreepIngamePrefabPathPrefix = "Data/Creep/CreepPrefab/";

        public List<CreepVisual> CreepVisuals = new List<CreepVisual>();
        public List<BaseCreepModel> CreepData = new List<BaseCreepModel>();

        public void SetPrefabPath()
        {
            foreach (var visual in CreepVisuals)
            {
                visual.prefabGameplayPath = CreepIngamePrefabPathPrefix + visual.Id;
            }
        }
    }
}
