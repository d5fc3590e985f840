/*
 * Fires one bullet for a hero skill. When ExploseOnHitBullet runs, the bullet hides and an
 * explosion appears where it was; only while that explosion is active do hits deal damage, slow
 * and start a bleed. The bleed list is ticked by a coroutine once per second after a half-second
 * delay, and the controller's die action stops it. Level data sets the per-tick bleed value and
 * tick count, and InitStructDamages applies cooldown reduction.
 */
using Spine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Event = Spine.Event;

namespace Gameplay
{
    public class VenomSkill1 : HeroSkillDamage
    {
        #region CONFIG_LOAD
        [SpaceAttribute(30)]
        [SerializeField] private PairValueConfig overTimeDamageData;
        #endregion
        #region EFFECT VISUAL
        [Header("Effect Visual")]
        [SerializeField] private float bulletSpeed = 5f;

        [SerializeField] private Transform firePosition;
        [SerializeField] private Transform exploseFx;
        [SerializeField] private HorizontalMoveVelocity bullet;
        #endregion


        #region STATUS EFFECT - BUFF - DEBUFF

        [SerializeField] private SStatEffect slowEffect;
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
            // Detaches the bullet and explosion from the hero and resets the explosion's scale to
            // 1 after it leaves the hero's hierarchy.
            bullet.SetParent(null);
            exploseFx.SetParent(null);
            exploseFx.localScale = Vector3.one;

            // Death stops bleed ticking through the controller's die action.
            controller.OnDieAction += StopBleedReceivers;
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            // The level's value is the damage per tick. The duration, truncated to an int, becomes
            // both the tick count and the poison effect's duration.
            bleedDamages.value = overTimeDamageData.GetValueAndDurationStats(level).value;
            bleedTime = (int)overTimeDamageData.GetValueAndDurationStats(level).duration;
            poisonEffect.duration = bleedTime;
        }
        protected override void InitStructDamages()
        {
            // Applies cooldown reduction here. Unlike the normal attack, this method never calls
            // HandleOnStatsChanged, and it only sets the sources of skillDamages.
            cooldown = statManager.GetCooldownRedutionStat(cooldown);

            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;

            bleedDamages.characterSource = components.HeroStatsManager;
            bleedDamages.skillSource = this;
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable()) return;

            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();

            StartCooldown();

            // Hiding the explosion at cast time makes AffectOnTarget ignore targets until the new
            // bullet explodes.
            exploseFx.gameObject.SetActive(false);
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // The explosion's active state acts as the hit window. Targets reached while it is
            // inactive are ignored completely.
            if (exploseFx.gameObject.activeSelf)
            {
                affectReceiver.GetDamaged(skillDamages);
                affectReceiver.GetDebuffs(slowEffect);
                affectReceiver.ShowMeleeHitFx();
                AddBleedReceiver(affectReceiver);
            }
        }

        public override void OnFinishCausingDamage()
        {
            // Steals life only when some damage was dealt. totalCausedDamage comes from the base
            // class.
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0f;
            }
        }
        void FireBullet()
        {
            // The bullet has a fixed lifetime of 2, and the hero's x scale is passed as the
            // direction.
            bullet.SetMoveFromPosition(firePosition.position, trans.localScale.x, bulletSpeed, 2f);
        }
        public void ExploseOnHitBullet()
        {
            // Reads the bullet's position after hiding it and moves the explosion there before
            // activating it. Activation also opens the damage window in AffectOnTarget.
            bullet.SetActive(false);
            exploseFx.position = bullet.position;
            exploseFx.gameObject.SetActive(true);

            ShakeOnHit();

            SoundManager.PlaySound(audio_Explose);
        }

        protected override void EntryAtk_Event(TrackEntry trackEntry, Event e)
        {
            // Event "1" launches the bullet and "2" ends the cast. Any other name is ignored.
            switch (e.data.name)
            {
                case "1":
                    FireBullet();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;

                default: break;
            }
        }


        #region BLEED LOGIC

        private void AddBleedReceiver(ISkillAffectReceiver receiver)
        {
            // A repeat hit only resets that target's tick count; a new target also receives the
            // poison effect and starts ticking.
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
            // Keeps a single coroutine; one that is already running reaches new entries on its
            // next pass.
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
            // Waits half a second before the first tick, then one second between later ticks.
            yield return CommonStaticFields.WaitForSeconds(0.5f);

            int receiverCount = bleedReceiver.Count;

            SBleedReceiver newBleedReceiver = new SBleedReceiver();
            while (receiverCount > 0)
            {
                for (int i = 0; i < receiverCount; i++)
                {
                    // Removes entries with a null receiver, stepping back one index so the entry
                    // that shifts into place is still visited.
                    if (bleedReceiver[i].receiver == null)
                    {
                        bleedReceiver.RemoveAt(i);
                        i -= 1;
                        receiverCount = bleedReceiver.Count;
                    }
                    else
                    {
                        newBleedReceiver = bleedReceiver[i];

                        newBleedReceiver.receiver.GetDamaged(bleedDamages);
                        // The entry is a struct copy, so the raised count only takes effect once
                        // written back at index i.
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
                // Picks up entries added during the wait, and exits once the list is empty.
                receiverCount = bleedReceiver.Count;
            }

            // Nulls the handle so a later new target can start ticking again.
            StopBleedReceivers();
        }
        #endregion
    }
}
