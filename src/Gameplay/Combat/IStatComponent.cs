using System;

namespace Gameplay.Combat
{
    public interface IStatComponent : ICharacterComponent, ISkillAffectReceiver
    {
        Action OnCharacterDead { get; set; }
        Action<float> OnHealthChanged { get; set; }
        void GetBaseStats(CharacterBaseStats baseStats, float timeLife = -1);
        SSkillDamages GetSkillDamageStruct(SSkillDamages originalDamage);
    }
}
