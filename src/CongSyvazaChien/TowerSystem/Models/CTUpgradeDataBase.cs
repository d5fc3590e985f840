/*
 * Holds the tower mode's upgrade cost tables as a Unity ScriptableObject asset and can build three
 * of them from a linear formula. Each Set method replaces its list with totalLevel entries, and
 * entry i costs startValue + stepValue * i of resourceType. CTManager indexes the tower table by
 * tower level, the skill table by skill level and the capital resource list by capital upgrade
 * level, so each list needs an entry for every level a player can reach.
 */
using System.Collections.Generic;
using Assets.Scripts.Hero.Data;
using GameEvent.Events;
using Hero.Models;
using UnityEngine;

namespace CongSyvazaChien.TowerSystem.Models
{
    [CreateAssetMenu(fileName = "CT Database", menuName = "Cong Syvaza/CT Upgrade Database")]
    public class CTUpgradeDataBase : ScriptableObject
    {
        /// <summary>
        /// These three values and resourceType feed only the Set methods, not the lists once they
        /// are built.
        /// </summary>
        [SerializeField] private int totalLevel;
        [SerializeField] private int startValue;
        [SerializeField] private int stepValue;

        [SerializeField] private PlayerResourceType resourceType;

        [SerializeField] private List<PlayerResourceWithValue> capitalUpgradeResourceList;

        /// <summary>
        /// Passed by CTManager as the step value when capital attributes are computed from
        /// UpgradeLevel.
        /// </summary>
        [SerializeField] private int capitalUpgradeLevelStep = 60;

        [SerializeField] private List<BaseAttribute> capitalGainAttributes;

        [SerializeField] private List<UpgradeData> towerUpgradeConfig;

        [SerializeField] private List<UpgradeData> capitalUpgradeData;

        [SerializeField] private List<UpgradeData> skillUpgradeDatas;

        /// <summary>
        /// Writes the inputs to the log, then rebuilds the tower cost table. With totalLevel 3,
        /// startValue 100 and stepValue 50, for example, the costs are 100, 150 and 200.
        /// </summary>
        public void SetTowerUpgradeData()
        {
            Debug.Log(totalLevel);
            Debug.Log(startValue);
            Debug.Log(stepValue);
            Debug.Log(resourceType);
            towerUpgradeConfig = new List<UpgradeData>();
            UpgradeData tempData = new UpgradeData();
            List<PlayerResourceWithValue> tempList = new List<PlayerResourceWithValue>();
            for (int i = 0; i < totalLevel; i++)
            {
                tempData = new UpgradeData();
                tempList = new List<PlayerResourceWithValue>()
                {
                    new PlayerResourceWithValue()
                    {
                        ResourceType = resourceType,
                        Value = startValue + stepValue * i
                    }
                };
                tempData.SetData(tempList);
                towerUpgradeConfig.Add(tempData);
            }
        }

        /// <summary>
        /// Builds capital costs with the same formula and inputs as the tower table, so the two
        /// lists come out equal.
        /// </summary>
        public void SetCapitalUpgradeData()
        {
            capitalUpgradeData = new List<UpgradeData>();
            UpgradeData tempData = new UpgradeData();
            List<PlayerResourceWithValue> tempList = new List<PlayerResourceWithValue>();
            for (int i = 0; i < totalLevel; i++)
            {
                tempData = new UpgradeData();
                tempList = new List<PlayerResourceWithValue>()
                {
                    new PlayerResourceWithValue()
                    {
                        ResourceType = resourceType,
                        Value = startValue + stepValue * i
                    }
                };
                tempData.SetData(tempList);
                capitalUpgradeData.Add(tempData);
            }
        }

        /// <summary>
        /// Skill costs use the same formula, so SkillUpgradeDatas has totalLevel entries, indexed
        /// by current skill level.
        /// </summary>
        public void SetSkillUpgradeData()
        {
            skillUpgradeDatas = new List<UpgradeData>();
            UpgradeData tempData = new UpgradeData();
            List<PlayerResourceWithValue> tempList = new List<PlayerResourceWithValue>();
            for (int i = 0; i < totalLevel; i++)
            {
                tempData = new UpgradeData();
                tempList = new List<PlayerResourceWithValue>()
                {
                    new PlayerResourceWithValue()
                    {
                        ResourceType = resourceType,
                        Value = startValue + stepValue * i
                    }
                };
                tempData.SetData(tempList);
                skillUpgradeDatas.Add(tempData);
            }
        }

        public int TotalLevel
        {
            get => totalLevel;
            set => totalLevel = value;
        }

        public int StartValue
        {
            get => startValue;
            set => startValue = value;
        }

        public int StepValue
        {
            get => stepValue;
            set => stepValue = value;
        }

        public List<UpgradeData> TowerUpgradeConfig
        {
            get => towerUpgradeConfig;
            set => towerUpgradeConfig = value;
        }

        public List<UpgradeData> CapitalUpgradeData
        {
            get => capitalUpgradeData;
            set => capitalUpgradeData = value;
        }

        public List<UpgradeData> SkillUpgradeDatas
        {
            get => skillUpgradeDatas;
            set => skillUpgradeDatas = value;
        }

        public PlayerResourceType ResourceType
        {
            get => resourceType;
            set => resourceType = value;
        }

        /// <summary>
        /// These three have getters only, so they can be set only in the asset's serialized fields.
        /// </summary>
        public int CapitalUpgradeLevelStep => capitalUpgradeLevelStep;

        public List<PlayerResourceWithValue> CapitalUpgradeResourceList => capitalUpgradeResourceList;

        public List<BaseAttribute> CapitalGainAttributes => capitalGainAttributes;
    }
}
