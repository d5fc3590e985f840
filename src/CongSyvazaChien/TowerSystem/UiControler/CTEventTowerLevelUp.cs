using CongSyvazaChien.TowerSystem.Models;

namespace CongSyvazaChien.TowerSystem.UiControler
{
    public class CTEventTowerLevelUp
    {
        public TowerId Id;
        public int Level;

        public CTEventTowerLevelUp(TowerId id, int level)
        {
            Id = id;
            Level = level;
        }
    }
}
