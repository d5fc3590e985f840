/*
 * Melee skill whose one affecter works in two modes, chosen by isActivePull. In damage mode it
 * hits with damage, a stun and life steal; after PullEnemies it pulls targets toward the position
 * the caster held at that moment. Each cast resets the skill to damage mode and plays its
 * animation. Animation event "1" summons a ghost animation with a dark screen, and event "2" ends
 * the cast.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace Gameplay
{
    public class WraithMortalStike : HeroSkillDamage
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField] SingleValueConfig stunData;
        [SerializeField]
        SBadEffect stunEffect = new SBadEffect();
        [SerializeField]
        SPullEffect pullEffect = new SPullEffect();

        [Header("Effect Visual"), SerializeField]
        SpineEffectAnimationEventTrigger spineGhost;
        [SerializeField]
        SDarkScreenEffect darkEffect;

        private bool isActivePull;

        protected override void InitSkill()
        {
            base.InitSkill();

            // The ghost is set up with no source skill, so it works only as a visual.
            spineGhost.Init(null, false);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            stunEffect.duration = stunData.GetIndexValue(level);
        }

        public override void OnTriggerSkill()
        {
            if (!isReady)
                return;

            if (controller.isAutoMode)
                FlipRotationOnCast();

            // Reset on every cast, so hits count as damage until PullEnemies switches the mode.
            isActivePull = false;
            controller.ToCastingState(this);
            SetAnimation();

            StartCooldown();
        }
        
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            if (!isActivePull)
            {
                affectReceiver.GetDamaged(skillDamages);
                affectReceiver.GetBadEffect(stunEffect);
                affectReceiver.ShowMeleeHitFx();
            }
            else
            {
                affectReceiver.GetPulled(pullEffect);
            }
        }

        public override void OnFinishCausingDamage()
        {
            // Finishing in pull mode skips life steal. Both modes end by turning off the affecter.
            if(!isActivePull)
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }

            DeactivateTheFirstAffecter();
        }

        public void InvokeGhost()
        {
            GameplayEffector.ShowDarkScreenEffect(darkEffect);

            // The ghost copies the caster's position and facing at the moment it is summoned.
            spineGhost.position = trans.position;
            spineGhost.localScale = trans.localScale;

            spineGhost.SetAnimation(true, "animation", false);
        }

        public void PullEnemies()
        {
            isActivePull = true;
            // The destination is fixed when this is called; later movement of the caster does not
            // change it.
            pullEffect.desPosition = trans.position;

            ActivateTheFirstAffecter();
        }

        protected override void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    InvokeGhost();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            // On death the ghost is hidden and attached to this object again, undoing the detach
            // done for the cast.
            spineGhost.SetActive(false);
            spineGhost.SetParent(transform);
        }
    }
}
