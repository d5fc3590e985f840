/*
 * Casts an explosion that damages and stuns whatever is inside a box collider. The explosion is
 * placed on the auto-mode target when it is in range, and otherwise at a fixed offset in front of
 * the hero. Spine animation events drive the sequence: event "1" places and fires the effect, and
 * event "2" finishes the cast and raises LinaCastASkillEvent. The collider width, cast range and
 * stun duration are re-read per level.
 */
using Common.Utilities;
using Spine;
using UnityEngine;

namespace Gameplay
{
    public class LinaLightStrike : HeroSkillDamage
    {
        public LinaLightStrike() { } // Constructor mặc định

        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        SingleValueConfig radiusData;
        [SerializeField]
        SingleValueConfig castRangeData;

        [SerializeField]
        SingleValueConfig stunData;

        [SerializeField]
        SBadEffect stunEffect = new SBadEffect();

        [SerializeField]
        private ParticleSystem fxLightStrike;
        [SerializeField]
        private BoxCollider2D explosionCollider;
        

        [SerializeField]
        private AudioSource asSoundFx;

        [Header("Effect Visual")]
        [SerializeField]
        float offsetFx = 5;

        protected override void InitSkill()
        {
            base.InitSkill();
            // The effect is detached so it stays where it was placed even if the hero moves.
            fxLightStrike.transform.SetParent(null);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            horizontalRange = castRangeData.GetIndexValue(level);
            // The width is twice the radius, for example radius 3 gives a width of 6. The
            // collider's current height is kept.
            explosionCollider.size = new Vector2(radiusData.GetIndexValue(level) * 2, explosionCollider.size.y);

            // Only the stun duration comes from config; the other fields of stunEffect keep their
            // serialized values.
            stunEffect.duration = stunData.GetIndexValue(level);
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
            SetAnimation();
            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Every target hit takes the damage and the stun together.
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetBadEffect(stunEffect);
        }

        public override void OnFinishCastingSkill()
        {
            base.OnFinishCastingSkill();
            // The event is raised through the dispatcher portal when the cast finishes.
            GameEvent.EventDispatcherPortal.Dispatch(new LinaCastASkillEvent());
        }

        /// <summary>
        /// Replaces the base event handling: only the named events "1" and "2" act, and any other
        /// event name is ignored.
        /// </summary>
        protected override void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    ActivateLightStrikeFx();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }

        void ActivateLightStrikeFx()
        {
            // This local variable hides Component.transform, so in this method it refers to the
            // effect's transform, not the hero's.
            Transform transform = fxLightStrike.transform;

            if (controller.isAutoMode)
            {
                // The target's position is used only in auto mode and only when the horizontal
                // distance to it is within the cast range.
                if (controller.accostState.HorizontalRangeToTarget() <= horizontalRange)
                {
                    transform.position = controller.accostState.targetToAccost.position;
                }
                else
                {
                    // Otherwise the explosion is offsetFx ahead in the facing direction. For
                    // example, a hero at x = 10 facing left (negative scale) places it at x = 5.
                    transform.position = new Vector3(trans.position.x + offsetFx * Mathf.Sign(trans.localScale.x), trans.position.y, 0);
                }
            }
            else
            {
                transform.position = new Vector3(trans.position.x + offsetFx * Mathf.Sign(trans.localScale.x), trans.position.y, 0);
            }
            fxLightStrike.Play();
            // The hitbox is moved to the effect before it is activated, so the damage lands where
            // the explosion is shown.
            affectSenders[0].transform.position = transform.position;
            ActivateTheFirstAffecter();
            SoundManager.PlaySound(asSoundFx);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Here transform is the hero's own transform, so the effect is put back under the
            // hero.
            fxLightStrike.transform.SetParent(transform);
        }
    }
}
