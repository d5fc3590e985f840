/*
 * Serializable random reward tables. A RandomRewardItemList groups several item id and value pairs
 * under one Rate, and a MapItem holds three of these lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MapSystem.Model
{
    [System.Serializable]
    public class RandomRewardItemList
    {
        [SerializeField]
        public List<RandomReward> ItemList;

        [SerializeField]
        public int Rate;
    }

    [System.Serializable]
    public class RandomReward
    {
        [SerializeField]
        public int ItemId;

        [SerializeField]
        public int ItemValue;
    }
}
