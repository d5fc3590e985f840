/*
 * A sword skill driven by its attack animation's events. Event "1" starts a magic particle effect.
 * Event "2" plays the giant sword's own Spine animation once and stops the particles. Event "3"
 * ends casting and raises the damage. Each target hit takes the damage, a stun whose duration
 * comes from stunData, and a melee hit effect.
 */
using UnityEngine;
using Common.Utilities;

namespace Gameplay
{
    public class RoshanGiantSword : HeroSkillDamage
    {
        [SerializeField] private SingleValueConfig powerMultiplierData;
        private float multiplier;
        [SerializeField] private SingleValueConfig stunData;
        [SerializeField] private SBadEffect stunEffect = new SBadEffect();

        [Header("Effect Vision")]
        [SerializeField] private SpineEffectAnimationEventTrigger giantSword;
        [SerializeField] private ParticleSystem fxMagic;

        protected override void Start()
        {
            base.Start();
            giantSword.Init(null, false);
            // Fixed world position for the sword visual, set once right after its Init.
            giantSword.position = new Vector3(-1.57f, -3.6f, 0);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            // Every stat here is read at index 0, so the level argument does not change the
            // values.
            base.GetSkillStatsOnLevel(0);
            cooldown = cooldownData.GetIndexValue(0);
            skillDamages.value = damageData.GetIndexValue(0);
            stunEffect.duration = stunData.GetIndexValue(0);
            multiplier = powerMultiplierData.GetIndexValue(0);
        }
        public override void OnTriggerSkill()
        {
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetBadEffect(stunEffect);
            affectReceiver.ShowMeleeHitFx();
        }

        private void InvokeSwordFromTheSky()
        {
            giantSword.SetAnimation(true, "animation", false);
            fxMagic.Stop();
        }

        private void ShowMagicHand()
        {
            fxMagic.Play();
        }
        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch(e.data.name) {
                case "1" :
                    ShowMagicHand();
                    break;
                case "2":
                    InvokeSwordFromTheSky();
                    break;
                case "3":
                    OnFinishCastingSkill();
                    // The increase compounds across casts until GetSkillStatsOnLevel sets the
                    // value again. For example, value 100 with multiplier 0.2 becomes 120 after
                    // the first cast's event "3" and 144 after the second.
                    skillDamages.value *= (1 + multiplier);
                    break;
            }
        }
    }
}
