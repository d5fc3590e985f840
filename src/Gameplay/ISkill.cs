namespace Gameplay
{
    public interface ISkill
    {
        void AffectOnTarget(ISkillAffectReceiver affectReceiver);
        void ReportTakenDamage(float value);
        void OnFinishCausingDamage();
    }
}
