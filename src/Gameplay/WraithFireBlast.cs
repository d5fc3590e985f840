/*
 * Fire blast projectile with a bleed over time. ActivateTheFirstAffecter launches a bullet from
 * firePosition. ExploseOnHit swaps the bullet for an explosion at the bullet's position. While
 * that explosion is active, each target it reaches takes direct damage, a slow and a stun, and is
 * added to a bleed list. One coroutine then deals bleedDamages to every listed target once per
 * second until the target has taken bleedTime ticks. OnFinishCausingDamage turns the accumulated
 * damage into life steal and hides the explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

namespace Gameplay
{
    public class WraithFireBlast : HeroSkillDamage
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField] SingleValueConfig toxicDamageData;
        [SerializeField] SingleValueConfig stunEffectData;
        [SerializeField] SingleValueConfig durationDamageData;

        [SerializeField] PairValueConfig slowEffectData;
        [Space(20)]
        [SerializeField]
        SBadEffect stunEffect = new SBadEffect();
        [SerializeField]
        SStatEffect slowEffect = new SStatEffect();
        [SerializeField]
        float fireBlastSpeed = 20;

        [Tooltip("So lan nhay sat thuong doc"), SerializeField, Space(20), Header("Bleed Damage Logic")]
        int bleedTime = 5;
        [SerializeField]
        SSkillDamages bleedDamages = new SSkillDamages();
        /// <summary>
        /// Bleed state for each target. The entries are structs, so every change is made on a copy
        /// and written back by index.
        /// </summary>
        List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();

        [Header("Effect Visual"), SerializeField]
        HorizontalMoveVelocity fireBlastBullet;
        [SerializeField]
        Transform fxExplosion;
        [SerializeField]
        Transform firePosition;
        [SerializeField]
        AudioSource audio_Fire;

        /// <summary>
        /// Holds the running bleed coroutine. Null means none is running, and StartBleedReceivers
        /// relies on that to avoid starting a second one.
        /// </summary>
        System.Collections.IEnumerator bleedCoutine;

        protected override void Start()
        {
            base.Start();

            // The bullet and explosion are unparented so they stay where they were fired rather
            // than moving with the hero. HandleOnCharacterDie attaches them again.
            fireBlastBullet.SetParent(null);
            fxExplosion.SetParent(null);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            bleedDamages.value = toxicDamageData.GetIndexValue(level);
            // The cast truncates the table value, so 3.9 gives 3 ticks.
            bleedTime = (int)durationDamageData.GetIndexValue(level);

            stunEffect.duration = stunEffectData.GetIndexValue(level);

            slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
            // Both effects are applied on the same hit, so the slow is lengthened by the stun. For
            // example, a 1.5 s stun and a 2 s slow entry give a 3.5 s slow, which still runs its
            // full 2 s after the stun ends.
            slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration + stunEffect.duration;
        }

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;

            bleedDamages.characterSource = components.HeroStatsManager;
            bleedDamages.skillSource = this;

            // The stat manager shortens the cooldown here.
            cooldown = statManager.GetCooldownRedutionStat(cooldown);

            // Builds the direct damage struct from the current stats, as if magic damage had just
            // changed.
            HandleOnStatsChanged(ECharacterStat.MagicDamages);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Hits count only while the explosion is shown. Contacts before ExploseOnHit or after
            // OnFinishCausingDamage do nothing.
            if (!fxExplosion.gameObject.activeSelf)
                return;

            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetDebuffs(slowEffect);
            affectReceiver.GetBadEffect(stunEffect);
            affectReceiver.ShowMeleeHitFx();

            AddBleedReceiver(affectReceiver);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Only the coroutine stops here; any entries still in bleedReceiver stay in the list.
            StopBleedReceivers();

            fireBlastBullet.SetParent(transform);
            fxExplosion.SetParent(transform);
        }

        #region BLEED DAMAGE LOGIC
        public override void OnFinishCausingDamage()
        {
            // Life steal is applied only when damage was dealt, and the total is reset so the next
            // cast starts from zero.
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }

            fxExplosion.gameObject.SetActive(false);
        }

        public override void ActivateTheFirstAffecter()
        {
            fxExplosion.localScale = trans.localScale;
            // Mathf.Sign turns the facing scale into a direction of +1 or -1, whatever the size of
            // the scale.
            fireBlastBullet.SetMoveFromPosition(firePosition.position, Mathf.Sign(trans.localScale.x), fireBlastSpeed, 2f);
            SoundManager.PlaySound(audio_Fire);
        }

        public void ExploseOnHit()
        {
            fireBlastBullet.SetActive(false);

            fxExplosion.position = fireBlastBullet.position;
            fxExplosion.gameObject.SetActive(true);
            ShakeOnHit();
        }

        /// <summary>
        /// If the target is already bleeding, its tick count is reset instead of adding a second
        /// entry, so repeated hits extend the bleed rather than stacking it.
        /// </summary>
        void AddBleedReceiver(ISkillAffectReceiver receiver)
        {
            SBleedReceiver sBleedReceiver = new SBleedReceiver();

            int count = bleedReceiver.Count;
            for (int i = 0; i < count; i++)
            {
                sBleedReceiver = bleedReceiver[i];
                if (sBleedReceiver.IsThisReceiver(receiver))
                {
                    sBleedReceiver.ResetBleedTime();
                    // The changed copy must be written back, or the reset would be lost.
                    bleedReceiver[i] = sBleedReceiver;
                    return;
                }
            }

            sBleedReceiver.receiver = receiver;
            sBleedReceiver.bleededTime = 0;
            bleedReceiver.Add(sBleedReceiver);

            // If the coroutine is already running this returns early, and the new entry joins the
            // current loop.
            StartBleedReceivers();
        }

        void StartBleedReceivers()
        {
            if (bleedCoutine != null)
                return;

            bleedCoutine = DoBleedReceivers();
            StartCoroutine(bleedCoutine);
        }

        void StopBleedReceivers()
        {
            if (bleedCoutine != null)
            {
                StopCoroutine(bleedCoutine);
                bleedCoutine = null;
            }
        }

        /// <summary>
        /// The first tick comes 0.5 s after start, then one per second. With bleedTime 5, a target
        /// listed at the start is hit at 0.5, 1.5, 2.5, 3.5 and 4.5 s and is then removed. Entries
        /// whose receiver is null are dropped without damage.
        /// </summary>
        System.Collections.IEnumerator DoBleedReceivers()
        {
            yield return CommonStaticFields.WaitForSeconds(0.5f);

            int receiverCount = bleedReceiver.Count;
            SBleedReceiver sBleedReceiver = new SBleedReceiver();

            while (receiverCount > 0)
            {
                for (int i = 0; i < receiverCount; i++)
                {
                    if (bleedReceiver[i].receiver == null)
                    {
                        bleedReceiver.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the index on the element that slid
                        // into the removed slot. The recount stops the loop from reading past the
                        // shortened list.
                        i--;
                        receiverCount = bleedReceiver.Count;
                        continue;
                    }

                    sBleedReceiver = bleedReceiver[i];
                    sBleedReceiver.receiver.GetDamaged(bleedDamages);
                    sBleedReceiver.RaiseBleedTime();
                    bleedReceiver[i] = sBleedReceiver;
                    if (sBleedReceiver.IsBleededTimeEqual(bleedTime))
                    {
                        bleedReceiver.RemoveAt(i);
                        i--;
                        receiverCount = bleedReceiver.Count;
                    }
                }

                yield return CommonStaticFields.WaitForSeconds(1f);
                // Recounting after the wait picks up targets added while the coroutine was
                // waiting. A count of zero ends the loop.
                receiverCount = bleedReceiver.Count;
            }

            // Clearing bleedCoutine here lets the next AddBleedReceiver start a fresh coroutine.
            StopBleedReceivers();
        }
        #endregion
    }
}
