using System;
using System.Collections.Generic;
using BossSystem.Data;
using Database;
using Hero.Data;
using UnityEngine;

namespace Gameplay
{
    [Serializable]
    public class HeroUnitData
    {
        public HeroId HeroID;
        public BossId BossID;
        public CharacterBaseStats BaseStats;
        public List<int> LevelSkills = new List<int>();
        public List<SSkillItem> SkillItems;
        [SerializeField] private GameObject characterPrefab;

        // A hero's battle prefab comes from its visual data; a unit with no hero id is a boss.
        public GameObject CharacterPrefab
        {
            get
            {
                if (characterPrefab == null)
                {
                    var database = DatabaseManager.Instance;
                    characterPrefab = Resources.Load<GameObject>(HeroID == HeroId.None
                        ? database.BossDatabaseManager.GetBossPrefabPath(BossID, false)
                        : database.HeroDatabaseManager.HeroVisualsDataBase[HeroID].heroPrefabGameplayPath);
                }
                return characterPrefab;
            }
        }
    }
}
