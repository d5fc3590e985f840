using System;
using UnityEngine;

namespace CongSyvazaChien.TowerSystem.Models
{
    [Serializable]
    public class CTTowerVisualData
    {
        public TowerId Id;
        public string Name;
        public Sprite Icon;
    }
}
