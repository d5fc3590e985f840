/*
 * Counts each normal attack and flags every punchCountToPassive-th punch. A flagged attack's hits
 * also run ViPassive's bonus damage and armor debuff, and when it finishes causing damage it
 * grants the passive attack-speed buff.
 */
using UnityEngine;

namespace Gameplay
{
    public class ViNormalAttack : NormalMeleeAttack
    {
        private int currentPunchCount;
        public int CurrentPunchCount
        {
            get
            {
                return currentPunchCount;
            }
            set
            {
                currentPunchCount = value;
                // With 3, counts 1 and 2 leave the flag off, and 3 turns it on and resets to 0; a
                // value of 0 makes the modulo throw.
                if (currentPunchCount % punchCountToPassive == 0)
                {                    
                    isActivePassive = true;
                    currentPunchCount = 0;
                }
                else
                {
                    isActivePassive = false;
                }
            }
        }

        private bool isActivePassive;

        [SerializeField]
        private ViPassive passive;

        [SerializeField]
        private int punchCountToPassive = 3;        

        public override void OnTriggerSkill()
        {
            if (!isReady)
            {
                // When not ready, the queued skill is cleared and the cast reports done without
                // counting a punch.
                skillManager.TheNextCastingSkill = null;
                controller.OnDoneCastSomeSkill(0);
                return;
            }
            if (controller.isAutoMode)
            {
                FlipRotationOnCast();
            }
            
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();

            PlayAttackSound();

            // Counted after the cast starts, so the flag set here applies to this attack's hits.
            CurrentPunchCount++;
        }

        protected override void KeepAttack()
        {
            base.KeepAttack();
            // Each chained attack counts as a punch too.
            CurrentPunchCount++;
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();

            if (isActivePassive)
            {
                passive.AffectOnTarget(affectReceiver, skillDamages);
            }
        }

        public override void OnFinishCausingDamage()
        {
            base.OnFinishCausingDamage();
            if (isActivePassive)
            {
                passive.OnFinishCausingDamage();
            }
        }
    }
}
