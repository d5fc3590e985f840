/*
 * The skill of the shield spawned when a red knight dies. Triggering it enters casting, shows the
 * idle animation and activates the affecter every second. Each activation gives magicResistBuff to
 * the shield itself and to each target the affecter reports. The repeat runs until death cancels
 * it, and isReady is restored whenever the component is enabled.
 */
using UnityEngine;

namespace Gameplay
{
    public class RedKnightShield : CreepSkill
    {
        [SerializeField]
        private SStatEffect magicResistBuff = default;

        #region OVERRIDE
        void OnEnable()
        {
            isReady = true;
        }

        /// <summary>
        /// Broadcasting a Aura
        /// </summary>
        /// <param name="isAlly"></param>
        public override void SetAffacterLayer(bool isAlly)
        {
            for (int i = 0; i < affectSenders.Count; i++)
            {
                // The side flag is inverted before it reaches each sender, as in
                // CreepHealingWizardSkill.
                affectSenders[i].SetLayerOnParty(!isAlly);
            }
        }

        public override void OnTriggerSkill()
        {
            if (!isReady)
                return;

            isReady = false;
            controller.ToCastingState(this);
            SetAnimation();

            //Active the affect method per one second
            InvokeRepeating("ActivateTheFirstAffecter", 0, 1);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBuffs(magicResistBuff);
        }

        private void SetAnimation()
        {
            controller.SetAnimation(CommonStaticFields.ANIMATION_IDLE);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            CancelInvoke("ActivateTheFirstAffecter");
        }

        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();

            // Each pulse also buffs the shield's own stats.
            statManager.GetBuffs(magicResistBuff);
        }
        #endregion OVERRIDE
    }
}
