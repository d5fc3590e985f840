/*
 * Asset holding the definition of an IAP mission event: its name, its description, start and end
 * times stored as long values, and the list of missions. All of these are exposed through
 * read-only properties, and assets are created from the Game Events menu in the editor.
 */
using System.Collections.Generic;
using UnityEngine;
using DradaNo.IAPEvent.Models;

namespace DradaNo.Base.Data
{
    [CreateAssetMenu(fileName = "IAPEventDatabase", menuName = "Game Events/IAP Mission Database")]
    public class IAPEventDatabase : ScriptableObject
    {
        [SerializeField]
        private string eventName;

        [SerializeField]
        private string eventDes;

        [SerializeField]
        private long startTime;

        [SerializeField]
        private long endTime;

        [SerializeField]
        private List<IAPMission> data;

        public string EventName
        {
            get
            {
                return eventName;
            }
        }

        public string EventDes
        {
            get
            {
                return eventDes;
            }
        }

        public long StartTime
        {
            get
            {
                return startTime;
            }
        }

        public long EndTime
        {
            get
            {
                return endTime;
            }
        }

        /// <summary>
        /// Returns the serialized list itself, so changes made by callers alter the asset's data in
        /// memory.
        /// </summary>
        public List<IAPMission> Data
        {
            get
            {
                return data;
            }
        }
    }
}
