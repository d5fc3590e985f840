/*
 * A hero skill that hits around the hero. Activating the first affecter calls ShakeOnHit, plays a
 * particle effect one unit above the hero and plays an explosion sound. Each affected target takes
 * the skill damage and starts a bleed. One coroutine ticks the bleeds once per second after a
 * half-second delay, until each target's count reaches bleedTime. Level data sets the per-tick
 * bleed value and tick count. InitStructDamages applies cooldown reduction and requests a
 * magic-damage refresh.
 */
using Spine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Event = Spine.Event;

namespace Gameplay
{
    public class VenomSkill3 : HeroSkillDamage
    {
        #region CONFIG_LOAD
        [SpaceAttribute(30)]
        [SerializeField] private PairValueConfig overTimeDamageData;
        #endregion

        #region EFFECT VISUAL
        [SerializeField] private ParticleSystem effectVisual;

        #endregion

        #region Bleed Logic
        private IEnumerator bleedCoutine;

        [SpaceAttribute(20)]
        [Header("Bleed Damage Logic")]
        [Tooltip("So lan nhay sat thuong doc")]
        [SerializeField] private int bleedTime = 5;
        [SerializeField] private SSkillDamages bleedDamages;

        [SerializeField] private SBadEffect poisonEffect;
        private List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();
        #endregion

        #region SOUND_EFFECT
        [SerializeField] private AudioSource audio_Explose;
        #endregion

        protected override void Start()
        {
            base.Start();
            // Detaches the particle effect and resets its scale to 1, so its position is set in
            // world space on each activation.
            effectVisual.transform.SetParent(null);
            effectVisual.transform.localScale = Vector3.one;
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            bleedDamages.value = overTimeDamageData.GetValueAndDurationStats(level).value;
            // The truncated duration is used both as the tick count and as the poison effect's
            // duration.
            bleedTime = (int)overTimeDamageData.GetValueAndDurationStats(level).duration;
            poisonEffect.duration = bleedTime;
        }
        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);

            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;

            bleedDamages.characterSource = components.HeroStatsManager;
            bleedDamages.skillSource = this;

            // Requests the same refresh a magic damage change would trigger. The handling is in
            // the base class.
            HandleOnStatsChanged(ECharacterStat.MagicDamages);
        }

        public override void OnTriggerSkill()
        {
            // Does nothing while unavailable; the cooldown starts only after the animation is set.
            if (!IsAvailable()) return;

            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Deals damage and starts a bleed but applies no slow.
            affectReceiver.GetDamaged(skillDamages);

            affectReceiver.ShowMeleeHitFx();
            AddBleedReceiver(affectReceiver);
        }
        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();

            ShakeOnHit();

            // Places the effect at the hero's x, one unit above it, with z forced to 0.
            effectVisual.transform.position = new Vector3(trans.position.x, trans.position.y + 1f, 0f);
            effectVisual.Play();
            SoundManager.PlaySound(audio_Explose);
        }
        #region BLEED LOGIC

        private void AddBleedReceiver(ISkillAffectReceiver receiver)
        {
            // A repeat target only has its count reset. A new one starts at 0, is poisoned once
            // and starts ticking if no coroutine is running.
            SBleedReceiver newBleedReceiver = new SBleedReceiver();
            int receiverCount = bleedReceiver.Count;

            for (int i = 0; i < receiverCount; i++)
            {
                newBleedReceiver = bleedReceiver[i];
                if (newBleedReceiver.IsThisReceiver(receiver))
                {
                    newBleedReceiver.ResetBleedTime();
                    bleedReceiver[i] = newBleedReceiver;
                    return;
                }
            }

            newBleedReceiver.receiver = receiver;
            newBleedReceiver.bleededTime = 0;

            bleedReceiver.Add(newBleedReceiver);
            receiver.GetBadEffect(poisonEffect);
            StartBleedReceivers();
        }
        private void StartBleedReceivers()
        {
            // Relies on the null handle to keep at most one coroutine running.
            if (bleedCoutine != null)
                return;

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
            // Delays the first tick by half a second.
            yield return CommonStaticFields.WaitForSeconds(0.5f);

            int receiverCount = bleedReceiver.Count;

            SBleedReceiver newBleedReceiver = new SBleedReceiver();
            while (receiverCount > 0)
            {
                for (int i = 0; i < receiverCount; i++)
                {
                    // Dropping an entry shifts later ones down, so i steps back and the count is
                    // refreshed.
                    if (bleedReceiver[i].receiver == null)
                    {
                        bleedReceiver.RemoveAt(i);
                        i -= 1;
                        receiverCount = bleedReceiver.Count;
                    }
                    else
                    {
                        newBleedReceiver = bleedReceiver[i];

                        // Deals the tick's damage first, then raises the count on the copy and
                        // writes it back. The entry is removed once IsBleededTimeEqual matches
                        // bleedTime.
                        newBleedReceiver.receiver.GetDamaged(bleedDamages);
                        newBleedReceiver.RaiseBleedTime();
                        bleedReceiver[i] = newBleedReceiver;

                        if (newBleedReceiver.IsBleededTimeEqual(bleedTime))
                        {
                            bleedReceiver.RemoveAt(i);
                            i -= 1;
                            receiverCount = bleedReceiver.Count;
                        }
                    }
                }

                yield return CommonStaticFields.WaitForSeconds(1f);
                // Re-reads the count after the one-second wait, so new targets keep the loop
                // running.
                receiverCount = bleedReceiver.Count;
            }

            // Nulls the handle once the list is empty, so a later hit can start ticking again.
            StopBleedReceivers();
        }
        #endregion
    }
}
