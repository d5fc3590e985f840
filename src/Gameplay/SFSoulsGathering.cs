/*
 * Passive skill that raises the hero's physical damage each time the opposing side loses a unit,
 * up to a cap set by level. Start subscribes to the opposing manager's static update event and
 * stores that side's alive count. Each notification compares the new count with the stored one and
 * gathers one soul on any drop. Every soul adds a fixed amount to the base PhysicDamages stat and
 * raises onGatherMoreSoul, so other skills can read GatheredSouls and UltiDamageBonusPerSoul.
 */
using System;
using UnityEngine;

namespace Gameplay
{
    public class SFSoulsGathering : HeroSkill
    {
        #region Important Params
        [SerializeField]
        private SingleValueConfig damageBonusData;

        [SerializeField]
        private SingleValueConfig ultiDamageBonusData;

        [SerializeField]
        private SingleValueConfig maxSoulDataConfig;

        private float damageBonusPerSoul;

        private float ultiDamageBonusPerSoul;

        private int maxSoul;

        private AllyManager allyManager;
        private EnemyManager enemyManager;

        /// <summary>
        /// Serialized, so a value set in the inspector becomes the starting soul count.
        /// </summary>
        [SerializeField] private int gatheredSouls;

        private int opponentCount;

        private static Action bam;
        #endregion

        #region Implementations

        public int GatheredSouls => gatheredSouls;

        public float UltiDamageBonusPerSoul => ultiDamageBonusPerSoul;

        public Action onGatherMoreSoul = delegate { };

        /// <summary>
        /// Once the cap is reached, further kills neither add damage nor raise the event.
        /// </summary>
        public void GatherSouls()
        {
            if (gatheredSouls >= maxSoul)
            {
                return;
            }
            gatheredSouls++;
            statManager.ChangeOriginStats(ECharacterStat.PhysicDamages, damageBonusPerSoul);
            onGatherMoreSoul();
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            damageBonusPerSoul = damageBonusData.GetIndexValue(level);
            ultiDamageBonusPerSoul = ultiDamageBonusData.GetIndexValue(level);
            // Config values are floats and the cap is truncated toward zero, so 4.9 becomes 4.
            maxSoul = (int)maxSoulDataConfig.GetIndexValue(level);
        }
        #endregion

        #region Override Methods

        protected override void Start()
        {
            base.Start();
            allyManager = AllyManager.Instance;
            enemyManager = EnemyManager.Instance;
            // An ally hero watches the enemy side and an enemy hero watches the ally side.
            if (controller.isAlly)
            {
                EnemyManager.enemyUpdated += OnOpponentCountChange;
                opponentCount = enemyManager.GetAliveArmyCount();
            }
            else
            {
                AllyManager.allyUpdated += OnOpponentCountChange;
                opponentCount = allyManager.GetAliveArmyCount();
            }
        }

        /// <summary>
        /// Only one soul is gathered per notification, however many units died: going from 5 alive
        /// to 3 gives one soul and stores 3. A rise in the count only refreshes the stored value.
        /// </summary>
        private void OnOpponentCountChange()
        {
            // The events are static and outlive this component. Unity's null check catches a
            // destroyed object, and the handler detaches from both events before it touches
            // controller.
            if (this == null)
            {
                EnemyManager.enemyUpdated -= OnOpponentCountChange;
                AllyManager.allyUpdated -= OnOpponentCountChange;
                return;
            }
            if (controller.isAlly)
            {
                if (enemyManager.GetAliveArmyCount() < opponentCount)
                {
                    GatherSouls();
                }
                opponentCount = enemyManager.GetAliveArmyCount();
            }
            else
            {
                if (allyManager.GetAliveArmyCount() < opponentCount)
                {
                    GatherSouls();
                }
                opponentCount = allyManager.GetAliveArmyCount();
            }
        }
        #endregion
    }
}
