namespace Gameplay
{
    public delegate void LastHitEvent(ISkillAffectReceiver victim, ISkillAffectReceiver killer, ISkill skill);
}
