using CongSyvazaChien.TowerSystem.Models;

namespace CongSyvazaChien.TowerSystem.UiControler
{
    public class CTEventAssignTower
    {
        public TowerId Id;

        public CTEventAssignTower(TowerId id)
        {
            Id = id;
        }
    }
}
