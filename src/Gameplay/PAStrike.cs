/*
 * Dash strike. Triggering checks readiness, faces the target in auto mode, casts with a 1.5x-speed
 * animation, starts the cooldown, buffs effect resistance and activates the first affecter at
 * once. Animation event "1" plays the strike and trail effects and sets the controller's
 * horizontal speed to dash in the facing direction. Event "2" ends the cast, and the trail stops
 * 0.1 seconds later.
 */
using UnityEngine;

namespace Gameplay
{
    // skill3 PAStrike
    public class PAStrike : HeroSkillDamage
    {
        [SerializeField]
        ParticleSystem fxStrike;
        [SerializeField]
        ParticleSystem fxTrail;
        [SerializeField]
        TrailRenderer trail;

        [Space(20)]
        [SerializeField]
        SStatEffect effectResistBuff = new SStatEffect();


        [Header("Effect Visual")]
        [SerializeField]
        float surfSpeed = 30;
        private void Awake()
        {
            trail.sortingLayerName = "Gameplay";
            trail.sortingOrder = 422;
        }
        public override void OnTriggerSkill()
        {
            if (!isReady)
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
            statManager.GetBuffs(effectResistBuff);
            // The affecter is enabled at trigger time, not from an animation event.
            ActivateTheFirstAffecter();
        }

        public override void OnFinishCastingSkill()
        {
            base.OnFinishCastingSkill();
            Invoke("StopFx", 0.1f);
        }

        void DoSurf()
        {
            fxStrike.Play();
            fxTrail.Play();
            // Example: a surfSpeed of 30 while facing left gives a DirectionSpeed of -30.
            controller.DirectionSpeed = surfSpeed * Mathf.Sign(trans.localScale.x);
        }
        void StopFx()
        {
            fxTrail.Stop();
        }

        protected override void SetAnimation()
        {
            Spine.TrackEntry trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(this.skillNumber), AnimationType.None, false);
            trackEntry.Event += EntryAtk_Event;
            anim.timeScale = 1.5f;
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {

            switch (e.data.name)
            {
                case "1":
                    DoSurf();
                    break;

                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
    }
}
