/*
 * Base skill with a readiness flag and a timed cooldown. OnTriggerController runs OnTriggerSkill
 * only while the skill is ready. Starting a cooldown clears the flag, schedules RefreshCooldown by
 * name with Invoke, and shows the countdown on the skill button group when one is set. Death
 * clears readiness and cancels the pending refresh, respawn makes the skill ready again, and the
 * skill level picks the cooldown from its config.
 */
using UnityEngine;

namespace Gameplay.Combat
{
    public class Skill : MonoBehaviour, ISkill
    {
        protected ICharacter character;
        protected AllyManager allyManager;
        protected EnemyManager enemyManager;

        [Header("UI Stuff")] [SerializeField] protected SkillNumber skillNumber;
        [SerializeField] protected Sprite skillIcon;
        protected int skillLevel;
        protected GroupButtonSkill groupButtonSkill;
        [SerializeField] protected SingleValueConfig cooldownData;
        
        [Header("Stats")]
        [SerializeField] protected float attackRange = 10f;
        [SerializeField] protected bool isReady = true;
        [SerializeField] protected float cooldown = 5f;
        
        /// <summary>
        /// This must match the RefreshCooldown method name exactly, because Invoke finds the method
        /// by this string; renaming the method stops cooldowns from ending.
        /// </summary>
        private const string refreshCooldown = "RefreshCooldown";

        public virtual float GetSkillAttackRange()
        {
            return attackRange;
        }

        public virtual bool IsAvailable()
        {
            return isReady;
        }

        public virtual void OnTriggerController()
        {
            if (IsAvailable()) OnTriggerSkill();
        }

        public virtual void OnTriggerSkill()
        {
        }

        public virtual void StartCooldown()
        {
            isReady = false;
            Invoke(refreshCooldown, cooldown);

            if (groupButtonSkill != null) groupButtonSkill.DisplayCooldown(cooldown);
        }

        public virtual void SetCooldown(float cd)
        {
            isReady = false;
            Invoke(refreshCooldown, cd);

            if (groupButtonSkill != null) groupButtonSkill.DisplayCooldown(cd);
        }

        public virtual void RefreshCooldown()
        {
            isReady = true;
        }

        #region IEngineComponent
        public virtual void OnInitSkill(ICharacter character)
        {
            this.character = character;
        }

        public virtual void OnAwakeSkill()
        {
        }

        public virtual void OnEnableSkill()
        {
        }

        public virtual void OnStartSkill()
        {
            // The managers are fetched at start rather than at init, so these fields stay null
            // until OnStartSkill runs.
            allyManager = AllyManager.Instance;
            enemyManager = EnemyManager.Instance;
        }

        public virtual void OnUpdateSkill(float deltaTime)
        {
        }

        public virtual void OnDisableSkill()
        {
        }

        public virtual void OnCharacterSpawned()
        {
            isReady = true;
        }

        public virtual void OnCharacterDead()
        {
            isReady = false;
            // CancelInvoke drops any pending RefreshCooldown, so a skill that died during its
            // cooldown stays unready until OnCharacterSpawned.
            CancelInvoke();
        }
        #endregion

        public virtual void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
        }

        public virtual void ReportTakenDamage(float value)
        {
        }

        public virtual void OnFinishCausingDamage()
        {
        }

        public virtual void GetSkillLevel(int skillLevel)
        {
            this.skillLevel = skillLevel;
            // The level indexes the config: level 2 gives cooldownData.GetIndexValue(2). Without a
            // config, the serialized cooldown is kept.
            if (cooldownData != null) cooldown = cooldownData.GetIndexValue(skillLevel);
        }
    }
}
