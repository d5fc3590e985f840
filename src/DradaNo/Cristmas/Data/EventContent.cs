/*
 * Serializable id, name and description strings for an event; only the id can be changed at run
 * time, through its setter.
 */
using System;
using UnityEngine;

namespace DradaNo.Cristmas.Data
{
    [Serializable]
    public class EventContent
    {
        [SerializeField] private string eventId;
        [SerializeField] private string eventName;
        [SerializeField] private string eventDes;

        public string EventId
        {
            get => eventId;
            set => eventId = value;
        }

        public string EventName => eventName;

        public string EventDes => eventDes;
    }
}
