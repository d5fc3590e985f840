using CongSyvazaChien.TowerSystem.Models;

namespace CongSyvazaChien.TowerSystem.UiControler
{
    public class CTEventTowerUnlock
    {
        public TowerId Id;

        public CTEventTowerUnlock(TowerId id)
        {
            Id = id;
        }
    }
}
