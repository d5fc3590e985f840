/*
 * Stores each player's saved progress for IAP missions: a map from mission id to a claimed flag
 * and a progress counter, plus an event id. GetIAPMissionUserData never returns null, because it
 * creates an entry for any id it has not seen.
 */
using CreepSystem.Models;
using DradaNo.Base;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

namespace DradaNo.IAPEvent.Data
{
    [System.Serializable]
    public class IAPMissionProgress
    {
        [SerializeField]
        private bool isClaim;

        [SerializeField]
        private int progress;

        public IAPMissionProgress()
        {
            this.isClaim = false;
            this.progress = 0;
        }

        public bool IsClaim
        {
            get
            {
                return isClaim;
            }

            set
            {
                isClaim = value;
            }
        }

        public int Progress
        {
            get
            {
                return progress;
            }

            set
            {
                progress = value;
            }
        }
    }

    [System.Serializable]
    public class IAPEventUserData : SaveableClass
    {
        [SerializeField]
        public Dictionary<IAPMissonId, IAPMissionProgress> iapProgressData;

        /// <summary>
        /// OptionalField lets serialized data that lacks this field still deserialize, in which
        /// case the field is left null.
        /// </summary>
        [OptionalField]
        public string eventId;

        public IAPEventUserData()
        {
            iapProgressData = new Dictionary<IAPMissonId, IAPMissionProgress>();
        }

        public IAPMissionProgress GetIAPMissionUserData(IAPMissonId id)
        {
            // The first lookup of an id stores a fresh unclaimed entry with progress 0 and returns
            // it, so plain reads also grow the dictionary.
            if (iapProgressData.ContainsKey(id) == false)
            {
                iapProgressData.Add(id, new IAPMissionProgress());
            }

            return iapProgressData[id];
        }
    }
}
