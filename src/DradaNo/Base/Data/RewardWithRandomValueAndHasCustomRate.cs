/*
 * Serializable reward entries that each carry a drop rate, grouped into lists that also carry a
 * rate of their own; GetRandomItem picks one entry from a list by cumulative rate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DradaNo.Base.Data
{
    [Serializable]
    public class ItemListWithRate
    {
        [SerializeField] private List<RewardWithRandomValueAndHasCustomRate> itemList;

        [SerializeField] private float rate;

        public List<RewardWithRandomValueAndHasCustomRate> ItemList
        {
            get => itemList;
            set => itemList = value;
        }

        public float Rate
        {
            get => rate;
            set => rate = value;
        }

        /// <summary>
        /// Adds entry rates in order until the running sum reaches a Random.value draw in [0,1].
        /// With rates 0.2 and 0.5 and a draw of 0.6, the second entry wins. If all rates sum below
        /// the draw, a uniformly random entry is returned instead.
        /// </summary>
        public RewardWithRandomValueAndHasCustomRate GetRandomItem()
        {
            var value = UnityEngine.Random.value;
            var totalRate = 0f;
            foreach (var item in itemList)
            {
                totalRate += item.Rate;
                if (totalRate >= value)
                {
                    return item;
                }
            }

            return itemList[UnityEngine.Random.Range(0, itemList.Count)];
        }
    }

    [Serializable]
    public class RewardWithRandomValueAndHasCustomRate : RewardItemRandomValue
    {
        [SerializeField] private float rate;

        public float Rate
        {
            get => rate;
            set => rate = value;
        }
    }
}
