/*
 * Saved per-player tower progress: the highest floor cleared, how many entry chances each floor
 * has left, and when the chances were last reset, all read and rewritten by TowerManager.
 */
using System;
using System.Collections.Generic;
using CreepSystem.Models;
using UnityEngine;

namespace Assets.Scripts.Tower.Data
{
    [Serializable]
    public class TowerUserData : SaveableClass
    {
        [SerializeField] public int CurrentFloorCleared;
        [SerializeField] public Dictionary<int, int> CurrentChanceEnterFloor;
        [SerializeField] public long LastTimeReset;

        public TowerUserData()
        {
            // -1 means no floor cleared yet, so the first win on any floor id 0 or above replaces
            // it.
            CurrentFloorCleared = -1;
            CurrentChanceEnterFloor = new Dictionary<int, int>();
            // Midnight of the local day in ticks; TowerManager compares this with
            // DateTime.Now.Ticks to decide when chances refill.
            LastTimeReset = DateTime.Today.Ticks;
        }
    }
}
