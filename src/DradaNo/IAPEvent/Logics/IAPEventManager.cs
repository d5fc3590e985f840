using System;
using Assets.Scripts.DradaNo.Base.GameEvents;
using Common.Utilities;
using DradaNo.Base.Data;
using DradaNo.Base.GameEvents;
using DradaNo.Base.Logics;
using DradaNo.IAPEvent.Data;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

namespace DradaNo.IAPEvent.Logics
{
    // The IAP-mission event: purchases reported by RecordIAPMissionProgressEvent count towards
    // the missions of their kind while the event runs; progress is saved (/iapevent.dat).
    public class IAPEventManager : Singleton<IAPEventManager>, IGOESubEvent
    {
        private const string DatabasePath = "Data/Events/IAPEventDatabase";
        private const string UserDataPath = "/iapevent.dat";

        private IAPEventDatabase database;
        private IAPEventUserData userData;

        public void WarmUp()
        {
        }

        private void Awake()
        {
            database = Utilities.LoadScriptableObject<IAPEventDatabase>(DatabasePath);
            userData = FileHelper.LoadPlayerResourceFromFile<IAPEventUserData>(UserDataPath) ?? new IAPEventUserData();
            MessageBroker.Default.Receive<RecordIAPMissionProgressEvent>().Subscribe(OnRecordProgress).AddTo(this);
        }

        public bool IsActive()
        {
            var now = DateTime.Now.Ticks;
            return now >= database.StartTime && now <= database.EndTime;
        }

        private void OnRecordProgress(RecordIAPMissionProgressEvent @event)
        {
            if (!IsActive()) return;
            foreach (var mission in database.Data)
            {
                if (mission.Type == @event.Type)
                    userData.GetIAPMissionUserData(mission.Id).Progress += @event.value;
            }

            SaveUserData();
            MessageBroker.Default.Publish(new RefreshIAPPanelEvent());
        }

        public bool RewardAvailable()
        {
            foreach (var mission in database.Data)
            {
                var progress = userData.GetIAPMissionUserData(mission.Id);
                if (!progress.IsClaim && progress.Progress >= mission.Target) return true;
            }

            return false;
        }

        public void SaveUserData()
        {
            FileHelper.SaveDataToFile(userData, UserDataPath);
        }

        public string JsonDataFormat
        {
            get => JsonConvert.SerializeObject(userData);
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("IAPEvent json value IsNullOrEmpty");
                    return;
                }

                userData = JsonConvert.DeserializeObject<IAPEventUserData>(value) ?? new IAPEventUserData();
                SaveUserData();
                MessageBroker.Default.Publish(new RefreshIAPPanelEvent());
            }
        }
    }
}
