namespace CongSyvazaChien.TowerSystem.Models
{
    public enum TowerSkillId
    {
        Turret1Skill1,
        Turret1Skill2,
        Turret2Skill1,
        Turret2Skill2
    }
}
