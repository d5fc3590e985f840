/*
 * Base class for the player's spells, which handles the ready flag and the cooldown. InitSpell
 * stores the button and then calls InitSpellVisual for subclass setup. OnTriggerController casts
 * through OnTriggerSkill, starts the cooldown and reports one spell use to the quest system. Most
 * ISkill members are left empty for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class SpellSkill : MonoBehaviour, ISkill
    {
        #region Inspector
        [SerializeField] private Sprite spellIcon;
        /// <summary>
        /// Set by InitSpell; StartCooldown uses it, so InitSpell must run before the first cast.
        /// </summary>
        private GroupButtonSkill spellButtonSkill;
        [SerializeField] private SpellType spell = SpellType.Healing;
        [SerializeField] protected bool isReady = true;
        /// <summary>
        /// Cooldown length in seconds, used by both Invoke and the button display.
        /// </summary>
        [SerializeField] protected float cooldown = 30;
        #endregion

        public SpellType Spell { get { return spell; } }
        public virtual void InitSpell(GroupButtonSkill button)
        {
            spellButtonSkill = button;
            spellButtonSkill.InitSpellButton();
            InitSpellVisual();
        }

        public Sprite SpellIcon { get { return spellIcon; } }
        
        public virtual void InitSpellVisual()
        { }
        
        public virtual void OnTriggerController()
        {
            // While on cooldown the cast, the cooldown restart and the quest report are all
            // skipped.
            if (!isReady)
            {
                return;
            }
            OnTriggerSkill();
            StartCooldown();
            GameEvent.EventDispatcherPortal.Dispatch(new ReportQuestDataEvent(QuestSystem.EQuestType.UseSpell, 1));
        }

        public virtual void StartCooldown()
        {
            isReady = false;
            // Unity's Invoke finds the method by name, so renaming RefreshCooldown stops the spell
            // from ever becoming ready again.
            Invoke("RefreshCooldown", cooldown);
            spellButtonSkill.DisplayCooldown(cooldown);
        }

        public virtual void OnFinishCastingSkill()
        {
            // Also makes the spell ready, without waiting for the cooldown.
            isReady = true;
        }

        public virtual void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
        }

        public virtual void DoCastSkill()
        {
        }

        public virtual void FlipRotationOnCast()
        {
        }

        public virtual void GetAndUpdateStats()
        {
        }

        public virtual void GetSilent(bool silentActivation)
        {
        }

        public virtual float GetSkillAttackRange()
        {
            throw new System.NotImplementedException();
        }

        public virtual bool IsAvailable()
        {
            return isReady;
        }

        public virtual void OnBreakCastingSkill()
        {
        }

        public virtual void OnTriggerSkill()
        {

        }

        public virtual void RefreshCooldown()
        {
            isReady = true;
        }

        public virtual void ReportTakenDamage(float receivedValue)
        {
        }

        public virtual void SetAffacterLayer(bool isAlly)
        {
        }

        public void OnFinishCausingDamage()
        {
            throw new System.NotImplementedException();
        }
    }
}
