/*
 * Singleton that loads the top-level event list and a gift-box reward table from Resources in
 * Start. It then counts the events flagged active and warms the manager behind each one. Other
 * code asks it for an event by id and whether an event is active. It also answers whether the
 * event button should show, which additionally needs the remote show_event_btn flag. OpenGiftBox
 * turns one box item into a random reward.
 */
using Common.Utilities;
using GameEvent.Events;
using GameEvent.Events.Common;
using DradaNo.Base.Data;
using DradaNo.Cristmas.Models;
using Managers.Inventory;
using Scene_Main_Menu.Special_Shop.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
namespace DradaNo.Base
{
    public class BRITERENEventManager : Singleton<BRITERENEventManager>
    {
        private BRITERENEventsDatabase briterenEventsDatabase;
        private CristmasBoxRewardDatabase boxRewardDatabase;

        /// <summary>
        /// Counted once in Init; it stays zero when no listed event is active, which keeps the
        /// event button hidden.
        /// </summary>
        private int totalEventActive = 0;
        private void Start()
        {
            briterenEventsDatabase = Resources.Load("Data/Events/BRITERENEventsDatabase") as BRITERENEventsDatabase;
            boxRewardDatabase = Resources.Load("Data/Events/CristmasBoxRewardDatabase") as CristmasBoxRewardDatabase;

            Init();
        }

        public void Warmup()
        {
        }

        public bool IsShowEventButton()
        {
            return (totalEventActive > 0) && RemoteSettings.GetBool("show_event_btn");
        }

        void Init()
        {
            // Each active entry is counted and warmed separately, so two active entries with the
            // same id both count and both warm.
            var events = briterenEventsDatabase.EventList;
            foreach (var e in events)
            {
                if (IsEventActive(e))
                {
                    totalEventActive++;
                    InitEvent(e);
                }
            }
        }

        private void InitEvent(BaseEvent eventId)
        {
            switch (eventId.EventId)
            {
                case GameEventId.None:
                    break;
                case GameEventId.Cristmas:
                    CristmasEventManager.Instance.Warmup();
                    break;
                case GameEventId.NewYear:
                    break;
                case GameEventId.TimeLimitSale:
                    HeroPackTimeLimitManager.Instance.WarmUp();
                    break;
                case GameEventId.Valentine:
                    break;
                default:
                    // Ids with no case here throw, so a new GameEventId value needs a matching
                    // case.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public bool IsEventActive(GameEventId id)
        {
            var e = GetEvent(id);
            return e != null && IsEventActive(e);
        }

        private bool IsEventActive(BaseEvent @event)
        {
            return @event.IsActive;
        }

        /// <summary>
        /// Linear scan that returns the first entry with the id, or null when none matches; list
        /// order decides between duplicates.
        /// </summary>
        public BaseEvent GetEvent(GameEventId id)
        {
            var events = briterenEventsDatabase.EventList;
            foreach (var e in events)
            {
                if (e.EventId == id)
                {
                    return e;
                }
            }

            return null;
        }

        /// <summary>
        /// Draws one reward from the box table, grants it, shows the reward popup, then removes one
        /// unit of the opened box item.
        /// </summary>
        public void OpenGiftBox(BaseEventItem item)
        {
            var inventory = InventoryManager.Instance;
            var itemID = boxRewardDatabase.GetRandomReward();

            var meterialCrafted = new List<ItemIdWithvalue> {itemID};

            inventory.AddItemList(meterialCrafted, false);
            MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event(meterialCrafted, false));
            inventory.ChangeItemValue(item.ItemId, -1);
        }
    }
}
