/*
 * Singleton that keeps the last free-open time of each lucky box on disk and decides whether the
 * free chest is ready. Awake loads the JSON file, falling back to fresh data, and announces that
 * loading has finished. UpdateLastTimeFreeOpenBox changes one entry and rewrites the whole file.
 * CheckFreeChest compares the stored time with the configured cooldown and publishes the summon
 * notification value.
 */
using System;
using System.IO;
using Common.Utilities;
using GameConfigs;
using GameEvent;
using GameEvent.Events.Notification;
using GameEvent.LuckySummonBox;
using LuckySummon.Data;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.Analytics;

namespace LuckySummon
{
    public class LuckyBoxColdDownTimeData : Singleton<LuckyBoxColdDownTimeData>
    {
        /// <summary>
        /// Appended directly to Application.persistentDataPath, which is why it starts with a
        /// slash.
        /// </summary>
        public static string storageFile = "/lbox.dat";
        private BoxTimeData _boxTimeData;

        private BoxDataBase _boxDataBase;

        public BoxDataBase BoxDataBase
        {
            get => _boxDataBase;
        }

        private void Awake()
        {
            LoadData();
        }


        public void WarmUp()
        {
        }

        /// <summary>
        /// Returns -1 for a box type with no entry, which CheckFreeChest treats as ready for any
        /// cooldown up to the current tick count.
        /// </summary>
        public long GetLastTimeFreeOpenOfBox(LuckyBoxType boxType)
        {
            if (_boxTimeData.BoxOpenTime.ContainsKey(boxType))
            {
                return _boxTimeData.BoxOpenTime[boxType];
            }

            return -1;
        }

        /// <summary>
        /// Saves on every call; if File.WriteAllText throws, the in-memory value has already
        /// changed.
        /// </summary>
        public void UpdateLastTimeFreeOpenBox(LuckyBoxType boxType, long cTime)
        {
            _boxTimeData.BoxOpenTime[boxType] = cTime;

            File.WriteAllText(Application.persistentDataPath + storageFile,
                JsonConvert.SerializeObject(_boxTimeData));
        }

        private void LoadData()
        {
            if (File.Exists(Application.persistentDataPath + storageFile))
            {
                try
                {
                    // Replace makes the file's dictionary replace the one built in the constructor
                    // instead of merging into it, so a file without a FreeChest key yields data
                    // without that key.
                    _boxTimeData = JsonConvert.DeserializeObject<BoxTimeData>(
                        File.ReadAllText(Application.persistentDataPath + storageFile),
                        new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
                }
                catch (JsonException)
                {
                    _boxTimeData = null;
                }

                // Null covers both a JsonException and a file whose content deserializes to null,
                // such as the literal null.
                if (_boxTimeData == null)
                {
                    _boxTimeData = new BoxTimeData();
                }
            }
            else
            {
                _boxTimeData = new BoxTimeData();
            }

            // Dispatched whether the data came from the file or was created fresh.
            EventDispatcher.Instance.Dispatch(
                new FreeOpenDataLoadedEvent()
            );
        }

        public void CheckFreeChest()
        {
            var currentTicks = System.DateTime.Now.Ticks;
            var lastTicks = GetLastTimeFreeOpenOfBox(LuckyBoxType.FreeChest);
            var colddownTime = GameConfigManager.Instance.GetValue().FREE_BOX_COOLDOWN;
            // Both values are DateTime ticks of 100 ns, so FREE_BOX_COOLDOWN must be in ticks, for
            // example 36,000,000,000 for one hour. Fresh data stores 0, which makes the chest
            // ready at once; a result of 1 or 0 is published for the Summon category.
            if (currentTicks - lastTicks >= colddownTime)
            {
                MessageBroker.Default.Publish(
                    new OnSetNotificationValueEvent(GameNotification.NotiCategory.Summon, 1));
            }
            else
            {
                MessageBroker.Default.Publish(
                    new OnSetNotificationValueEvent(GameNotification.NotiCategory.Summon, 0));
            }
        }

        /// <summary>
        /// Removes only the file; an instance that has already loaded keeps its times in memory.
        /// </summary>
        public static void DeleteData()
        {
            if (File.Exists(Application.persistentDataPath + storageFile))
            {
                File.Delete(Application.persistentDataPath + storageFile);
            }
        }
    }
}
