using UnityEngine;

namespace Gameplay
{
    public interface ISkillAffectReceiver
    {
        bool IsAlly { get; }
        ECharacterType CharacterType { get; }
        Transform Trans { get; }
        void GetBuffs(SStatEffect buffs);
        void GetDebuffs(SStatEffect debuffs);
        void GetDamaged(SSkillDamages damages);
        void GetBadEffect(SBadEffect badEffect);
        void GetPulled(SPullEffect pullStruct);
        void GetPushed(SPushEffect pushStruct);
        void GetKnocked(SKnockEffect knockStruct);
        void GetSkillRestartedCooldown();
        void ShowMeleeHitFx();
        float GetHealthRate();
        void GetDamageOnHealthRate(float damageOnHealthRate);
    }
}
