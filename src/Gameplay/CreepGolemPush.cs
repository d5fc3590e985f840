/*
 * A charge skill. Triggering it marks the skill not ready, loops "Skill Huc1", drives the creep
 * forward at chargeSpeed and activates the affecter. It also schedules Push after chargeDuration
 * and applies resistBuff every 0.5 s. The first contact, while isHit is false, ends the charge
 * early by calling Push. Push plays "Skill Huc2". Its event "1" stops the creep, sets isHit and
 * reactivates the affecter, so the next contact deals damage, knockback and push. Event "2"
 * finishes the cast. No cooldown is started here, and isReady becomes true again in OnEnable.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Charging - knockback - stun
    /// </summary>
    public class CreepGolemPush : CreepSkillDamage
    {
        [SerializeField]
        private float chargeSpeed = 30f;
        [SerializeField]
        private float chargeDuration = 5f;
        [SerializeField]
        private SKnockEffect knockEffect = default;
        [SerializeField]
        private SPushEffect pushEffect = default;
        [SerializeField]
        private SStatEffect resistBuff = default;

        private bool isHit;
        
        #region OVERRIDE
        void OnEnable()
        {
            // Makes the skill usable again each time the component is enabled.
            isReady = true;
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            isReady = false;
            isHit = false;

            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            if (isHit)
            {
                affectReceiver.GetDamaged(skillDamages);

                affectReceiver.GetKnocked(knockEffect);

                affectReceiver.GetPushed(pushEffect);
            }
            else
            {
                // The charge touched a target, so the affecter is closed and the timed Push is
                // cancelled. This keeps Push from playing a second time.
                DeactivateTheFirstAffecter();

                CancelInvoke("Push");

                Push();
            }
            
        }

        protected override void SetAnimation()
        {
            controller.SetAnimation("Skill Huc1", AnimationType.None, true);

            // The charge follows the facing. A negative x scale with chargeSpeed 30 gives a speed
            // of -30, so the creep moves left.
            controller.DirectionAbsSpeed = chargeSpeed * Mathf.Sign(trans.localScale.x);

            ActivateTheFirstAffecter();

            Invoke("Push", chargeDuration);

            // The first resist tick happens at once, then every 0.5 s until the hit or death.
            InvokeRepeating("GetResitOnCharging", 0, 0.5f);
        }

        void Push()
        {
            var trackEntry = animSpine.SetAnimation(0, "Skill Huc2", false);

            // SetAnimation returns a new track entry, so this handler is attached per Push.
            trackEntry.Event += EntryPush_Event;
        }

        protected void EntryPush_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case "1":
                    controller.StopMoving();

                    isHit = true;

                    // The push is measured from the golem's x at ground height 0.
                    pushEffect.pushPoint = new Vector2(trans.position.x, 0);

                    ActivateTheFirstAffecter();
                    break;

                case "2":
                    OnFinishCausingDamage();
                    OnFinishCastingSkill();
                    break;

                default:
                    break;
            }
        } 
        #endregion OVERRIDE

        protected override void HandleOnCharacterDie()
        {
            // Clears the timers so neither Push nor the resist buff runs after death.
            DeactivateTheFirstAffecter();

            CancelInvoke("Push");
            CancelInvoke("GetResitOnCharging");

            base.HandleOnCharacterDie();
        }

        void GetResitOnCharging()
        {
            // The resist buff is applied only during the charge. Once the push lands, the
            // repeating call cancels itself.
            if (isHit)
            {
                CancelInvoke("GetResitOnCharging");
                return;
            }

            statManager.GetBuffs(resistBuff);
        }
    }
}
