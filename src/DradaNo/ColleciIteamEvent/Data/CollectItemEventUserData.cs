/*
 * Saved per-player state for the exchange event: claims made per receipt id, plus the event id
 * those counts belong to. Reading the count for an unknown id inserts a zero entry, so lookups
 * also grow the dictionary.
 */
using System;
using System.Collections.Generic;
using CreepSystem.Models;
using Managers.Inventory;

namespace DradaNo.ColleciIteamEvent.Data
{
    [Serializable]
    public class CollectItemEventUserData : SaveableClass
    {
        public Dictionary<int, int> exchangeRewardClaimCount;

        [System.Runtime.Serialization.OptionalField]
        public string eventId;

        public CollectItemEventUserData()
        {
            exchangeRewardClaimCount = new Dictionary<int, int>();
        }

        public int GetRewardExchangeClaimCount(int id)
        {
            if (!exchangeRewardClaimCount.ContainsKey(id))
            {
                exchangeRewardClaimCount.Add(id, 0);
            }

            return exchangeRewardClaimCount[id];
        }
    }
}
