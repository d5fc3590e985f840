/*
 * Multi-hit skill. Triggering checks availability, faces the target in auto mode, enters casting,
 * shows a dark-screen effect, plays the animation, resets the hit counter and starts the cooldown.
 * Each activation shakes the screen and plays the next whoosh sound. Each receiver hit takes
 * per-hit damage and a melee hit effect, but only hits before the first OnFinishCausingDamage also
 * stun. Each finished hit increments the counter and plays the next impact sound.
 */
using UnityEngine;

namespace Gameplay
{
    // skill2 PudgeDismember
    public class PudgeDismember : HeroSkillDamage
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        SingleValueConfig stunEffectData;
        int hitCount;
        [Header("Sound Effect")]

        [SerializeField]
        AudioSource[] audio_Whoosh;
        int audio_Whoosh_Index;
        public int Audio_Whoosh_Index
        {
            get
            {
                // Each read advances the index before returning it, so with three clips the reads
                // go 1, 2, 0, 1 and the first play uses index 1.
                audio_Whoosh_Index = (audio_Whoosh_Index + 1) % audio_Whoosh.Length;
                return audio_Whoosh_Index;
            }
        }

        [SerializeField]
        AudioSource[] audio_Impact;
        int audio_Impact_Index;
        public int Audio_Impact_Index
        {
            get
            {
                audio_Impact_Index = (audio_Impact_Index + 1) % audio_Impact.Length;
                return audio_Impact_Index;
            }
        }
        [Space(20)]

        [SerializeField]
        SBadEffect stunEffect = new SBadEffect();

        [SerializeField]
        SDarkScreenEffect darkEffect = new SDarkScreenEffect();
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            this.stunEffect.duration = this.stunEffectData.GetIndexValue(level);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.MagicDamages:
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    skillDamages.value = damageData.GetIndexValue(this.skillLevel);
                    // The level damage is split by seven per hit, so 700 becomes 100 before the
                    // stat manager applies its stats.
                    skillDamages.value /= 7f;
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    break;
            }
        }
        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
            {
                return;
            }

            if (controller.isAutoMode)
            {
                FlipRotationOnCast();
            }
            controller.ToCastingState(this);
            GameplayEffector.ShowDarkScreenEffect(darkEffect);
            SetAnimation();
            hitCount = 0;
            StartCooldown();
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
            // hitCount is still 0 during the first damage window, so every target hit in that
            // window is stunned; later windows only deal damage.
            if (hitCount == 0)
            {
                affectReceiver.GetBadEffect(stunEffect);
            }
        }
        public override void OnFinishCausingDamage()
        {
            base.OnFinishCausingDamage();
            hitCount++;
            SoundManager.PlaySound(audio_Impact[Audio_Impact_Index]);
        }
        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();
            ShakeOnHit();
            SoundManager.PlaySound(audio_Whoosh[Audio_Whoosh_Index]);
        }
    }
}
