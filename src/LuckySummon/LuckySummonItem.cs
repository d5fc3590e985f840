/*
 * Serializable drop entry describing either an inventory item or a hero. SummonDataReader marks
 * hero entries with ItemId -1 and fills HeroId and HeroStar, while item entries use ItemId and
 * Value; DropRate holds the rate read from the CSV.
 */
using System;
using Hero.Data;
using UnityEngine;

namespace LuckySummon
{
    [System.Serializable]
    public class LuckySummonItem
    {
        [SerializeField] private int _itemId;
        [SerializeField] private int _value;

        [SerializeField] private HeroId heroId;
        [SerializeField] private int heroStar;
        [SerializeField] private int heroLevel;
        [SerializeField] private int dropRate;
        
        

        /// <summary>
        /// Defaults Value and HeroStar to 1; the two-argument constructor below leaves HeroStar at
        /// 0.
        /// </summary>
        public LuckySummonItem()
        {
            _value = 1;
            heroStar = 1;
        }

        public LuckySummonItem(int itemId, int value)
        {
            this._itemId = itemId;
            this._value = value;
        }

        public int ItemId
        {
            get => _itemId;
            set => _itemId = value;
        }

        public int HeroLevel
        {
            get => heroLevel;
            set => heroLevel = value;
        }

        public int Value
        {
            get => _value;
            set => _value = value;
        }

        public int HeroStar
        {
            get => heroStar;
            set => heroStar = value;
        }

        public HeroId HeroId
        {
            get => heroId;
            set => heroId = value;
        }

        public int DropRate
        {
            get => dropRate;
            set => dropRate = value;
        }
    }
}
