/*
 * Slows both movement and attack speed on the targets of the first affecter, using value and
 * duration pairs from config for the current level. The trigger starts the cooldown and plays a
 * whoosh sound before the animation. First-affecter activation places the visual on the accost
 * target, or 7 units ahead, runs the base activation and plays another whoosh. InitStructDamages
 * only recomputes the reduced cooldown from the raw config value.
 */
using UnityEngine;

namespace Gameplay
{
    public class WarlockSkill2 : HeroSkillDamage
    {
        [SerializeField] private PairValueConfig moveSlowEffectData;
        [SerializeField] private PairValueConfig atkSpeedDownEffectData;
        [SerializeField] private SpineEffectAnimationEventTrigger fx_Skill2;

        [Header("Sound Effect")]
        [SerializeField] private AudioSource[] audio_Whoosh;
        private int audio_Whoosh_Index;

        [SerializeField] private SStatEffect slowEffect = new SStatEffect();
        [SerializeField] private SStatEffect atkSpeedSlowEffect = new SStatEffect();

        public int Audio_Whoosh_Index
        {
            get
            {
                // The index is advanced on every read, so the trigger and the activation each play
                // the next sound. With two clips, the trigger plays index 1 and the activation
                // plays index 0.
                audio_Whoosh_Index = (audio_Whoosh_Index + 1) % audio_Whoosh.Length;
                return audio_Whoosh_Index;
            }
        }
        
        protected override void Start()
        {
            base.Start();
            fx_Skill2.Init(null);
        }

        public override void GetSkillStatsOnLevel(int level)
        {         
            base.GetSkillStatsOnLevel(level);
            // Each pair is read twice, once for duration and once for value, from the same level.
            slowEffect.duration = moveSlowEffectData.GetValueAndDurationStats(level).duration;
            slowEffect.value = moveSlowEffectData.GetValueAndDurationStats(level).value;
            atkSpeedSlowEffect.duration = atkSpeedDownEffectData.GetValueAndDurationStats(level).duration;
            atkSpeedSlowEffect.value = atkSpeedDownEffectData.GetValueAndDurationStats(level).value;
        }

        protected override void InitStructDamages()
        {
            // The cooldown is taken from the config value rather than the current one, so
            // recomputing does not compound the reduction.
            cooldown = statManager.GetCooldownRedutionStat(cooldownData.GetIndexValue(skillLevel));
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable()) return;
            FlipRotationOnCast();
            controller.ToCastingState(this);
            StartCooldown();
            SoundManager.PlaySound(audio_Whoosh[Audio_Whoosh_Index]);

            SetAnimation();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Both debuffs are applied to every receiver, with no damage and no hit effect.
            affectReceiver.GetDebuffs(slowEffect);
            affectReceiver.GetDebuffs(atkSpeedSlowEffect);
        }

        public override void ActivateTheFirstAffecter()
        {
            var _targetToAccost = controller.accostState.targetToAccost;
            if (_targetToAccost != null)
                fx_Skill2.position = _targetToAccost.position;
            else
                fx_Skill2.position = new Vector3(trans.position.x + 7 * trans.localScale.x, trans.position.y, trans.position.z);
            fx_Skill2.SetAnimation(true, "animation");

            // The visual is positioned before the base activation, so the effect and the affect
            // senders start together.
            base.ActivateTheFirstAffecter();
            SoundManager.PlaySound(audio_Whoosh[Audio_Whoosh_Index]);
        }
    }
}
