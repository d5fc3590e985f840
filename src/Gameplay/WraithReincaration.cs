/*
 * Reborn skill for the wraith hero. When health runs out, WraithKingStatsManager calls
 * RebornOnRunOutOfHealth. The hero becomes untargetable, plays a death animation, loses all
 * debuffs, and after three seconds plays the "Reborn" animation with a dark screen. Animation
 * event "1" restores targeting and full health and fires the affecter, which slows the targets it
 * reaches. RefreshCooldown sets the stats manager's reborn flag again, so the skill fires at most
 * once per cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace Gameplay
{
    public class WraithReincaration : HeroSkillDamage
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField] PairValueConfig slowEffectData;
        [SerializeField]
        SStatEffect slowEffect = new SStatEffect();
        [Space(10)]
        [Header("Reborn")]
        [SerializeField]
        WraithKingStatsManager wraithKingStatsManager;
        IEnumerator rebornCoroutine;

        [Header("Effect Visual")]
        [SerializeField]
        private SDarkScreenEffect darkEffect;
        [SerializeField]
        private AudioSource audio_Reborn;
        [SerializeField]
        private AudioSource audio_Die;

        private string wraithReincarationClip = "Reborn";

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
            slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
        }

        /// <summary>
        /// Only the cooldown is reduced. No damage struct is built, because this skill deals no
        /// damage.
        /// </summary>
        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        /// <summary>
        /// Left empty so stat changes never rebuild a damage struct for this skill.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        { }

        /// <summary>
        /// There is no readiness check here; the IsRebornAble flag in the stats manager decides
        /// whether this runs.
        /// </summary>
        public override void OnTriggerSkill()
        {
            components.MecanimBox.enabled = false;
            controller.IsTargetable = false;
            rebornCoroutine = DoRebornCoroutine();
            StartCoroutine(rebornCoroutine);

            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDebuffs(slowEffect);
        }

        public override void Die()
        {
            StopRebornCoroutine();
            base.Die();
        }

        public override void OnFinishCastingSkill()
        {
            controller.OnDoneCastSomeSkill(keepAttackChanceOnAutoMode);
            components.MecanimBox.enabled = true;
            controller.IsTargetable = true;

            wraithKingStatsManager.RefillHealthBar();
            ActivateTheFirstAffecter();
        }

        public override void RefreshCooldown()
        {
            wraithKingStatsManager.IsRebornAble = true;
        }

        public override void OnFinishCausingDamage()
        {
            DeactivateTheFirstAffecter();
        }

        public void RebornOnRunOutOfHealth()
        {
            OnTriggerSkill();
        }

        IEnumerator DoRebornCoroutine()
        {
            components.SkeletonAnimation.enabled = true;

            // Entering the die state makes the stats manager's die-state guard ignore further
            // health loss during the sequence.
            controller.ToDieState();
            controller.SetAnimation("Die", AnimationType.None, false);
            SoundManager.PlaySound(audio_Die);

            components.DebuffedManager.RemoveAllDebuffs();
            controller.StopMoving();
            yield return CommonStaticFields.WaitForSeconds(3f);

            TrackEntry entry = controller.SetAnimation(wraithReincarationClip, AnimationType.None, false);
            // Subscribing routes the reborn clip's events to EntryAtk_Event, which finishes the
            // skill.
            entry.Event += EntryAtk_Event;

            GameplayEffector.ShowDarkScreenEffect(darkEffect);
            SoundManager.PlaySound(audio_Reborn);
        }

        void StopRebornCoroutine()
        {
            if (rebornCoroutine != null)
                StopCoroutine(rebornCoroutine);
        }

        public override void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            base.GameplayEventCallback(receivedEvent);

            // Every gameplay event received, whatever its kind, cancels a pending reborn sequence.
            StopRebornCoroutine();
        }

        protected override void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    OnFinishCastingSkill();
                    break;
                case "2":
                    // Calls the base finish, which skips this class's health refill and affecter
                    // activation.
                    base.OnFinishCastingSkill();
                    break;
            }
        }
    }
}
