/*
 * A spell that buffs both physical damage and attack speed. InitSpellVisual copies the level 0
 * config values and one shared duration into two stat effects, then moves the affect sender to the
 * world origin with no parent. Casting switches the sender on and plays the effect, and
 * AffectOnTarget gives both buffs to each receiver it is called with.
 */
using UnityEngine;

namespace Gameplay
{
    public class AtkBuffsSpell : SpellSkill
    {
        #region Inspector
        [SerializeField] private SingleValueConfig atkSpeedBuffsData;
        [SerializeField] private SingleValueConfig physicDamageBuffsData;
        [SerializeField] private SingleValueConfig durationData;
        [SerializeField] private ParticleSystem fxBuffsDamages;
        [SerializeField] private SkillAffectSender affecter;
        [SerializeField] private SStatEffect physicDamageBuffs;
        [SerializeField] private SStatEffect atkSpeedBuffs;
        #endregion
        public override void InitSpellVisual()
        {
            physicDamageBuffs.value = physicDamageBuffsData.GetIndexValue(0);
            physicDamageBuffs.duration = durationData.GetIndexValue(0);
            atkSpeedBuffs.value = atkSpeedBuffsData.GetIndexValue(0);
            atkSpeedBuffs.duration = durationData.GetIndexValue(0);
            affecter.SetAffacterStuff(this);
            // Detached from this object, so the sender's position no longer follows the spell's
            // parent.
            affecter.transform.SetParent(null);
            affecter.transform.position = Vector3.zero;
        }
        public override void OnTriggerSkill()
        {
            affecter.SetActive(true);
            fxBuffsDamages.Play();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Both buffs go to the same receiver, one after the other.
            affectReceiver.GetBuffs(physicDamageBuffs);
            affectReceiver.GetBuffs(atkSpeedBuffs);
        }
    }
}
