/*
 * Stats manager for the world boss. Damage it takes is not subtracted from health; it is forwarded
 * through the static reportDamageTaken event. The boss never moves, and bad effects and debuffs
 * have no effect on it.
 */
using Common.Utilities;
using Managers.Inventory;
using UnityEngine;

namespace Gameplay
{
    public delegate void SendValue(float value);
    public class WorldBossStatsManager : HeroStatsManager
    {
        private Vector3 healTextPosition;

        public static event SendValue reportDamageTaken;

        protected override void Start()
        {
            base.Start();
            // The heal text sits 3 units right of and 1 unit below the boss.
            healTextPosition = trans.position + new Vector3(3, -1, 0);
        }

        private void OnDestroy()
        {
            // The event is static, so clearing it drops every subscriber when the boss is
            // destroyed.
            reportDamageTaken = null;
        }

        public override CharacterBaseStats CurrentStats
        {
            get
            {
                return currentStats;
            }

            set
            {
                currentStats = value;
            }
        }
        public override void GetBaseStats(CharacterBaseStats structData, float timeLife = -1)
        {
            OriginStats = structData;
            CurrentStats = originStats;
            // Zero movement speed keeps the boss in place.
            currentStats.MoveventSpeed = 0;
        }

        public override void GetBadEffect(SBadEffect badEffect) {}
        public override void GetDebuffs(SStatEffect takenDebuffs){}
        

        protected override void MinusHealth(float realTakenDamage)
        {
            if(reportDamageTaken != null)
            {
                reportDamageTaken(realTakenDamage);
            }
        }
    }
}
