/*
 * Editor-created asset holding the event list that BRITERENEventManager loads from Resources and
 * scans in order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DradaNo.Base.Data
{
    [CreateAssetMenu(fileName = "BRITERENEventsDatabase", menuName = "Game Events/Events")]
    public class BRITERENEventsDatabase : ScriptableObject
    {
        [SerializeField] private List<BaseEvent> eventList;

        public List<BaseEvent> EventList => eventList;
    }
}
