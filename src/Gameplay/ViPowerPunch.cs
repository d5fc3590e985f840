/*
 * A dash-then-punch skill run by animation events and the skillPharse counter. Event "1" starts
 * phase 1: a surf forward at surfingSpeed with a narrow box that damages and knocks creeps, while
 * Update loops the animation between startPunchTime and endPunchTime. The surf ends through
 * StopSurfing, on timeout or on touching a non-creep. Event "3" opens the wider punch box for 0.1
 * s, which knocks, pushes and applies passive damage, and the finish adds the passive attack-speed
 * buff. Event "4" ends the cast.
 */
namespace Gameplay
{
    using UnityEngine;

    public class ViPowerPunch : HeroSkillDamage
    {
        private Spine.TrackEntry entryAtk;
        /// <summary>
        /// Seconds surfed in the current cast, reset by SetAnimation.
        /// </summary>
        private float currentSurfingTime;
        private float animTime;

        [SerializeField]
        private ViPassive passive;

        [SerializeField]
        private SKnockEffect knockEffect = new SKnockEffect();
        [SerializeField]
        private SPushEffect pushEffect = new SPushEffect();
        [SerializeField]
        private SStatEffect effectResistBuff = new SStatEffect();

        private int skillPharse;

        [SerializeField]
        private float surfingSpeed = 30;
        [SerializeField]
        private float surfingDuration = 0.5f;

        /// <summary>
        /// With both defaults at 0.5, any time past 0.5 snaps back to 0.5, holding that pose during
        /// the surf.
        /// </summary>
        [SerializeField]
        private float startPunchTime = 0.5f;
        [SerializeField]
        private float endPunchTime = 0.5f;

        [SerializeField]
        private SpineEffectAnimationEventTrigger fxDash;
        [SerializeField]
        private ParticleSystem fxTail;
        [SerializeField]
        private ParticleSystem fxPunchHit;

        [SerializeField]
        private float offsetPunchHitX = 3;
        [SerializeField]
        private float offsetPunchHitY = 1.9f;

        [SerializeField]
        private float affacterBoxSurfOffset;
        [SerializeField]
        private float affacterBoxSurfRange = 1;
        [SerializeField]
        private float affacterBoxPunchRange = 4;
        [SerializeField]
        private float affacterBoxPunchOffset = 2;

        private BoxCollider2D affacterBox;

        [SerializeField]
        private AudioSource sfxHit;

        protected override void Start()
        {
            base.Start();
            fxDash.Init();
            fxPunchHit.transform.SetParent(null);
            // The first affect sender must carry a BoxCollider2D; it switches between surf and
            // punch sizes.
            affacterBox = affectSenders[0].GetComponent<BoxCollider2D>();
        }

        public override void Update()
        {
            animTime = anim.AnimationState.GetCurrent(0).TrackTime;

            if (skillPharse == 1)
            {
                currentSurfingTime += Time.deltaTime;
                // With surfingDuration 0.5, the surf stops after about half a second even if it
                // never touched a hero.
                if (currentSurfingTime > surfingDuration)
                {
                    StopSurfing();
                }
                else
                {
                    if (animTime > endPunchTime)
                    {
                        SetAnimationTime(startPunchTime);
                    }
                }
            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            if (skillPharse == 1)
            {
                if (affectReceiver.CharacterType == ECharacterType.Creep)
                {
                    base.AffectOnTarget(affectReceiver);
                    affectReceiver.GetKnocked(knockEffect);
                }
                else
                {
                    // A non-creep ends the surf at once without damage here; it takes its damage
                    // from the punch box at event "3".
                    skillPharse = 2;
                    StopSurfing();
                }
            }
            else
            {
                affectReceiver.GetKnocked(knockEffect);

                // Pushes away from the hero's current position.
                pushEffect.pushPoint = trans.position;
                affectReceiver.GetPushed(pushEffect);

                // Every punch hit gets the passive bonus damage, with no attack count involved.
                passive.AffectOnTarget(affectReceiver, skillDamages);
            }
        }

        protected override void SetAnimation()
        {
            skillPharse = 0;
            currentSurfingTime = 0;
            entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None);
            // Zero mix starts the skill pose with no blend from the previous animation.
            entryAtk.MixDuration = 0;
            entryAtk.MixTime = 0;
            entryAtk.Event += EntryAtk_Event;
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    StartSurfing();
                    break;
                case "3":
                    SetAffacterBox(affacterBoxPunchRange, affacterBoxPunchOffset);
                    ActivateTheFirstAffecter();
                    // The punch box closes after 0.1 s through OnFinishCausingDamage, which also
                    // grants the passive buff.
                    Invoke("OnFinishCausingDamage", 0.1f);
                    // Placed offsetPunchHitX along Direction and offsetPunchHitY up: a hero at x
                    // 10 with Direction -1 and the defaults puts it at x 7, 1.9 higher.
                    fxPunchHit.transform.position = new Vector3(trans.position.x + controller.Direction * offsetPunchHitX, trans.position.y + offsetPunchHitY, trans.position.z);
                    // Copies the hero's scale so the detached effect faces the same way.
                    fxPunchHit.transform.localScale = trans.localScale;
                    fxPunchHit.Play();

                    ShakeOnHit();

                    SoundManager.PlaySound(sfxHit);
                    break;
                case "4":
                    OnFinishCastingSkill();
                    break;
            }
        }
                
        private void StartSurfing()
        {
            skillPharse = 1;

            statManager.GetBuffs(effectResistBuff);
            SetAffacterBox(affacterBoxSurfRange, affacterBoxSurfOffset);
            ActivateTheFirstAffecter();
            controller.DirectionAbsSpeed = surfingSpeed * controller.Direction;
            fxDash.SetAnimation(true, "animation", true);
            fxTail.Play();

            PlayMainSfxSound();
        }

        private void StopSurfing()
        {
            skillPharse = 2;
            // Jumping to endPunchTime leaves the surf loop so the animation moves on to the punch
            // frames.
            SetAnimationTime(endPunchTime);
            DeactivateTheFirstAffecter();            
            // The hero stops at once instead of sliding into the punch.
            controller.StopMoving();
            fxDash.SetActive(false);
            fxTail.Stop();
        }

        public override void OnBreakCastingSkill()
        {
            base.OnBreakCastingSkill();
            // Break and death also run StopSurfing, leaving the phase at 2 and the effects
            // stopped.
            StopSurfing();
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            StopSurfing();
            fxPunchHit.transform.SetParent(transform);
        }

        private void SetAnimationTime(float timeFrame)
        {
            // The entry is still null if StopSurfing runs from a break or death before any cast
            // set the animation.
            if (entryAtk != null)
            {
                entryAtk.TrackTime = timeFrame;
                // AnimationLast matches the new time so Spine does not fire events from the
                // skipped span.
                entryAtk.AnimationLast = entryAtk.TrackTime;
            }
        }

        private void SetAffacterBox(float size, float offset)
        {
            affacterBox.size = new Vector2(size, affacterBox.size.y);
            // Only the x size and x offset change; the height and y offset stay as they are.
            affacterBox.offset = new Vector2(offset, affacterBox.offset.y);
        }

        public override void OnFinishCausingDamage()
        {
            base.OnFinishCausingDamage();
            passive.OnFinishCausingDamage();            
        }

        public override void ActivateTheFirstAffecter()
        {
            // Only switches the sender on, without the base behaviour.
            affectSenders[0].SetActive(true);
        }
    }
}
