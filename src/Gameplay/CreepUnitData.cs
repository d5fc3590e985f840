using System;
using CreepSystem.Models;
using Database;
using UnityEngine;

namespace Gameplay
{
    [Serializable]
    public struct CreepUnitData
    {
        public CreepId CreepId;
        public int CountPerWave;
        public float CooldownTime;
        public int EnergyToCall;
        public int CreepLevel;
        public Sprite creepAvatar;
        public int prototypeID;
        [SerializeField] private CharacterBaseStats baseStats;

        public CharacterBaseStats BaseStats { get => baseStats; set => baseStats = value; }

        public GameObject CreepPrefab =>
            Resources.Load<GameObject>(DatabaseManager.Instance.CreepDatabaseManager.GetCreepVisual(CreepId).prefabGameplayPath);
    }
}
