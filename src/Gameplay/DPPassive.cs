/*
 * Grants a flat physical damage buff for buffDuration seconds whenever OnDPDamageOnOpponentEvent
 * fires. Repeated events only refresh the timer. The buff is added once when it becomes active,
 * and Update removes it when the timer runs out; isActive keeps each add paired with one remove.
 * The listener is added in Start and removed in OnDestroy.
 */
namespace Gameplay {

    using System;
    using UnityEngine;
    using Common.Utilities;
    using GameConfigs;
    using DG.Tweening;
    using GameEvent;
    using Common;

    public class DPPassive : HeroSkill{

        [SerializeField]
        private SingleValueConfig damageBuffData;
        [SerializeField]
        private SingleValueConfig durationData;

        private float buffDuration;

        private float duration;
        private bool isActive;

        private float damageBuff;

        protected override void Start ()
        {
            base.Start();
            EventDispatcher.Instance.AddListener<OnDPDamageOnOpponentEvent>(Handler);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
             buffDuration = durationData.GetIndexValue(level);
            damageBuff = damageBuffData.GetIndexValue(level);
        }

        protected void OnDestroy()
        {
            EventDispatcher.Instance.RemoveListener<OnDPDamageOnOpponentEvent>(Handler);
        }

        public override void Update()
        {
            if(isActive){
                duration -= Time.deltaTime;
                if (duration < 0f){
                    isActive = false;
                    statManager.ChangeStatsByAffecter(ECharacterStat.PhysicDamages, -damageBuff, ValueType.Definition);
                }
            }
        }

        void Handler(OnDPDamageOnOpponentEvent @event)
        {
            // Refreshes the timer: with buffDuration 3, an event arriving 2 s in sets it back to 3
            // s.
            duration = buffDuration;
            if(!isActive){
                isActive = true;
                statManager.ChangeStatsByAffecter(ECharacterStat.PhysicDamages, damageBuff, ValueType.Definition);
            }
        }
    }
}
