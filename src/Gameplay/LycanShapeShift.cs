/*
 * Ultimate that temporarily turns the hero into a wolf. Casting plays the skill animation,
 * particle effect and sound, and starts the cooldown. At animation event "2" the cast ends and the
 * wolf form begins. The skeleton is swapped, and move speed, crit rate and crit damage buffs last
 * transformDuration seconds, on the hero and on any summoned wolves. A delayed Invoke swaps back
 * to the human skeleton once the hero is neither casting nor stunned. DurationLeft counts down
 * each frame so LycanSummonWolves can buff wolves spawned mid-form for the remaining time.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

namespace Gameplay
{
    public class LycanShapeShift : HeroSkill
    {
        [Space(20)]
        [SerializeField] private SingleValueConfig durationData;
        [SerializeField] private SingleValueConfig cooldownData;
        [SerializeField] private SingleValueConfig critRateData;
        [SerializeField] private SingleValueConfig critDamageData;
        [Space(20)]
        [SerializeField] private SkeletonDataAsset skeletonHumanData;
        [SerializeField] private SkeletonDataAsset skeletonWolfData;
        [Space(20)]
        [SerializeField] private LycanSummonWolves summonerSkill;

        private float durationLeft;
        public float DurationLeft
        {
            get
            {
                return durationLeft;
            }
        }

        [SerializeField] private ParticleSystem fxTransform;
        [SerializeField] private AudioSource mainSoundFx;

        [SerializeField] private SStatEffect moveSpeedBuffs = new SStatEffect();
        [SerializeField] private SStatEffect critRateBuffs = new SStatEffect();
        [SerializeField] private SStatEffect critDamageBuffs = new SStatEffect();

        [SerializeField] private float transformDuration = 7;

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            // InitStructDamages later replaces cooldown with the stat manager's reduced value, so
            // the reduction applies to whatever cooldown holds when it runs.
            cooldown = cooldownData.GetIndexValue(level);
            transformDuration = durationData.GetIndexValue(level);

            // Only the duration of the move speed buff is set here; its value stays as serialized.
            moveSpeedBuffs.duration = transformDuration;

            critRateBuffs.duration = transformDuration;
            critRateBuffs.value = critRateData.GetIndexValue(level);

            critDamageBuffs.duration = transformDuration;
            critDamageBuffs.value = critDamageData.GetIndexValue(level);

            // The summoner keeps these buff objects and overwrites their durations whenever it
            // buffs its wolves.
            summonerSkill.GetBuffsStats(moveSpeedBuffs, critRateBuffs, critDamageBuffs);
        }

        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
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

            fxTransform.Play();
            StartCooldown();
            SoundManager.PlaySound(mainSoundFx);
        }

        public override void ActivateTheFirstAffecter()
        {
            TransformToWolf();
            // Invoke calls by method name, so renaming TransformToHuman would silently stop the
            // return to human form.
            Invoke("TransformToHuman", transformDuration);

            StartCoroutine(CountdownDurationLeft());
        }

        private IEnumerator CountdownDurationLeft()
        {
            // Restarted on each activation and decremented by frame time. It ends at or slightly
            // below 0, which DurationLeft > 0 checks treat as inactive.
            durationLeft = transformDuration;
            while (durationLeft > 0)
            {
                durationLeft -= Time.deltaTime;
                yield return null;
            }
        }

        private void TransformToWolf()
        {
            controller.StopMoving();

            ChangeStatsOnTransform();
            // Forces idle before the skeleton swap so the new skeleton starts from the idle state.
            controller.ToIdleState(Time.deltaTime);
            controller.UpdateSkeletonData(skeletonWolfData);
        }

        private void ChangeStatsOnTransform()
        {
            statManager.GetBuffs(moveSpeedBuffs);
            statManager.GetBuffs(critRateBuffs);
            statManager.GetBuffs(critDamageBuffs);

            summonerSkill.ActiveBuffs(transformDuration);
        }

        private void TransformToHuman()
        {
            StartCoroutine(DoTransformToHuman());
        }

        private IEnumerator DoTransformToHuman()
        {
            // Polls once per frame and swaps back only when the hero is neither casting nor
            // stunned, so those states are not cut off.
            while (controller.currentState == controller.castingState 
                || controller.currentState == controller.stunState)
            {
                yield return null;
            }

            controller.StopMoving();
            controller.ToIdleState(Time.deltaTime);
            controller.UpdateSkeletonData(skeletonHumanData);
        }

        //=====================Character Event Handler============================
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            // Cancels the pending TransformToHuman. Coroutines already running are not affected by
            // CancelInvoke.
            CancelInvoke();
        }

        //==============================Animation Event==========================//
        protected virtual void SetAnimation()
        {
            var newTrackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
            newTrackEntry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    // Event "1" is received but does nothing for this skill.
                    break;
                case "2":
                    // The cast is finished before the transformation, so TransformToWolf's idle
                    // switch happens after the casting state ends.
                    OnFinishCastingSkill();
                    ActivateTheFirstAffecter();
                    break;
            }
        }
    }
}
