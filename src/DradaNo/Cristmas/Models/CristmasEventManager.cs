/*
 * Singleton that in Start loads CristmasEventDatabase from Resources. It then warms the exchange,
 * IAP mission or NoelBoss manager for each sub-event listed there.
 */
using System;
using Common.Utilities;
using DradaNo.Base;
using DradaNo.Cristmas.Data;
using DradaNo.ColleciIteamEvent;
using DradaNo.IAPEvent.Logics;
using DradaNo.SubEvents.NoelBoss.Logics;
using UnityEngine;

namespace DradaNo.Cristmas.Models
{
    public class CristmasEventManager : Singleton<CristmasEventManager>
    {
        private CristmasEventDatabase database;
        private string databasePath = "Data/Events/CristmasEventDatabase";

        public CristmasEventDatabase Database => database;

        public void Warmup()
        {
        }

        void Start()
        {
            database = Utilities.LoadScriptableObject<CristmasEventDatabase>(databasePath);
            InitSubEvent();
        }

        /// <summary>
        /// Entries are handled in list order; None is skipped and an unknown id throws, so a new
        /// SubEventId value needs a case here. Duplicate entries warm the same manager again.
        /// </summary>
        private void InitSubEvent()
        {
            foreach (var subEvent in database.SubEventList)
            {
                switch (subEvent)
                {
                    case SubEventId.None:
                        break;
                    case SubEventId.ExchangeItem:
                        CollectItemEventManager.Instance.WarmUp();
                        break;
                    case SubEventId.IapMisson:
                        IAPEventManager.Instance.WarmUp();
                        break;
                    case SubEventId.NoelBoss:
                        NoelBossManager.Instance.WarmUp();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
