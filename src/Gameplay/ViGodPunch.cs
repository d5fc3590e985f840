/*
 * Drives a dash-then-ground-punch skill from Spine animation events, with the skillPharse counter
 * as its phase. Event "1" starts phase 1, a fast dash with a small hit box, and Update loops the
 * run frames. The loop ends through KnockUpAimedTarget when aimDuration runs out or a non-creep is
 * touched; that call jumps the animation forward and moves to phase 2. Event "5" widens the same
 * box for a short ground punch that damages and stuns, and event "6" ends the cast. Break and
 * death reset the phase and stop the dash effects.
 */
namespace Gameplay
{
    using UnityEngine;

    public class ViGodPunch : HeroSkillDamage
    {
        /// <summary>
        /// Seconds spent in phase 1, reset to zero by SetAnimation at each cast.
        /// </summary>
        private float currentAimTime;
        /// <summary>
        /// 0 before event "1", 1 while dashing, 2 after the knock-up; AffectOnTarget branches on
        /// it, and hits in phase 0 do nothing.
        /// </summary>
        private int skillPharse;
        private BoxCollider2D boxAffacter;
        [SerializeField]
        private float punchBoxOffset;
        /// <summary>
        /// The non-creep touched during the dash; it stays null if the aim time runs out, and then
        /// KnockUpAimedTarget affects nobody.
        /// </summary>
        private ISkillAffectReceiver target;
        private Spine.TrackEntry entryAtk;

        [SerializeField]
        [Space(10)]
        private float currentAnimTime;

        [SerializeField]
        private SKnockEffect creepKnockEffect = new SKnockEffect();
        [SerializeField]
        private SKnockEffect heroKnockEffect = new SKnockEffect();
        [SerializeField]
        private SStatEffect effectResistEffect = new SStatEffect();
        [SerializeField]
        private SBadEffect stunEffect = new SBadEffect();

        /// <summary>
        /// startRunTime and endRunTime bound the looped run segment; the loop rewinds to
        /// startRunTime each time the animation passes endRunTime.
        /// </summary>
        [SerializeField]
        private float startRunTime = 0.73333f;
        [SerializeField]
        private float endRunTime = 0.9333333f;
        [SerializeField]
        private float aimingSpeed = 20;
        [SerializeField]
        private float knockUpSpeed = 10;
        [SerializeField]
        private float aimDuration = 0.5f;
        [SerializeField]
        private float knockMoment = 1f;
        [SerializeField]
        private float aimBoxSize = 3;
        [SerializeField]
        private float aimBoxOffset = 1.5f;
        [SerializeField]
        private float punchBoxSize = 10;

        [SerializeField]
        private SpineEffectAnimationEventTrigger fxDash;
        [SerializeField]
        private ParticleSystem fxGround;
        [SerializeField]
        private ParticleSystem fxTail;

        [SerializeField]
        private AudioSource sfxDash;
        [SerializeField]
        private AudioSource sfxKnock;
        [SerializeField]
        private AudioSource sfxLand;

        protected override void Start()
        {
            base.Start();
            // The first affect sender's BoxCollider2D is resized between dash and punch, so
            // affectSenders needs at least one entry carrying that collider.
            boxAffacter = affectSenders[0].GetComponent<BoxCollider2D>();

            fxDash.Init();
            // Detached so the ground effect stays where PunchOnGround places it while the hero
            // moves; HandleOnCharacterDie reattaches it.
            fxGround.transform.SetParent(null);
        }

        public override void Update()
        {
            currentAnimTime = anim.AnimationState.GetCurrent(0).AnimationTime;

            if (skillPharse == 1)
            {
                currentAimTime += Time.deltaTime;
                // With aimDuration 0.5, about half a second of dashing without a hit still
                // triggers the knock-up, with target left null.
                if (currentAimTime > aimDuration)
                {
                    KnockUpAimedTarget();
                }
                else
                {
                    if (currentAnimTime > endRunTime)
                    {
                        // For example, once the time passes 0.9333 it is set back to 0.7333,
                        // repeating the run frames until the phase changes.
                        SetAnimationTime(startRunTime);
                    }
                }
            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            if (skillPharse == 1)
            {
                // Creeps in the path are knocked aside and the dash goes on; the first non-creep
                // ends it at once.
                if (affectReceiver.CharacterType == ECharacterType.Creep)
                {
                    affectReceiver.GetKnocked(creepKnockEffect);
                }
                else
                {
                    target = affectReceiver;
                    KnockUpAimedTarget();
                }
            }
            else if (skillPharse == 2)
            {
                // Phase 2 hits come from the widened punch box: base damage first, then the stun.
                base.AffectOnTarget(affectReceiver);
                affectReceiver.GetBadEffect(stunEffect);
            }
        }

        protected override void SetAnimation()
        {
            skillPharse = 0;
            currentAimTime = 0;
            target = null;
            entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None);
            // Zero mix starts the skill pose at once, with no blend from the previous animation.
            entryAtk.MixDuration = 0;
            entryAtk.MixTime = 0;
            entryAtk.Event += EntryAtk_Event;
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    skillPharse = 1;
                    StartAiming();
                    break;
                // Events "2" and "3" are received but do nothing.
                case "2":
                    break;
                case "3":
                    break;
                case "4":
                    controller.StopMoving();
                    break;
                case "5":
                    PunchOnGround();
                    break;
                case "6":
                    OnFinishCastingSkill();
                    break;
            }
        }

        private void StartAiming()
        {
            controller.DirectionAbsSpeed = aimingSpeed * controller.Direction;
            SetAffacterBoxSize(aimBoxSize, aimBoxOffset);
            ActivateTheFirstAffecter();

            fxDash.SetAnimation(true, "animation", true);
            fxTail.Play();

            // The resist buff is applied at the start of each dash.
            statManager.GetBuffs(effectResistEffect);

            SoundManager.PlaySound(sfxDash);
        }

        private void KnockUpAimedTarget()
        {
            if (target != null)
            {
                // Only the aimed target receives the hero knock and the stun here; creeps were
                // handled as they were touched.
                target.GetKnocked(heroKnockEffect);
                target.GetBadEffect(stunEffect);
            }

            // Jumping to endRunTime leaves the run loop. Setting phase 2 below also stops Update
            // from counting or looping, and later hits go to the punch branch.
            SetAnimationTime(endRunTime);
            DeactivateTheFirstAffecter();
            skillPharse = 2;
            // The hero keeps moving at knockUpSpeed after the hit until event "4" stops movement.
            controller.DirectionAbsSpeed = knockUpSpeed * controller.Direction;

            fxDash.SetActive(false);
            fxTail.Stop();

            SoundManager.PlaySound(sfxKnock);
        }

        private void PunchOnGround()
        {
            SetAffacterBoxSize(punchBoxSize, punchBoxOffset);
            ActivateTheFirstAffecter();
            ShakeOnHit();
            // The punch box stays open for 0.1 s, then OnFinishCausingDamage, called by name,
            // closes it.
            Invoke("OnFinishCausingDamage", 0.1f);
            // Because fxGround is detached, it must be moved to the hero before playing.
            fxGround.transform.position = trans.position;
            fxGround.Play();

            SoundManager.StopSound(sfxDash);
            SoundManager.PlaySound(sfxLand);
        }

        private void SetAffacterBoxSize(float sizeX, float offset)
        {
            // Only the x size and x offset change; the height and y offset stay as set on the
            // collider.
            boxAffacter.size = new Vector2(sizeX, boxAffacter.size.y);
            boxAffacter.offset = new Vector2(offset, boxAffacter.offset.y);
        }

        private void SetAnimationTime(float timeFrame)
        {
            entryAtk.TrackTime = timeFrame;
            // AnimationLast is set to the same time so Spine does not treat the jump as played
            // time and fire events from the skipped span.
            entryAtk.AnimationLast = entryAtk.TrackTime;
        }

        public override void ActivateTheFirstAffecter()
        {
            // Only switches the sender on, without the base behaviour.
            affectSenders[0].SetActive(true);
        }

        public override void OnBreakCastingSkill()
        {
            base.OnBreakCastingSkill();
            // Resetting the phase stops Update from looping the run frames after an interrupted
            // cast.
            skillPharse = 0;
            DeactivateTheFirstAffecter();

            fxDash.SetActive(false);
            fxTail.Stop();
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            skillPharse = 0;
            DeactivateTheFirstAffecter();

            fxDash.SetActive(false);
            fxTail.Stop();
            // Reattaches the ground effect that Start detached.
            fxGround.transform.SetParent(transform);
        }
    }
}
