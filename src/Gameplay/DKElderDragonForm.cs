/*
 * Runs a transformation ultimate. A cast enters the casting state, starts the cooldown, plays the
 * cast and transform effects, and on event "2" starts a coroutine. That coroutine swaps to the
 * dragon skeleton, applies speed buffs through OnFinishCastingSkill, and waits out
 * transformDuration. It then waits until the hero is neither casting nor stunned before swapping
 * back. While isInDragonForm is set, targets hit are slowed and added to a bleed list ticked by
 * its own coroutine; DKBreatheFire reads the form through IsInDragonForm.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

namespace Gameplay
{
    public class DKElderDragonForm : HeroSkill
    {
        [Space(20f)][Header("Skill Database")]
        [SerializeField] private SingleValueConfig cooldownData;
        [SerializeField] private SingleValueConfig durationData;
        [SerializeField] private SingleValueConfig atkSppedData;
        [SerializeField] private SingleValueConfig moveSpeedData;
        [SerializeField] private PairValueConfig bleedDamageData;
        [SerializeField] private PairValueConfig slowEffectData;

        [Space(20f)]
        [SerializeField] private SStatEffect slowEffect = new SStatEffect();
        [SerializeField] private SStatEffect atkSpeedBuffs = new SStatEffect();
        [SerializeField] private SStatEffect moveSpeedBuffs = new SStatEffect();
        /// <summary>
        /// Also used as the duration of both speed buffs, which are set from it in
        /// GetSkillStatsOnLevel.
        /// </summary>
        [SerializeField] private float transformDuration = 10f;

        [SerializeField] private SShakeScreenEffect shakeOnTransform = new SShakeScreenEffect();

        [Space(20f), Header("Bleed Damage Logic"), Tooltip("So lan nhay sat thuong doc")]
        [SerializeField] private int bleedTime = 5;
        [SerializeField] private SSkillDamages bleedDamages = new SSkillDamages();
        /// <summary>
        /// Entries are copied out, updated and written back at the same index so the change stays
        /// in the list.
        /// </summary>
        List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();
        /// <summary>
        /// A non-null value means the bleed loop is active and blocks a second start.
        /// </summary>
        private IEnumerator bleedCoutine;

        [SerializeField] private SpineEffectAnimationEventTrigger fxTransform;
        [Header("Effect Visual")]
        public ParticleSystem effectVisual;
        [SerializeField] private AudioSource sfx_Transform;

        [SerializeField] private SkeletonDataAsset skeletonHumanData;
        [SerializeField] private SkeletonDataAsset skeletonDragonData;

        private IEnumerator dragonTransformCoroutine;
        /// <summary>
        /// ChangeSkin flips this flag on each call instead of setting it, so the value is right
        /// only while calls alternate between the dragon and human skeletons.
        /// </summary>
        private bool isInDragonForm = false;
        public bool IsInDragonForm => isInDragonForm;

        protected override void Start()
        {
            base.Start();
            fxTransform.Init(false);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            transformDuration = durationData.GetIndexValue(level);
            cooldown = cooldownData.GetIndexValue(level);

            slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
            slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;

            atkSpeedBuffs.value = atkSppedData.GetIndexValue(level);
            // Buff durations match the form length read just above, so the value of
            // transformDuration must be set first.
            atkSpeedBuffs.duration = transformDuration;

            moveSpeedBuffs.value = moveSpeedData.GetIndexValue(level);
            moveSpeedBuffs.duration = transformDuration;

            bleedDamages.value = bleedDamageData.GetValueAndDurationStats(level).value;
            // A duration of 3.7 becomes 3 ticks.
            bleedTime = (int)bleedDamageData.GetValueAndDurationStats(level).duration;
        }

        protected override void InitStructDamages()
        {
            bleedDamages.skillSource = this;
            // The cooldown reduction is applied to the cooldown set per level.
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            if (IsAvailable() == false) { return; }

            controller.ToCastingState(this);

            // The cooldown starts before the animation.
            StartCooldown();
            SetAnimation();

            SoundManager.PlaySound(sfx_Transform);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Outside dragon form a hit does nothing.
            if (isInDragonForm)
            {
                affectReceiver.GetDebuffs(slowEffect);
                AddBleedReceiver(affectReceiver);
            }
        }

        public override void SetAffacterLayer(bool isAlly)
        {
            // The base receives the inverted ally flag, so the affecter layer is chosen as for the
            // opposite side.
            base.SetAffacterLayer(!isAlly);
        }

        #region Form Change Logic
        public void TriggerDragonTransform()
        {
            // The field keeps the routine so StopTransformCoroutine can end it.
            dragonTransformCoroutine = DoTransformCoroutine();
            StartCoroutine(dragonTransformCoroutine);
        }

        IEnumerator DoTransformCoroutine()
        {
            // A local copy is taken, so a level change during the form does not change this
            // countdown.
            float duration = transformDuration;

            effectVisual.Play();
            ChangeSkin(skeletonDragonData);
            // Casting finishes as soon as the dragon skeleton is in place, which also applies the
            // speed buffs.
            OnFinishCastingSkill();
            GameplayEffector.ShakeScreen(shakeOnTransform);

            // Counts down by frame time; 10 s at 60 fps takes about 600 frames.
            while (duration > 0f)
            {
                duration -= Time.deltaTime;
                yield return null;
            }

            // The revert waits while the hero is casting or stunned, so the form can outlast
            // transformDuration while the buffs keep their fixed duration.
            while (controller.currentState == controller.castingState || controller.currentState == controller.stunState)
            {
                yield return null;
            }
            effectVisual.Play();
            ChangeSkin(skeletonHumanData);
        }

        private void StopTransformCoroutine()
        {
            if (dragonTransformCoroutine != null)
                StopCoroutine(dragonTransformCoroutine);
        }

        private void ChangeSkin(SkeletonDataAsset form)
        {
            // The hero is stopped and forced to idle before the skeleton swap.
            controller.StopMoving();
            controller.ToIdleState(Time.deltaTime);
            controller.UpdateSkeletonData(form);

            isInDragonForm = !isInDragonForm;
        }

        public override void OnFinishCastingSkill()
        {
            // Sets the next accost target to the nearest targetable hero by x position, as given
            // by EnemyManager.
            controller.accostState.targetToAccost = EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
            controller.ToIdleState(0.5f);

            // Clears any queued skill so nothing is cast straight after the transform.
            skillManager.TheNextCastingSkill = null;
            // Each call here applies both speed buffs again.
            GetBuffsOnTransform();

            base.OnFinishCastingSkill();
        }

        private void GetBuffsOnTransform()
        {
            statManager.GetBuffs(atkSpeedBuffs);
            statManager.GetBuffs(moveSpeedBuffs);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Stopping the coroutine on death skips its revert step.
            StopTransformCoroutine();
        }
        #endregion

        #region SPINE ANIMATION
        protected virtual void SetAnimation()
        {
            var trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None, isLoop: false);
            trackEntry.Event += EntryAtk_Event;
            // The transform effect plays together with the cast animation rather than on an event.
            fxTransform.SetAnimation(true, "animation", false);
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":

                    // Event "1" has no action for this skill.
                    break;
                case "2":
                    // The transformation itself starts only on event "2".
                    TriggerDragonTransform();
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Bleed Damage Loop
        private void AddBleedReceiver(ISkillAffectReceiver receiver)
        {
            SBleedReceiver newBleedReceiver = new SBleedReceiver();

            int receiverCount = bleedReceiver.Count;
            for (int i = 0; i < receiverCount; i++)
            {
                newBleedReceiver = bleedReceiver[i];

                // A target already bleeding has its count reset instead of being added again.
                if (newBleedReceiver.IsThisReceiver(receiver))
                {
                    newBleedReceiver.ResetBleedTime();
                    bleedReceiver[i] = newBleedReceiver;
                    return;
                }
            }

            // Receiver and count are set explicitly because the local may still hold the last
            // scanned entry.
            newBleedReceiver.receiver = receiver;
            newBleedReceiver.bleededTime = 0;

            bleedReceiver.Add(newBleedReceiver);

            // Starts the loop only if it is not already running.
            StartBleedReceivers();
        }

        private void StartBleedReceivers()
        {
            if (bleedCoutine != null) { return; }

            bleedCoutine = DoBleedReceivers();
            StartCoroutine(bleedCoutine);
        }

        private void StopBleedReceivers()
        {
            if (bleedCoutine != null)
            {
                StopCoroutine(bleedCoutine);
                bleedCoutine = null;
            }
        }

        private IEnumerator DoBleedReceivers()
        {
            // The first tick comes 0.5 s after the loop starts and later ticks 1 s apart; with
            // bleedTime 3, a lone target is hit at about 0.5 s, 1.5 s and 2.5 s.
            yield return CommonStaticFields.WaitForSeconds(0.5f);

            int receiverCount = bleedReceiver.Count;
            SBleedReceiver receiver = new SBleedReceiver();

            while (receiverCount > 0)
            {
                for (int i = 0; i < receiverCount; i++)
                {
                    if (bleedReceiver[i].receiver == null)
                    {
                        // Stepping i back and re-reading the count after RemoveAt keeps the
                        // shifted entry from being skipped.
                        bleedReceiver.RemoveAt(i);
                        i--;

                        receiverCount = bleedReceiver.Count;
                        continue;
                    }

                    receiver = bleedReceiver[i];

                    if (receiver.receiver != null)
                    {
                        receiver.receiver.GetDamaged(bleedDamages);
                    }
                    receiver.RaiseBleedTime();

                    bleedReceiver[i] = receiver;

                    // The entry is dropped right after its final tick.
                    if (receiver.IsBleededTimeEqual(bleedTime))
                    {
                        bleedReceiver.RemoveAt(i);
                        i--;

                        receiverCount = bleedReceiver.Count;
                    }
                }

                yield return CommonStaticFields.WaitForSeconds(1f);

                // Re-reading the count picks up targets added during the wait.
                receiverCount = bleedReceiver.Count;
            }

            // Clearing the field lets a later hit start the loop again.
            StopBleedReceivers();
        }
        #endregion
    }
}
