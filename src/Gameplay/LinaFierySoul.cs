/*
 * Grants timed attack-speed and move-speed buffs each time a LinaCastASkillEvent is dispatched on
 * the singleton event dispatcher, for example after LinaDragonSlave finishes casting. The buff
 * values and durations are re-read from per-level pair configs, and the listener is removed on
 * destroy.
 */
using Common.Utilities;
using UnityEngine;

namespace Gameplay
{
    public class LinaFierySoul : HeroSkill
    {
        public LinaFierySoul() { } // Constructor mặc định

        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        PairValueConfig atkBuffData;
        [SerializeField]
        PairValueConfig moveSpeedBuffData;

        [SerializeField]
        SStatEffect atkSpeedBuffs = new SStatEffect();
        [SerializeField]
        SStatEffect moveSpeedBuffs = new SStatEffect();

        protected override void InitSkill()
        {
            base.InitSkill();
            // Subscribes once at init. The listener stays active until OnDestroy, not just while
            // this skill is casting.
            Singleton<GameEvent.EventDispatcher>.Instance.AddListener<LinaCastASkillEvent>(GetBuffAfterCastASkill);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // Each pair config gives both a value and a duration for the level.
            atkSpeedBuffs.duration = atkBuffData.GetValueAndDurationStats(level).duration;
            atkSpeedBuffs.value = atkBuffData.GetValueAndDurationStats(level).value;

            moveSpeedBuffs.duration = moveSpeedBuffData.GetValueAndDurationStats(level).duration;
            moveSpeedBuffs.value = moveSpeedBuffData.GetValueAndDurationStats(level).value;
        }

        /// <summary>
        /// Both buff structs are passed to statManager on every event, so each cast that raises the
        /// event applies them again.
        /// </summary>
        public void GetBuffAfterCastASkill(LinaCastASkillEvent @event)
        {
            statManager.GetBuffs(atkSpeedBuffs);
            statManager.GetBuffs(moveSpeedBuffs);
        }

        private void OnDestroy()
        {
            var dispatcher = Singleton<GameEvent.EventDispatcher>.Instance;
            // The dispatcher instance is checked for null before unsubscribing.
            if (dispatcher != null)
            {
                dispatcher.RemoveListener<LinaCastASkillEvent>(GetBuffAfterCastASkill);
            }
        }
    }
}
