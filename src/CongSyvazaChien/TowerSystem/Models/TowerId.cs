namespace CongSyvazaChien.TowerSystem.Models
{
    // Towers are turrets; ids from 100 up are capitals.
    public enum TowerId
    {
        None = 0,
        Turret1 = 1,
        Turret2 = 2,
        Capital1 = 100
    }
}
