/*
 * Asset configuring the exchange event: name and description strings, a start and end window, and
 * the receipts offered. CollectItemEventManager loads it from Resources and uses each receipt's Id
 * as the key of the saved claim counts.
 */
using System.Collections.Generic;
using GDradaNo.ColleciIteamEvent.Models;
using Managers.Inventory;
using Scene_Main_Menu.Special_Shop.Data;
using Assets.Scripts.NewPlayerReward;
using CreepSystem.Models;
using DradaNo.Base;
using Hero.Models;
using PlayerData;
using UnityEngine;

namespace DradaNo.ColleciIteamEvent.Data
{
    [CreateAssetMenu(fileName = "CollectItemEventDatabase", menuName = "Game Events/Collect Item Database")]
    public class CollectItemEventDatabase : ScriptableObject
    {
        [SerializeField] private string eventName;
        [SerializeField] private string eventDes;
        /// <summary>
        /// Start and end are DateTime tick counts compared against DateTime.Now.Ticks; the end tick
        /// itself still counts as inside the window.
        /// </summary>
        [SerializeField] private long startTime;
        [SerializeField] private long endTime;
        [SerializeField] private List<ExchangeRewardReceipt> data;

        public List<ExchangeRewardReceipt> Data => data;

        public string EventName => eventName;

        public string EventDes => eventDes;

        public long StartTime => startTime;

        public long EndTime => endTime;
    }
}
