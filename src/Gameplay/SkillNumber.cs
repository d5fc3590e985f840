namespace Gameplay
{
    public enum SkillNumber
    {
        NORMAL, Skill1, Skill2, Skill3, Skill4, PASSIVE
    }
}
