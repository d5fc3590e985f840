namespace CongSyvazaChien.TowerSystem.Models
{
    // Towers are the turrets 1 to 5; ids from 100 up are capitals.
    public enum TowerId
    {
        None = 0,
        Turret1 = 1,
        Turret2 = 2,
        Turret3 = 3,
        Turret4 = 4,
        Turret5 = 5,
        Capital1 = 100,
        Capital2 = 101,
        Capital3 = 102
    }
}
