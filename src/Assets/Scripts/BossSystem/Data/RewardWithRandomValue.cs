/*
 * Describes one reward item whose Value rolls a new amount on every read; integer Random.Range
 * excludes its upper bound, so the +1 makes maxValue reachable, and min 2 with max 5 gives 2 to 5.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.BossSystem.Data
{
    [Serializable]
    public class RewardWithRandomValue
    {
        [SerializeField]
        public int itemId;

        [SerializeField]
        public int minValue;

        [SerializeField]
        public int maxValue;

        public int Value => UnityEngine.Random.Range(minValue, maxValue + 1);
    }
}
