/*
 * Singleton that keeps the player's tower progress. Awake loads the floor list from the
 * TowerDatabase asset and the saved TowerUserData, then refills every floor's entry chances if the
 * configured interval has elapsed. While enabled, it listens on MessageBroker for win, clear, next
 * and previous messages. It updates userData and currentFloorEnter and writes userData to file
 * after each change and on disable. It publishes FloorDataChanged when chances change or when
 * JsonTowerData replaces the data.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Tower.Data;
using Common.Utilities;
using GameConfigs;
using GameEvent.Events;
using GameEvent.Events.Popup;
using Inventory.Models;
using Managers.Inventory;
using Newtonsoft.Json;
using Tower.UiControlder;
using UniRx;
using UnityEngine;

namespace Tower.Logic
{
    /// <summary>
    /// Message handled by OnWinFloor to record a floor as cleared.
    /// </summary>
    public class WinFloorEvent
    {
        public int FloorId;

        public WinFloorEvent(int floorId)
        {
            FloorId = floorId;
        }
    }

    /// <summary>
    /// NextFloor and PrevFloor are empty marker messages that move currentFloorEnter by one.
    /// </summary>
    public class NextFloor
    {
    }
    public class PrevFloor
    {

    }
    /// <summary>
    /// Announces changed tower data; JsonTowerData publishes -1 after replacing all of it.
    /// </summary>
    public class FloorDataChanged
    {
        public int FloorId;

        public FloorDataChanged(int floorId = -1)
        {
            FloorId = floorId;
        }
    }
    public class TowerManager : Singleton<TowerManager>
    {
        private TowerDatabase database;
        private TowerUserData userData;
        public List<FloorData> FloorDataList;
        /// <summary>
        /// Used as the file name for both loading and saving through FileHelper.
        /// </summary>
        private string tw_UserDataFileName = "/twData.dat";
        /// <summary>
        /// Floor index moved by the NextFloor and PrevFloor handlers; it starts at -1.
        /// </summary>
        public int currentFloorEnter = -1;

        public TowerUserData UserData
        {
            get { return userData; }
            set { userData = value; }
        }

        public void WarmUp()
        {
        }

        #region Unity events

        private void Awake()
        {
            // Init must run first because the reset check reads userData and FloorDataList.
            Init();
            CheckTimeResetTower();
        }

        private void Init()
        {
            // The as cast yields null if the asset is missing or of another type; the
            // GetFloorsData call below then throws.
            database = Resources.Load("Data/Tower/TowerDatabase") as TowerDatabase;
            LoadUserData();
            // GetFloorsData returns a deep copy, so changes to FloorDataList do not reach the
            // asset.
            FloorDataList = database.GetFloorsData();
        }

        private void LoadUserData()
        {
            // A null result from the loader falls back to fresh data: nothing cleared, empty
            // chances, reset time today.
            userData = FileHelper.LoadPlayerResourceFromFile<TowerUserData>(tw_UserDataFileName) ??
                       new TowerUserData();
        }

        private void SaveUserData()
        {
            FileHelper.SaveDataToFile(userData, tw_UserDataFileName);
        }

        private void OnEnable()
        {
            // AddTo(this) disposes these subscriptions when this component's GameObject is
            // destroyed.
            MessageBroker.Default.Receive<WinFloorEvent>().Subscribe(OnWinFloor).AddTo(this);
            MessageBroker.Default.Receive<CleardFloorEvent>().Subscribe(OnClearFloor).AddTo(this);
            MessageBroker.Default.Receive<NextFloor>().Subscribe(OnNextFloor).AddTo(this);
            MessageBroker.Default.Receive<PrevFloor>().Subscribe(OnPrevFloor).AddTo(this);
        }

        private void OnNextFloor(NextFloor nextFloor)
        {
            if (CanMoveNext(currentFloorEnter))
            {
                currentFloorEnter++;
            }
        }
        private void OnPrevFloor(PrevFloor nextFloor)
        {
            if (CanMovePrev(currentFloorEnter))
            {
                currentFloorEnter--;
            }
        }

        /// <summary>
        /// Compares against the last list entry's Id, which assumes ids ascend, e.g. ids 0–49:
        /// floor 48 can move, floor 49 cannot. An empty list throws.
        /// </summary>
        public bool CanMoveNext(int floorId)
        {
            return FloorDataList[FloorDataList.Count - 1].Id > floorId;
        }

        public bool CanMovePrev(int floorId)
        {
            // Keeps PrevFloor from moving below 0; from -1 it also does nothing.
            return floorId > 0;
        }

        private void OnDisable()
        {
            SaveUserData();
        }

        private void OnClearFloor(CleardFloorEvent clearFloorEvent)
        {
            // The clear count from the message is the number of chances subtracted.
            int scrollCost = clearFloorEvent.NumberClearCount;
            int floorId = clearFloorEvent.FloorId;
            DecreaseAttackChance(floorId,scrollCost);
        }

        /// <summary>
        /// Only floors already holding an entry are decreased and announced, e.g. 2 chances minus 1
        /// leaves 1. The data is saved even when no key matched.
        /// </summary>
        public void DecreaseAttackChance(int floorId, int value)
        {
            if (userData.CurrentChanceEnterFloor.ContainsKey(floorId))
            {
                userData.CurrentChanceEnterFloor[floorId] -= value;
                MessageBroker.Default.Publish(new FloorDataChanged(floorId));
            }

            SaveUserData();
        }


        private void OnWinFloor(WinFloorEvent winFloorEvent)
        {
            // Keeps the highest floor won, e.g. cleared 5 and a win on 3 leaves 5, while a win on
            // 7 raises it to 7.
            userData.CurrentFloorCleared = userData.CurrentFloorCleared < winFloorEvent.FloorId
                ? winFloorEvent.FloorId
                : userData.CurrentFloorCleared;

            SaveUserData();
        }

        public int GetExpWinFoor(int floorId)
        {
            // Experience grows linearly with the 1-based floor number, e.g. a factor of 10 on
            // floor id 4 gives 50.
            return Singleton<GameConfigManager>.Instance.Config.tw_ExpFactor * (floorId + 1);
        }

        /// <summary>
        /// Call this method to check if reset tower is needed
        /// </summary>
        public void CheckTimeResetTower()
        {
            long lastTimeCheck = userData.LastTimeReset;
            long currentTime = DateTime.Now.Ticks;
            long resetTime = Singleton<GameConfigManager>.Instance.Config.tw_ResetTowerInvertal;
            // The elapsed time is in ticks, so the configured interval must be in ticks too.
            // Because LastTimeReset holds a midnight, a one-day interval refills at the first
            // check after the next midnight.
            if (currentTime - lastTimeCheck >= resetTime)
            {
                ResetTower();
            }
        }

        private void ResetTower()
        {
            // Stores today's midnight rather than the current time, so the next reset is measured
            // from the start of the day.
            userData.LastTimeReset = DateTime.Today.Ticks;
            var size = FloorDataList.Count;
            int chanceEnterFloor = Singleton<GameConfigManager>.Instance.Config.tw_ChanceEnterFLoor;
            var dict = userData.CurrentChanceEnterFloor;
            // Sets keys 0 to Count - 1 to the configured chances, adding any that are missing;
            // keys outside that range keep their values.
            for (int i = 0; i < size; i++)
            {
                if (!dict.ContainsKey(i))
                {
                    userData.CurrentChanceEnterFloor.Add(i, chanceEnterFloor);
                }
                else
                {
                    userData.CurrentChanceEnterFloor[i] = chanceEnterFloor;
                }
            }

            SaveUserData();
        }

        /// <summary>
        /// Lazily gives an unseen floor the default chance count; the data is saved on every call,
        /// even when nothing was added.
        /// </summary>
        public int GetAtkChance(int floorId)
        {
            if (!userData.CurrentChanceEnterFloor.ContainsKey(floorId))
            {
                userData.CurrentChanceEnterFloor.Add(floorId,
                    Singleton<GameConfigManager>.Instance.Config.tw_ChanceEnterFLoor);
            }
            SaveUserData();
            return userData.CurrentChanceEnterFloor[floorId];
        }

        /// <summary>
        /// Linear search by Id; returns null when no floor matches.
        /// </summary>
        public FloorData GetFloorData(int id)
        {
            var size = FloorDataList.Count;
            for (int i = 0; i < size; i++)
            {
                if (FloorDataList[i].Id == id)
                {
                    return FloorDataList[i];
                }
            }
            return null;
        }
        private bool IsLastFloor(int id)
        {
            // The count comes from a fresh database copy, while the Id is read from FloorDataList.
            var size = database.GetFloorsData().Count;
            return id == FloorDataList[size - 1].Id;
        }

        #endregion

        public string JsonTowerData
        {
            get { return JsonConvert.SerializeObject(userData); }
            // Null or empty input only logs a warning; otherwise the parsed data replaces
            // userData, is written to file and is announced with FloorDataChanged(-1).
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("Tower json value IsNullOrEmpty");
                    return;
                }
                userData = new TowerUserData();
                userData = JsonConvert.DeserializeObject<TowerUserData>(value);
                FileHelper.SaveDataToFile(userData, tw_UserDataFileName);
                MessageBroker.Default.Publish(new FloorDataChanged(-1));
            }
        }
    }
}
