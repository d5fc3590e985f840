/*
 * Owns the magic shop's saved state. It loads the state from a binary file under
 * persistentDataPath or creates it, applies timed and daily refreshes on CheckIn, and rewrites the
 * file after every change. Other code reads configuration through MagicShopDatabase and state
 * through MagicShopData or the getters, and sends sold marks and gem refreshes through here so
 * they get saved. A ReInitDataEvent or a JSON assignment replaces the whole state. Loading happens
 * half a second after Start begins; until then the field's initial instance is in use.
 */
using UnityEngine;
using System.Collections;
using Database;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using GameEvent;
using Newtonsoft.Json;
using MainMenu.MagicShop;

namespace MainMenu
{
    public class MagicShopManager : MonoBehaviour
    {
        [SerializeField] private MagicShopDatabase magicShopDatabase;
        [SerializeField] private MagicShopData magicShopData = new MagicShopData();
        /// <summary>
        /// Static and assigned only in Start, so a save before that point has no file path.
        /// </summary>
        private static string magicShopDataPath;
        private EventDispatcher eventDispatcher;
        
        public MagicShopDatabase MagicShopDatabase { get { return magicShopDatabase; } }
        public MagicShopData MagicShopData { get { return magicShopData; } }

        #region Init Execution

        private void Awake()
        {
            eventDispatcher = EventDispatcher.Instance;
            // Paired with the removal in OnDestroy, so the dispatcher stops calling this manager
            // once it is destroyed.
            eventDispatcher.AddListener<ReInitDataEvent>(HandleOnReInitDataEvent);
        }

        private void OnDestroy()
        {
            eventDispatcher.RemoveListener<ReInitDataEvent>(HandleOnReInitDataEvent);
        }

        IEnumerator Start()
        {
            yield return CommonStaticFields.WaitForSeconds(0.5f);
            // Get the binary file
            magicShopDataPath = Application.persistentDataPath + "/Magic Shop.dat";
            GetDataFile();
        }

        private void GetDataFile()
        {
            // A missing file means fresh items are rolled and saved immediately.
            if (File.Exists(magicShopDataPath))
            {
                LoadMagicShopDataFile();
            }
            else
            {
                InitData();
            }
        }

        private void LoadMagicShopDataFile()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (FileStream stream = File.Open(magicShopDataPath, FileMode.Open))
            {
                // The file's contents replace the current state; an unreadable file makes
                // Deserialize throw.
                magicShopData = (MagicShopData)formatter.Deserialize(stream);
            }
        }

        private void InitData()
        {
            magicShopData = new MagicShopData();
            magicShopData.RefreshedCount = 0;
            // Sets the window start to the current aligned hour and rolls six new items.
            magicShopData.RefreshShopItemByTime(magicShopDatabase.SelectItemToSell(), magicShopDatabase.DelayHourToRefresh);
            SaveDataFile();
        }

        private void SaveDataFile()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // File.Create truncates any existing file, so each save writes the full state.
            FileStream stream = File.Create(magicShopDataPath);
            formatter.Serialize(stream, magicShopData);
            stream.Close();
        }

        void HandleOnReInitDataEvent(ReInitDataEvent @event)
        {
            InitData();
        }
        #endregion

        public string JsonDataFormat
        {
            get
            {
                return JsonConvert.SerializeObject(magicShopData);
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("MagicShop json value IsNullOrEmpty");
                    return;
                }
                magicShopData = new MagicShopData();
                // The new instance serves only as the type template for DeserializeAnonymousType;
                // the parsed result replaces it and is written to the binary file at once.
                magicShopData = JsonConvert.DeserializeAnonymousType(value, magicShopData);
                SaveDataFile();
            }
        }

        public void CheckIn()
        {
            var now = DateTime.Now;

            // A new day takes priority and also resets the paid-refresh counter; otherwise an
            // expired window only rerolls the items. For example, with a last refresh at 12:00, a
            // delay of 3 and now 15:20 on the same day, the items are rerolled and the window
            // start becomes 15:00.
            if (magicShopData.IsNewDay(now))
            {
                RefreshDataByNewDay();
            }
            else if (magicShopData.IsPassedTheLastMoment(now, magicShopDatabase.DelayHourToRefresh))
            {
                magicShopData.RefreshShopItemByTime(magicShopDatabase.SelectItemToSell(), magicShopDatabase.DelayHourToRefresh);
                SaveDataFile();
            }

            // Else dont have to refresh anything
        }

        public bool IsFreeSlotAvailable()
        {
            // Slot 0 is the free slot; the badge in MagicShopUIHandler reads this.
            return !magicShopData.IsSlotSoldOut(0);
        }

        public void MarkAItemAsSold(int itemIndex)
        {
            magicShopData.MarkAItemAsSold(itemIndex);
            SaveDataFile();
        }

        public bool IsAvailableToRefresh()
        {
            // The counter must be strictly below the maximum, so with a maximum of 10, counts 0 to
            // 9 still allow a refresh.
            return magicShopData.RefreshedCount < magicShopDatabase.MaxRefreshTime;
        }

        public DateTime TheNextRefreshMoment()
        {
            // Uses the same sum as IsPassedTheLastMoment, so the countdown reaches zero at the
            // moment CheckIn would refresh.
            return magicShopData.LastRefresh.AddHours(magicShopDatabase.DelayHourToRefresh);
        }

        public void RefreshShopItemByGem()
        {
            magicShopData.RefreshShopItemByGem(magicShopDatabase.SelectItemToSell());
            SaveDataFile();
        }

        #region Getter

        public MagicShopItemState GetItemState(int index)
        {
            return magicShopData.ListSelectedItemIndex[index];
        }

        public int GetDelayTimeRefresh()
        {
            return magicShopDatabase.DelayHourToRefresh;
        }

        public int GetRefreshPrice()
        {
            return magicShopDatabase.RefreshPrice;
        }

        public int GetRefreshedCounter()
        {
            return magicShopData.RefreshedCount;
        }
        #endregion

        public void RefreshDataByNewDay()
        {
            magicShopData.RefreshedCount = 0;
            magicShopData.RefreshShopItemByTime(magicShopDatabase.SelectItemToSell(), magicShopDatabase.DelayHourToRefresh);
            SaveDataFile();
        }
    }
}
