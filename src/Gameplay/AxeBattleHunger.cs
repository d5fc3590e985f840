/*
 * Runs a melee skill that slows each target it hits and then bleeds them over time. The cast
 * animation's Spine events drive it: event "1" places and plays the effect, enables the affecter
 * and plays the sound, and event "2" ends the cast. Each target the affecter reaches is slowed and
 * added to a shared bleed list. A single coroutine deals one tick of damage to every entry in that
 * list, first after 0.5 s and then every 1 s, and drops an entry once it has bled bleedTime times.
 * The bleedCoutine field records whether that loop is running.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

namespace Gameplay
{
    public class AxeBattleHunger : HeroSkill
    {
        [Space(30f), Header("Skill Database")]
        [SerializeField] private SingleValueConfig cooldownData;

        /// <summary>
        /// The same struct is passed to every bleed tick. Its value comes from the level data, and
        /// its sources are filled in InitStructDamages.
        /// </summary>
        [SerializeField] private SSkillDamages bleedDamages = new SSkillDamages();
        [SerializeField] private SingleValueConfig bleedDamageData;

        [SerializeField] private SingleValueConfig skillDurationData;

        [SerializeField] private PairValueConfig slowEffectData;
        [Space(30f)]
        [SerializeField] private SStatEffect slowEffect = new SStatEffect();

        [Space(20f), Header("Bleed Damage Logic"), Tooltip("So lan nhay sat thuong doc")]
        [SerializeField] private int bleedTime = 5;
        /// <summary>
        /// Entries are copied into a local, changed, and stored back at the same index. The
        /// write-back is what keeps a change in the list.
        /// </summary>
        List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();
        /// <summary>
        /// A non-null value means the bleed loop is running. StartBleedReceivers refuses to start a
        /// second loop while it is set.
        /// </summary>
        private IEnumerator bleedCoutine;
  
        [Space(20f), Header("Effect Visual")]
        [SerializeField] private SpineEffectAnimationEventTrigger fx_BattleHunger;
        [SerializeField] private float offsetFX = 4f;
        [SerializeField] private AudioSource audioEffect = new AudioSource();

        protected override void Start()
        {
            base.Start();
            fx_BattleHunger.Init(null, false);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            cooldown = cooldownData.GetIndexValue(level);

            // The pair config is queried twice for the same level, once for the slow strength and
            // once for its duration.
            slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
            slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;

            bleedTime = (int) skillDurationData.GetIndexValue(level);
            bleedDamages.value = bleedDamageData.GetIndexValue(level);
        }

        protected override void InitStructDamages()
        {
            bleedDamages.characterSource = components.HeroStatsManager;
            bleedDamages.skillSource = this;

            // This feeds the cooldown already stored into the reduction, so the result depends on
            // what GetSkillStatsOnLevel set before.
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            // An unavailable skill returns here without casting, animating or starting the
            // cooldown.
            if (IsAvailable() == false) { return; }

            if (controller.isAutoMode) { FlipRotationOnCast(); }

            controller.ToCastingState(this);
            SetAnimation();

            // The cooldown starts at cast time, not when the hit lands on event "1".
            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDebuffs(slowEffect);
            affectReceiver.ShowMeleeHitFx();

            // A target that is already bleeding has its count reset instead of getting a second
            // entry.
            AddBleedReceiver(affectReceiver);
        }

        public override void ReportTakenDamage(float value) { }

        #region Effect Visual
        private void ActivateEffectVisual()
        {
            // The effect is placed offsetFX ahead of the hero along its facing, because Mathf.Sign
            // of the x scale gives +1 or -1. For example, with x = 10, scale -1 and offset 4, the
            // effect lands at x = 6.
            fx_BattleHunger.position = new Vector3(
                trans.position.x + Mathf.Sign(trans.localScale.x) * offsetFX,
                trans.position.y,
                trans.position.z
                );
            fx_BattleHunger.SetAnimation(true, "animation", false);

            ActivateTheFirstAffecter();

            SoundManager.PlaySound(audioEffect);
        }
        #endregion

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Stops the tick loop when the hero dies. Remaining entries stay in the list and
            // resume if a later hit restarts the loop.
            StopBleedReceivers();
            fx_BattleHunger.SetParent(transform);
        }

        public override void OnFinishCausingDamage()
        {
            DeactivateTheFirstAffecter();
        }

        #region SPINE ANIMATION
        protected virtual void SetAnimation()
        {
            var trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, isLoop: false);
            // Each cast subscribes this handler to the new track entry returned for that
            // animation.
            trackEntry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            // Only events named "1" and "2" do anything; every other event name is ignored.
            switch (e.data.name)
            {
                case "1":
                    ActivateEffectVisual();
                    break;
                case "2":
                    OnFinishCastingSkill();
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
                // Linear search: each entry is compared with IsThisReceiver until one matches.
                newBleedReceiver = bleedReceiver[i];

                if (newBleedReceiver.IsThisReceiver(receiver))
                {
                    newBleedReceiver.ResetBleedTime();
                    bleedReceiver[i] = newBleedReceiver;
                    return;
                }
            }

            // Receiver and count are set explicitly because the local may still hold the last
            // entry copied during the search.
            newBleedReceiver.receiver = receiver;
            newBleedReceiver.bleededTime = 0;

            bleedReceiver.Add(newBleedReceiver);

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
            // For a target added while the loop is idle, hits land at about 0.5 s, 1.5 s and 2.5 s
            // when bleedTime is 3.
            yield return CommonStaticFields.WaitForSeconds(0.5f);

            int receiverCount = bleedReceiver.Count;
            SBleedReceiver receiver = new SBleedReceiver();

            // The count is re-read after each wait, so targets added during the pause are picked
            // up on the next pass.
            while (receiverCount > 0)
            {
                for (int i = 0; i < receiverCount; i++)
                {
                    if (bleedReceiver[i].receiver == null)
                    {
                        // Stepping i back and refreshing the count after RemoveAt keeps the entry
                        // that shifted into slot i from being skipped.
                        bleedReceiver.RemoveAt(i);
                        i--;

                        receiverCount = bleedReceiver.Count;
                        continue;
                    }

                    receiver = bleedReceiver[i];

                    receiver.receiver.GetDamaged(bleedDamages);
                    receiver.RaiseBleedTime();

                    bleedReceiver[i] = receiver;

                    // An entry is removed right after the tick that brings it to bleedTime.
                    if (receiver.IsBleededTimeEqual(bleedTime))
                    {
                        bleedReceiver.RemoveAt(i);
                        i--;

                        receiverCount = bleedReceiver.Count;
                    }
                }

                yield return CommonStaticFields.WaitForSeconds(1f);

                receiverCount = bleedReceiver.Count;
            }

            // Clearing the field here lets the next AddBleedReceiver start a fresh loop.
            StopBleedReceivers();
        }
        #endregion
    }
}
