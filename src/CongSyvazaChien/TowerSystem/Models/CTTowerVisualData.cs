using System;

namespace CongSyvazaChien.TowerSystem.Models
{
    [Serializable]
    public class CTTowerVisualData
    {
        public TowerId Id;
    }
}
