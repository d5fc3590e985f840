using System;
using UnityEngine;

namespace CreepSystem.Models
{
    [Serializable]
    public class CreepVisual
    {
        public CreepId Id;
        public Sprite Icon;
        [HideInInspector] public string prefabGameplayPath;
    }
}
