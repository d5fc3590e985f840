/*
 * A spell that heals over time. The config's total healing is split into a per-unit amount across
 * the duration, and a coroutine switches the affect sender on once a second while time is left.
 * AffectOnTarget gives the healing buff to each receiver passed to it.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class HealingSpell : SpellSkill
    {
        #region Inspector
        [SerializeField] private PairValueConfig healingData;
        [SerializeField] private ParticleSystem fxHealing;
        [SerializeField] private SkillAffectSender affecter;
        [SerializeField] private SStatEffect healingBuff;
        #endregion
        public override void InitSpellVisual()
        {
            healingBuff.duration = healingData.GetValueAndDurationStats(0).duration;
            // Total value divided by duration: 100 healing over 5 seconds gives 20 per unit. A
            // duration of zero would divide by zero.
            healingBuff.value = healingData.GetValueAndDurationStats(0).value / healingBuff.duration;
            affecter.SetAffacterStuff(this);
            affecter.transform.SetParent(null);
            affecter.transform.position = Vector3.zero;
        }

        public override void OnTriggerSkill()
        {
            StartCoroutine(DoHealingCoroutine());
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBuffs(healingBuff);
        }

        IEnumerator DoHealingCoroutine()
        {
            fxHealing.Play();
            float healingDuration = healingBuff.duration;
            // Counts down one per second, so a 5 second duration sends 5 pulses, and 2.5 seconds
            // sends 3 (at 2.5, 1.5 and 0.5).
            while (healingDuration > 0)
            {
                affecter.SetActive(true);
                healingDuration--;
                yield return CommonStaticFields.WaitForSeconds(1f);
            }
        }
    }
}
