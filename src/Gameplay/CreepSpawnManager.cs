/*
 * Drives automatic creep summoning for one ArmyManager in two styles. In campaign,
 * GetCampaignCreepData sets an energy budget and StartAutoInvokeCreep starts a once-per-second
 * loop that spends energy to summon creep types in strict rotation, each type then locked for its
 * cooldown. In ARAM, GetARAMCreepData sets wave timing and StartAutoSpawnARAMCreep sends timed
 * waves, the last list entry joining only on some waves. Both loops share autoInvokeCoroutine, so
 * StopAutoInvokeCreep stops whichever was started last.
 */
using System.Collections.Generic;
using CreepSystem.Models;
using UnityEngine;

namespace Gameplay
{
    public class CreepSpawnManager : MonoBehaviour
    {
        protected ArmyManager armyManager;

        protected float maxEnergy;
        protected float originEnergyRechargeSpeed;
        protected float currentEnergyRechargeSpeed;
        protected float startEnergy;
        protected float currentEnergy;

        protected int numberOfCreepType;

        [SerializeField]
        protected List<CreepUnitData> creepData = new List<CreepUnitData>();
        /// <summary>
        /// One flag per creep type; false while that type is cooling down.
        /// </summary>
        [SerializeField]
        protected List<bool> availableIndex = new List<bool>();

        protected System.Collections.IEnumerator autoInvokeCoroutine;
        protected int currentInvokeIndex;

        protected float delayEachWave;
        protected float delayEachUnit;
        protected int waveCountToSpawnCannon;

        protected float damageMultiplier = 1f;
        protected float armorMultiplier = 1f;

        /// <summary>
        /// Appends one availability flag per creep type and starts energy at startEnergy.
        /// </summary>
        public void GetCampaignCreepData(ArmyManager armyManager, List<CreepUnitData> creepData, float maxEnergy, float rechargeSpeed, float startEnergy)
        {
            this.armyManager = armyManager;
            this.creepData = creepData;
            this.maxEnergy = maxEnergy;
            this.originEnergyRechargeSpeed = rechargeSpeed;
            this.startEnergy = startEnergy;
            this.currentEnergyRechargeSpeed = originEnergyRechargeSpeed;
            this.currentEnergy = startEnergy;
            this.numberOfCreepType = creepData.Count;

            for (int i = 0; i < numberOfCreepType; i++)
            {
                availableIndex.Add(true);
            }
        }

        /// <summary>
        /// Without creep types there is nothing to rotate through, so no loop starts.
        /// </summary>
        public void StartAutoInvokeCreep()
        {
            if (numberOfCreepType == 0)
            {
                return;
            }
            autoInvokeCoroutine = DoAutoInvokeCreep();
            StartCoroutine(autoInvokeCoroutine);
        }

        /// <summary>
        /// Each second adds the recharge speed, capped at maxEnergy, then summons the current type
        /// only when energy suffices and it is available. The loop waits on that type rather than
        /// skipping it, so 3 types always go 0, 1, 2, 0. With energy 5, speed 2 and cost 10, the
        /// third tick reaches 11, summons, and leaves 1.
        /// </summary>
        protected System.Collections.IEnumerator DoAutoInvokeCreep()
        {
            currentInvokeIndex = 0;
            int energyNeed = creepData[0].EnergyToCall;
            int generateCount = creepData[0].CountPerWave;
            while (true)
            {
                yield return CommonStaticFields.WaitForSeconds(1f);
                currentEnergy = Mathf.Min(currentEnergy + currentEnergyRechargeSpeed, maxEnergy);
                if (currentEnergy >= energyNeed && IsAvailebleToInvoke(currentInvokeIndex))
                {
                    armyManager.SpawnCreep(currentInvokeIndex);
                    StartCoroutine(CountdownToAvailableIndex(currentInvokeIndex));
                    currentEnergy -= energyNeed;

                    currentInvokeIndex = (currentInvokeIndex + 1) % numberOfCreepType;
                    energyNeed = creepData[currentInvokeIndex].EnergyToCall;
                    generateCount = creepData[currentInvokeIndex].CountPerWave;
                }
            }
        }

        public void StopAutoInvokeCreep()
        {
            if (autoInvokeCoroutine != null)
            {
                StopCoroutine(autoInvokeCoroutine);
            }
        }

        /// <summary>
        /// Locks a creep type for its CooldownTime seconds, then frees it.
        /// </summary>
        protected System.Collections.IEnumerator CountdownToAvailableIndex(int creepIndex)
        {
            availableIndex[creepIndex] = false;
            yield return CommonStaticFields.WaitForSeconds(creepData[creepIndex].CooldownTime);
            availableIndex[creepIndex] = true;
        }

        /// <summary>
        /// Also blocks summoning at 30 alive units, a fixed limit separate from the ArmyManager
        /// cap. Any exception during the check, such as an index beyond availableIndex, counts as
        /// available.
        /// </summary>
        protected bool IsAvailebleToInvoke(int creepIndex)
        {
            try
            {
                return availableIndex[creepIndex] && armyManager.GetAliveArmyCount() < 30;
            }
            catch
            {
                return true;
            }
        }

        #region AI in ARAM
        /// <summary>
        /// Takes no energy settings; ARAM waves run on timers alone.
        /// </summary>
        public void GetARAMCreepData(ArmyManager armyManager, List<CreepUnitData> creepData, float delayEachWave = 10f, float delayEachUnit = 1f, int waveCountToSpawnCannon = 1, float damageMultiplier = 1f, float armorMultiplier = 1f)
        {
            this.armyManager = armyManager;
            this.creepData = creepData;
            this.creepData = creepData;
            this.delayEachUnit = delayEachUnit;
            this.delayEachWave = delayEachWave;
            this.waveCountToSpawnCannon = waveCountToSpawnCannon;
            this.damageMultiplier = damageMultiplier;
            this.armorMultiplier = armorMultiplier;
        }

        public void StartAutoSpawnARAMCreep()
        {
            if (creepData.Count == 0)
            {
                return;
            }
            autoInvokeCoroutine = DoAutoInvokeARAMCreep();
            StartCoroutine(autoInvokeCoroutine);
        }
        /// <summary>
        /// Each wave spawns every entry except the last, delayEachUnit apart, and the last entry
        /// only on hard waves. With waveCountToSpawnCannon 2, waves 3, 6 and so on include it; with
        /// 0, every wave does. A one-entry list spawns only that entry, on hard waves.
        /// </summary>
        protected System.Collections.IEnumerator DoAutoInvokeARAMCreep()
        {
            int invokedWave = 0;
            bool isHardWave = waveCountToSpawnCannon == 0;
            yield return CommonStaticFields.WaitForSeconds(1f);
            while (true)
            {
                for (int i = 0; i < creepData.Count - 1; i++)
                {
                    armyManager.SpawnARAMCreep(creepData[i]);
                    yield return CommonStaticFields.WaitForSeconds(delayEachUnit);
                }

                if (isHardWave)
                {
                    armyManager.SpawnARAMCreep(creepData[creepData.Count - 1]);
                    isHardWave = waveCountToSpawnCannon == 0;
                }
                else
                {
                    invokedWave++;
                    if (invokedWave >= waveCountToSpawnCannon)
                    {
                        isHardWave = true;
                        invokedWave = 0;
                    }
                }
                yield return CommonStaticFields.WaitForSeconds(delayEachWave);
            }
        }

        /// <summary>
        /// Copies each entry's stats, applies the multipliers, and writes the entry back so later
        /// spawns use the raised stats. When given the ArmyManager's own list, as EnemyManager
        /// does, the written entries are seen through its listCreep too.
        /// </summary>
        public void PowerUpArmy()
        {
            for (int i = 0; i < creepData.Count; i++)
            {
                CharacterBaseStats temp = creepData[i].BaseStats;
                temp.PowerUpCreepStatInARAM(damageMultiplier, armorMultiplier);
                CreepUnitData tempData = creepData[i];
                tempData.BaseStats = temp;
                creepData[i] = tempData;
            }
        }


        #endregion AI in ARAM
    }
}
