using System;

namespace CongSyvazaChien.TowerSystem.Models
{
    // The price of a tower or capital.
    [Serializable]
    public class TowerUnlockValue
    {
        public TowerId Id;
        public PlayerResourceWithValue Value = new PlayerResourceWithValue();
    }
}
