/*
 * Passive debuff aura. Each level sets one shared duration for an attack-speed and a move-speed
 * debuff, plus a trigger chance. Each AffectOnTarget call rolls that chance once and applies both
 * debuffs together or neither.
 */
using UnityEngine;
// OmniDegenAura
namespace Gameplay
{
    public class OmniDegenAura : HeroSkill
    {
        [SerializeField]
        SingleValueConfig durationData;
        [SerializeField]
        SingleValueConfig activeChanceData;
        [SerializeField]
        SingleValueConfig atkSpeedDebuffsData;
        [SerializeField]
        SingleValueConfig moveSpeedDebuffsData;

        [SerializeField]
        SStatEffect atkSpeedDebuffs = new SStatEffect();
        [SerializeField]
        SStatEffect moveSpeedDebuffs = new SStatEffect();

        float activeChance;
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // Both debuffs share this one duration from the level's config.
            float duration = this.durationData.GetIndexValue(level);
            this.atkSpeedDebuffs.value = this.atkSpeedDebuffsData.GetIndexValue(level);
            this.atkSpeedDebuffs.duration = duration;

            this.moveSpeedDebuffs.value = this.moveSpeedDebuffsData.GetIndexValue(level);
            this.moveSpeedDebuffs.duration = duration;

            activeChance = activeChanceData.GetIndexValue(level);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // One roll per call, and OmniNormalAttack forwards every normal hit here, so the
            // chance is rolled per hit rather than per cast.
            if (CommonStaticFields.IsGetRandom01Result(activeChance))
            {
                affectReceiver.GetDebuffs(moveSpeedDebuffs);
                affectReceiver.GetDebuffs(atkSpeedDebuffs);
            }
        }
    }
}
