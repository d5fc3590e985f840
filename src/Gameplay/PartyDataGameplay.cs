using System.Collections.Generic;
using Arena_System.Data;
using UnityEngine;

namespace Gameplay
{
    [CreateAssetMenu(fileName = "Party Data", menuName = "Gameplay/Party Data")]
    public class PartyDataGameplay : ScriptableObject
    {
        public List<HeroUnitData> listHeroes = new List<HeroUnitData>();
        public List<CreepUnitData> listCreeps = new List<CreepUnitData>();
        public int maxEnergyCreep = 100;
        public float startEnergy;
        public float energyRechargeSpeed = 5;
        public TurretUnitData turretData;
        public NexusUnitData nexusData;
        public List<BuffType> listArenaBuff = new List<BuffType>();

        public void ClearData()
        {
            listHeroes = new List<HeroUnitData>();
            listCreeps = new List<CreepUnitData>();
            listArenaBuff = new List<BuffType>();
        }

        public void UpdatePrototypeID()
        {
            for (int i = 0; i < listCreeps.Count; i++)
            {
                var creep = listCreeps[i];
                creep.prototypeID = creep.CreepPrefab.GetComponent<GeneralPoolMember>().PrototypeId;
                listCreeps[i] = creep;
            }
        }

        public int GetTheFirestHeroIndex()
        {
            return listHeroes.Count > 0 ? (int)listHeroes[0].HeroID : -1;
        }
    }
}
