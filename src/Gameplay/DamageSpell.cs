/*
 * A spell that rolls a damaging visual across the field. Each cast sets its damage to the selected
 * ally hero's lost health times damageMultiplier. InitSpellVisual detaches the rolling visual and
 * effect from their parents, and AffectOnTarget damages each receiver passed to it and shows a hit
 * effect.
 */
using UnityEngine;

namespace Gameplay
{
    public class DamageSpell : SpellSkill
    {
        #region Inspector
        /// <summary>
        /// Share of the hero's lost health dealt as damage.
        /// </summary>
        [SerializeField] float damageMultiplier = 0.5f;
        [SerializeField] private SSkillDamages skillDamages;
        [SerializeField] private SingleValueConfig damageData;
        [SerializeField] private Transform fxAffecter;
        [SerializeField] float timeLife = 5f;
        private HeroComponents allyHero;
        [SerializeField] private Transform rollPosition;
        [SerializeField] private float speed;
        [SerializeField] private HorizontalMoveVelocity rollingVisual;
        [SerializeField] private SkillAffectSender skillAffacter;
        #endregion

        public override void InitSpellVisual()
        {
            // Get damage from Config
            skillDamages.value = damageData.GetIndexValue(0);

            skillAffacter.SetAffacterStuff(this);
            rollingVisual.SetParent(null);
            fxAffecter.transform.SetParent(null);
        }
        public override void OnTriggerSkill()
        {
            // Damage is worked out before the roll starts, so it uses the hero's health at the
            // moment of the cast.
            GetStructDamages();
            RollingTheDeep();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
        }


        void GetStructDamages()
        {
            // The hero and the damage sources are looked up on the first cast only; later casts
            // reuse the hero found then.
            if (allyHero == null)
            {
                allyHero = AllyManager.Instance.CurrentSelectedHero.GetComponent<HeroComponents>();
                skillDamages.characterSource = allyHero.StatsManager;
                skillDamages.skillSource = this;
            }

            // Example: origin health 1000 and current health 400 give 600 lost, and with a
            // multiplier of 0.5 the cast deals 300. At full health the cast deals 0.
            float losedHealth = allyHero.StatsManager.OriginStats.Health - allyHero.StatsManager.CurrentStats.Health;
            skillDamages.value = losedHealth * damageMultiplier;
        }

        private void RollingTheDeep()
        {
            // Starts at rollPosition moving in direction 1 at speed, lasting timeLife seconds.
            rollingVisual.SetMoveFromPosition(rollPosition.position, 1, speed, timeLife);
        }

        public override void ReportTakenDamage(float receivedValue)
        {
            
        }
    }
}
