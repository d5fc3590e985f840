/*
 * Serializable pool of summon entries with one Rate shared by the whole list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuckySummon
{
    [System.Serializable]
    public class LuckySummonItemList
    {
        [SerializeField] public int Rate;
        [SerializeField] public List<LuckySummonItem> ItemList = new List<LuckySummonItem>();
    }
}
