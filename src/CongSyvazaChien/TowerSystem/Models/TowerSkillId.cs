namespace CongSyvazaChien.TowerSystem.Models
{
    public enum TowerSkillId
    {
        Turret1Skill1,
        Turret1Skill2,
        Turret2Skill1,
        Turret2Skill2,
        Turret3Skill1,
        Turret3Skill2,
        Turret4Skill1,
        Turret4Skill2,
        Turret5Skill1,
        Turret5Skill2
    }
}
