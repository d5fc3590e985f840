/*
 * Defines the limited-time hero pack offers: a ScriptableObject asset holding a list of packs, and
 * the serializable pack type itself. Each pack has a purchasable combo id and the hero it grants,
 * with level, star, equipped items and skill levels. It also holds a bonus item list, a discount
 * percentage and a lifetime range in DateTime ticks. Init replaces the list with one fixed pack,
 * and OnPurchaseCompleted grants a pack's contents and announces the purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using Scene_Main_Menu.Special_Shop;
using Scene_Main_Menu.Special_Shop.Data;
using Hero.Models;
using System;

namespace DradaNo.SubEvents.HeroPackWithLimitTime.Data
{
    [CreateAssetMenu(fileName = "HeroPackLimitTimeDatabase", menuName = "Game Events/Hero Pack Limit Time Database")]
    public class HeroPackLimitTimeDatabase : ScriptableObject
    {
        [SerializeField]
        private List<HeroPackTimeLimitItem> comboDataList;

        #region PROPERTIES
        public List<HeroPackTimeLimitItem> ComboDataList
        {
            get
            {
                return comboDataList;
            }

            set
            {
                comboDataList = value;
            }
        }
        #endregion
        /// <summary>
        /// Discards any list loaded from the asset and builds a single entry in code.
        /// </summary>
        public void Init()
        {
            comboDataList = new List<HeroPackTimeLimitItem>();
            HeroPackTimeLimitItem packNoel = new HeroPackTimeLimitItem();
            packNoel.Id = ComboId.ComboHeroNoel;
            packNoel.BuyTime = 1;
            packNoel.SaleOffValue = 50;
            packNoel.LifeTime = new TimeRange();
            // Start and end are stored as DateTime.Ticks, the same unit HeroPackTimeLimitManager
            // compares against DateTime.Now.Ticks.
            packNoel.LifeTime.StarTime = new DateTime(2017, 12, 24, 0, 0, 0).Ticks;
            packNoel.LifeTime.EndTime = new DateTime(2017, 12, 26, 0, 0, 0).Ticks;
            packNoel.HeroData = new MinimalHeroData {id = Hero.Data.HeroId.Santa, level = 30, star = 3 };
            // These item ids are given to the hero on purchase through SetItemsForHero.
            packNoel.HeroData.items = new List<int>()
            {
                100,
                105,
                104,
                103,
                102,
                101
            };

            packNoel.HeroData.skillLevel = new List<int>()
            {
                30,
                30,
                30,
                30
            };

            // Each bonus entry pairs an item id with an amount, and both are added to the
            // inventory on purchase.
            packNoel.ItemBonus = new List<ItemIdWithvalue>();
            packNoel.ItemBonus.Add(new ItemIdWithvalue{ItemId = 206, ItemValue = 100 });
            packNoel.ItemBonus.Add(new ItemIdWithvalue { ItemId = 195, ItemValue = 500000 });
            comboDataList.Add(packNoel);
        }
    }

    [System.Serializable]
    public class HeroPackTimeLimitItem : IShopItem
    {
        [SerializeField]
        private ComboId id;

        [SerializeField]
        private MinimalHeroData heroData;

        /// <summary>
        /// The discount as a percentage. The panel derives the pre-sale price as price / (100 -
        /// value) * 100.
        /// </summary>
        [SerializeField]
        private int saleOffValue;

        [SerializeField]
        private List<ItemIdWithvalue> itemBonus;

        [SerializeField]
        private TimeRange lifeTime;

        [SerializeField]
        private int buyTime;

        #region Properties
        public ComboId Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public MinimalHeroData HeroData
        {
            get
            {
                return heroData;
            }

            set
            {
                heroData = value;
            }
        }

        public int SaleOffValue
        {
            get
            {
                return saleOffValue;
            }

            set
            {
                saleOffValue = value;
            }
        }

        public List<ItemIdWithvalue> ItemBonus
        {
            get
            {
                return itemBonus;
            }

            set
            {
                itemBonus = value;
            }
        }

        public TimeRange LifeTime
        {
            get
            {
                return lifeTime;
            }

            set
            {
                lifeTime = value;
            }
        }

        public int BuyTime
        {
            get
            {
                return buyTime;
            }

            set
            {
                buyTime = value;
            }
        }
        #endregion

        /// <summary>
        /// Grants the bonus items, adds the hero, then assigns the item list by hero id once the
        /// hero exists. The final event lets listeners such as the pack button refresh.
        /// </summary>
        public void OnPurchaseCompleted()
        {
            Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.AddItemList(itemBonus, false);
            Common.Utilities.Singleton<Hero.Manager.HeroManager>.Instance.AddHero(heroData, true);
            Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.SetItemsForHero(heroData.id, heroData.items);
            UniRx.MessageBroker.Default.Publish(new HeroTimeLimitPurchasedEvent());
        }
    }
}
