/*
 * Serializable settings for one summon box: the StarGuarantee, TotalItemSummon and GemOpenBox
 * values plus normal, rare and legend LuckySummonItemList pools, each with its own rate.
 * BoxDataBase holds three of these, edited through Unity serialization of the private fields.
 */
using System;
using UnityEngine;

namespace LuckySummon
{
    [System.Serializable]
    public class LuckySummonBoxData
    {
        [SerializeField] private int starGuarantee;
        [SerializeField] private int totalItemSummon;
        [SerializeField] private int gemOpenBox;

        [SerializeField] private LuckySummonItemList normalList = new LuckySummonItemList();
        [SerializeField] private LuckySummonItemList rareList = new LuckySummonItemList();
        [SerializeField] private LuckySummonItemList legendList = new LuckySummonItemList();

        /// <summary>
        /// Sets only the two counts; gemOpenBox stays 0, and the three pools keep the empty lists
        /// from their field initializers.
        /// </summary>
        public LuckySummonBoxData(int starGuarantee, int totalItemSummon)
        {
            this.starGuarantee = starGuarantee;
            this.totalItemSummon = totalItemSummon;
        }

        public LuckySummonItemList NormalList
        {
            get => normalList;
            set => normalList = value;
        }

        public LuckySummonItemList RareList
        {
            get => rareList;
            set => rareList = value;
        }

        public LuckySummonItemList LegendList
        {
            get => legendList;
            set => legendList = value;
        }

        public int StarGuarantee
        {
            get => starGuarantee;
            set => starGuarantee = value;
        }

        public int TotalItemSummon
        {
            get => totalItemSummon;
            set => totalItemSummon = value;
        }

        public int GemOpenBox
        {
            get => gemOpenBox;
            set => gemOpenBox = value;
        }
    }
}
