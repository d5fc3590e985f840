using System;

namespace Gameplay
{
    [Serializable]
    public struct SSkillDamages
    {
        public DamagesType type;
        public float value;
        public float critRate;
        public float critDamage;
        public bool isBaseAttack;
        [NonSerialized] public ISkillAffectReceiver characterSource;
        [NonSerialized] public ISkill skillSource;
    }
}
