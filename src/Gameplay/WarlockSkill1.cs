/*
 * Applies a level-based armor debuff to the targets of the first affecter. The skill effect is
 * placed on the accost target, or 7 units ahead when there is none. The armor value and duration,
 * along with the cooldown, are read from config in GetSkillStatsOnLevel without calling the base.
 * InitStructDamages also skips the base and only recomputes the reduced cooldown. Spine event "1"
 * shows the effect, activates the affecter and plays a sound; event "2" ends the cast.
 */
using UnityEngine;

namespace Gameplay
{
    public class WarlockSkill1 : HeroSkillDamage
    {
        [SerializeField] private PairValueConfig armorDebuffsData;

        [SerializeField] private SStatEffect armorDebuffed = new SStatEffect();

        [SerializeField] private AudioSource audio_Whoosh;

        [SerializeField] private SpineEffectAnimationEventTrigger fx_Skill1;

        protected override void Start()
        {
            base.Start();
            fx_Skill1.Init(null);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            // The base is not called, so only the level, the cooldown and the armor debuff are set
            // here.
            skillLevel = level;
            cooldown = cooldownData.GetIndexValue(level);
            armorDebuffed.value = armorDebuffsData.GetValueAndDurationStats(level).value;
            armorDebuffed.duration = armorDebuffsData.GetValueAndDurationStats(level).duration;
        }

        protected override void InitStructDamages()
        {
            // The cooldown is recomputed from the raw config value rather than from the current
            // cooldown, so repeated calls do not stack the reduction.
            cooldown = statManager.GetCooldownRedutionStat(cooldownData.GetIndexValue(skillLevel));
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable()) return;
            FlipRotationOnCast();
            controller.ToCastingState(this);

            SetAnimation();
            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Targets only receive the debuff and a hit effect; no damage is applied here.
            affectReceiver.GetDebuffs(armorDebuffed);
            affectReceiver.ShowMeleeHitFx();
        }

        private void ActivateEffectVision()
        {
            var _targetToAccost = controller.accostState.targetToAccost;
            if (_targetToAccost != null)
                fx_Skill1.position = _targetToAccost.position;
            else
                fx_Skill1.position = new Vector3(trans.position.x + 7 * trans.localScale.x, trans.position.y, trans.position.z);
            fx_Skill1.SetAnimation(true, "animation");

            // The affecter is activated right after the visual starts, so the debuff lands while
            // the effect is playing.
            ActivateTheFirstAffecter();

            SoundManager.PlaySound(audio_Whoosh);
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    ActivateEffectVision();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
                default:
                    break;
            }
        }      
    }
}
