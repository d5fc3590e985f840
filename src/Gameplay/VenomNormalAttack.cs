/*
 * Runs a hero's ranged normal attack, which shoots pooled bullets at the current accost target and
 * poisons whatever they hit. Each trigger plays the next clip in strAtkName; Spine event "1" fires
 * a bullet and event "2" ends the cast. A hit deals direct damage and a slow, and adds the target
 * to a bleed list. One coroutine ticks that list once per second. Reported damage is summed and
 * turned into life steal when a damage pass ends.
 */
using Spine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class VenomNormalAttack : HeroSkill
    {
        [SerializeField] private VenomNormalBullet[] bulletPool;
        private int bulletIndex;
        [SerializeField] private Transform shotPoint;

        [SerializeField] private string[] strAtkName;
        private int atkIndex;
        public string AtkClip
        {
            get
            {
                // The index advances before it is read, so with clips A, B, C the reads return B,
                // C, A, B. The first clip in the array plays on every third cast.
                atkIndex = (atkIndex + 1) % strAtkName.Length;
                return strAtkName[atkIndex];
            }
        }
        /// <summary>
        /// Running total filled by ReportTakenDamage. OnFinishCausingDamage spends it on life steal
        /// and resets it to 0.
        /// </summary>
        private float totalCausedDamage;

        #region DAMAGE STRUCT

        [SerializeField] private SSkillDamages skillDamages;
        #endregion

        #region STATUS EFFECT - BUFF - DEBUFF

        [SerializeField] private SStatEffect slowEffect;
        #endregion

        #region SOUND_EFFECT
        [Header("Sound Effect")]
        [SerializeField] private AudioSource[] audio_Whoosh_Shot;
        private int audio_Whoosh_Index;
        public int Audio_Whoosh_Index
        {
            get
            {
                // Advances before returning, so the first shot uses clip 1, not clip 0.
                audio_Whoosh_Index = (audio_Whoosh_Index + 1) % audio_Whoosh_Shot.Length;
                return audio_Whoosh_Index;
            }
        }
        #endregion

        #region Bleed Logic

        private HeroAccostState accostState;

        /// <summary>
        /// Handle of the running bleed coroutine. Null means none is running, and
        /// StartBleedReceivers relies on this to keep at most one.
        /// </summary>
        private IEnumerator bleedCoutine;

        /// <summary>
        /// Number of bleed ticks per target. GetEffectStatsData overwrites it with the level's
        /// duration, truncated to an int.
        /// </summary>
        [SpaceAttribute(20)]
        [Header("Bleed Damage Logic")]
        [Tooltip("So lan nhay sat thuong doc")]
        [SerializeField] private int bleedTime = 5;
        [SerializeField] private SSkillDamages bleedDamages;

        [SerializeField] private SBadEffect poisonEffect;
        /// <summary>
        /// One entry per poisoned target, holding its tick count. Entries are structs, so each
        /// change is made on a copy and written back by index.
        /// </summary>
        private List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();
        #endregion
        public int BulletIndex
        {
            // Wraps the post-incremented counter, so bullets are reused in order: 0, 1, 2, 0 for a
            // pool of 3.
            get { return bulletIndex++ % bulletPool.Length; }
        }
        void Awake()
        {
            InitArrows();
        }
        protected override void Start()
        {
            base.Start();
            // Caches the accost state, whose targetToAccost is what FireBullet aims at.
            accostState = controller.accostState;
        }

        void InitArrows()
        {
            for (int i = 0; i < bulletPool.Length; i++)
            {
                bulletPool[i].SetParent(null);
            }
        }
        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;

            bleedDamages.characterSource = components.HeroStatsManager;
            bleedDamages.skillSource = this;

            HandleOnStatsChanged(ECharacterStat.PhysicDamages);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    skillDamages.value = 0;
                    // Only damage and crit changes rebuild the struct, with the value cleared
                    // first so the stat manager recomputes it. bleedDamages is not touched here
                    // and keeps the value set by GetEffectStatsData.
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    break;

                default: break;
            }
        }
        public void GetEffectStatsData(int level, PairValueConfig slowEffectData, PairValueConfig bleedDamageData)
        {
            // The duration is truncated for bleedTime, so 3.7 gives 3 ticks. The poison effect's
            // duration is then set to that same tick count.
            slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
            slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;

            bleedTime = (int)bleedDamageData.GetValueAndDurationStats(level).duration;
            bleedDamages.value = bleedDamageData.GetValueAndDurationStats(level).value;

            poisonEffect.duration = bleedTime;
        }
        public override void OnTriggerSkill()
        {
            // Checks isReady rather than IsAvailable, and this method starts no cooldown.
            if (!isReady) return;

            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Order per hit: direct damage, hit effect, bleed registration (which applies the
            // poison effect only to new targets), then the slow.
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
            AddBleedReceiver(affectReceiver);
            affectReceiver.GetDebuffs(slowEffect);
        }
        public override void ReportTakenDamage(float value)
        {
            totalCausedDamage += value;
        }
        public override void OnFinishCausingDamage()
        {
            // Converts the whole pass's summed damage into life steal at once, then clears the
            // total for the next attack.
            statManager.StealLifeOnCausedDamage(totalCausedDamage);
            totalCausedDamage = 0;
        }
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Stops the bleed coroutine on the hero's death. The list keeps its entries; a later
            // new target restarts ticking through AddBleedReceiver.
            StopBleedReceivers();
        }

        void FireBullet()
        {
            // Aims at the target's position at the moment of firing, so the accost state must hold
            // a target when event "1" arrives.
            bulletPool[BulletIndex].SetMoveToTarget(accostState.targetToAccost.position, shotPoint.position);

            SoundManager.PlaySound(audio_Whoosh_Shot[Audio_Whoosh_Index]);
        }
        protected virtual void SetAnimation()
        {
            // Each cast attaches the handler to its own new track entry.
            var trackEntry = controller.SetAnimation(AtkClip, AnimationType.Attack, false);
            trackEntry.Event += EntryAtk_Event;
        }
        protected virtual void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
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
        private void AddBleedReceiver(ISkillAffectReceiver receiver)
        {
            // A target already in the list only has its tick count reset, with no second poison
            // effect. For example, a target hit again at tick 3 of 5 starts over at 0. A new
            // target starts at 0, receives the poison effect and makes sure the coroutine is
            // running.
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
            // A coroutine already in progress will pick up the new entry on its next pass, so a
            // second one is not started.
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
            // The first tick comes half a second after the coroutine starts, and later ticks come
            // every second.
            yield return CommonStaticFields.WaitForSeconds(0.5f);

            int receiverCount = bleedReceiver.Count;

            SBleedReceiver newBleedReceiver = new SBleedReceiver();
            while (receiverCount > 0)
            {
                for (int i = 0; i < receiverCount; i++)
                {
                    // Entries whose receiver is null are dropped. Stepping i back and refreshing
                    // the count keeps the shifted next entry from being skipped.
                    if (bleedReceiver[i].receiver == null)
                    {
                        bleedReceiver.RemoveAt(i);
                        i -= 1;
                        receiverCount = bleedReceiver.Count;
                    }
                    else
                    {
                        newBleedReceiver = bleedReceiver[i];

                        // Damage is dealt before the tick count rises. The entry is removed right
                        // after the tick on which IsBleededTimeEqual reports a match with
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
                // The count is re-read after the wait, so targets added meanwhile keep the loop
                // going. When the count reaches 0 the loop exits.
                receiverCount = bleedReceiver.Count;
            }

            // Clears the handle on the way out, so the next new target can start a fresh
            // coroutine.
            StopBleedReceivers();
        }
    }
}
