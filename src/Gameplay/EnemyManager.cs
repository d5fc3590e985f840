/*
 * Specialises the army logic for the enemy side and exposes it as a static singleton set in Awake
 * and cleared in OnDestroy. Start chooses setup by game mode: creeps with energy plus the full
 * hero team in campaign, heroes only in boss, tower, arena and event modes, and creeps, buildings,
 * a hero spawn manager and wave data in ARAM. The gameplay Start event launches the matching creep
 * loop and a win or loss stops it. Every spawned unit is marked as the non-ally party, and army
 * changes go out through the static enemyUpdated event.
 */
using System;
using Gameplay.Combat;
using Hero.Data;
using UnityEngine;

namespace Gameplay
{
    public class EnemyManager : ArmyManager
    {
        #region Events
        public delegate void EnemyUpdated();
        /// <summary>
        /// Static, so listeners subscribe without a reference to the instance; OnDestroy sets it to
        /// null, dropping all subscribers.
        /// </summary>
        public static event EnemyUpdated enemyUpdated; 
        #endregion

        #region Fields
        [Space(10)]
        private static EnemyManager instance;
        #endregion

        #region Propeties
        public static EnemyManager Instance => instance;
        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Assigning in Awake makes Instance usable by other objects' Start methods.
        /// </summary>
        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// base.Start must run first, since it sets the gameMode switched on here.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            GameplayParameters gameParam = GameplayComponentCacher.Instance.GameplayParameters;
            switch (gameMode)
            {
                case GameMode.Campaign:
                    // Must precede GetCampaignCreepData, because it fills the listCreep passed
                    // there.
                    InitCreepStuff();
                    creepSpawnManager.GetCampaignCreepData(this, listCreep, armyData.maxEnergyCreep, armyData.energyRechargeSpeed, armyData.startEnergy);
                    InitFullTeam();
                    break;
                case GameMode.WorldBoss:
                case GameMode.DailyBoss:
                case GameMode.DarkTower:
                case GameMode.Arena:
                case GameMode.Event:
                    InitFullTeam();
                    break;
                case GameMode.ARAM_Campaign:
                    InitCreepStuff();
                    // Uses the nexus root and turret offset as they stand at this point.
                    SpawnBuilding();
                    heroSpawnManager.Init(this, armyData.listHeroes, true, gameParam.maxAliveHero,
                        gameParam.invokeCooldown, gameParam.startDeadCooldown, gameParam.timeStepToRaiseDeadCooldown,
                        gameParam.deadCooldownIncreasement);
                    creepSpawnManager.GetARAMCreepData(this, listCreep, gameParam.delayEachWave, gameParam.delayEachUnit, gameParam.waveCountToSpawnCannon, gameParam.bonusDamageAfterDestroyTower, gameParam.bonusArmorAfterDestroyTower);

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            enemyUpdated = null;
            instance = null;
        }

        #endregion

        #region Public Interface
        /// <summary>
        /// The enemy side losing its last hero is always an ally win outside ARAM. In DailyBoss and
        /// Event the camera moves to that hero and its position is stored as the boss position; in
        /// ARAM no event is raised and the nexus position is stored instead.
        /// </summary>
        public override void RemoveDeadHero(HeroController deadHero, HeroId heroId = HeroId.None)
        {
            if (armyHeroes.Contains(deadHero))
            {
                armyHeroes.Remove(deadHero);
                if (armyHeroes.Count == 0)
                {
                    if (gameMode != GameMode.ARAM_Campaign)
                    {
                        GameplayManager.Instance.BroastCastGameEvent(EGameplayEvents.AllyWin);
                        if (gameMode == GameMode.DailyBoss
                            || gameMode == GameMode.Event)
                        {
                            GameplayComponentCacher.Instance.CamFollow.SetTargetToFollow(deadHero.GetTransform(), 0f);
                            GameplayPopUpManager.Instance.bossPosition = deadHero.GetTransform().position;
                        }
                    }
                    else
                    {
                        GameplayPopUpManager.Instance.bossPosition = nexus.Transform.position;
                    }
                }
                if (onHeroDead != null) onHeroDead.Invoke(heroId);
            }
        }

        /// <summary>
        /// Sends every army change to the static event's subscribers.
        /// </summary>
        public override void BroastCastChangeEvent()
        {
            if (enemyUpdated != null) enemyUpdated.Invoke();
        }

        /// <summary>
        /// Counts only targetable units, plus the turret and nexus in ARAM; 4 targetable creeps
        /// with the turret up and the nexus not give 5.
        /// </summary>
        public int GetTargetableEnemyCount()
        {
            int _count = 0;
            for (int i = 0; i < aliveArmy.Count; i++)
            {
                if (aliveArmy[i].IsTargetable)
                {
                    _count++;
                }
            }
            if (gameMode == GameMode.ARAM_Campaign)
            {
                if (turret.IsTargetable)
                {
                    _count++;
                }
                if (nexus.IsTargetable)
                {
                    _count++;
                }
            }
            return _count;
        }

        #endregion

        #region Overrides of ArmyManager
        /// <summary>
        /// Sets the party before the base notification, so listeners see the unit already marked as
        /// enemy.
        /// </summary>
        protected override void AddSpawnedArmy(ICharacterObject icb)
        {
            icb.SetParty(false);
            base.AddSpawnedArmy(icb);
        }


        protected override void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            switch (receivedEvent)
            {
                case EGameplayEvents.Start:
                    if (gameMode == GameMode.Campaign)
                    {
                        creepSpawnManager.StartAutoInvokeCreep();
                    }
                    else if (gameMode == GameMode.ARAM_Campaign)
                    {
                        creepSpawnManager.StartAutoSpawnARAMCreep();
                    }

                    break;
                case EGameplayEvents.AllyWin:
                    // Stopping uses the shared coroutine field, so this also ends the ARAM wave
                    // loop.
                    creepSpawnManager.StopAutoInvokeCreep();
                    break;
                case EGameplayEvents.AllyLose:
                    creepSpawnManager.StopAutoInvokeCreep();
                    break;
                default:
                    break;
            }


        }

        #endregion
    }
}
