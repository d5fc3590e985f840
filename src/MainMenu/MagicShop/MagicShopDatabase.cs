/*
 * Builds the six items the magic shop offers from tables set in the inspector, with one random
 * pick per slot, and holds the refresh limits and price that the shop manager and controller read.
 * SelectItemToSell asks each slot for one item in a fixed order. Index 0 is always the free item,
 * 1 is stamina or power, 2 is one fixed item, 3 and 4 are star-rated equipment, and 5 is an exp
 * potion from a randomly chosen potion table. Counts come from float ranges widened by one and
 * truncated to int. Prices are the count times a per-unit price, except in the free slot, where
 * the price is zero.
 */
using UnityEngine;
using Database;
using Inventory.Models;
using System;
namespace MainMenu.MagicShop
{
    public class MagicShopDatabase : ScriptableObject
    {
        /// <summary>
        /// Resource ID whose balance pays for a gem refresh; the controller turns it into a
        /// resource type with GetResourceType before checking and charging RefreshPrice.
        /// </summary>
        [SerializeField, Tooltip("ID mệnh giá refresh")] private int refreshPriceID = 196;
        [SerializeField, Tooltip("Giá Gem làm mới shop")] private int refreshPrice = 10;
        /// <summary>
        /// MagicShopData.SetRefreshMoment divides by this value, so it must be at least 1; each
        /// timed refresh window starts at an hour that is a multiple of it.
        /// </summary>
        [SerializeField, Tooltip("Số giờ giãn cách mỗi lần làm mới")] private int delayHourToRefresh = 1;
        /// <summary>
        /// The manager allows a paid refresh only while the day's counter is below this value, so
        /// 10 permits ten refreshes per day.
        /// </summary>
        [SerializeField, Tooltip("Số lần làm mới tối đa bằng Gem")] private int maxRefreshTime = 10;
        [SerializeField, Header("Free Item"), Space(20)] private MagicShop1stSlot firstSlot = new MagicShop1stSlot();
        [SerializeField, Header("Stamina & Power")] private MagicShop2ndSlot secondSlot = new MagicShop2ndSlot();
        [SerializeField, Header("Mảnh ghép hero")] private MagicShopHeroPieceSlot thirdSlot = new MagicShopHeroPieceSlot();
        [SerializeField, Header("Item 1-3 sao")] private MagicShopStarEquipmentSlot fourthSlot = new MagicShopStarEquipmentSlot();
        [SerializeField, Header("Item 4-6 sao")] private MagicShopStarEquipmentSlot fifthSlot = new MagicShopStarEquipmentSlot();
        /// <summary>
        /// Starts empty, but SelectItemToSell indexes it at a random position, so at least one
        /// entry must be configured or the indexing throws.
        /// </summary>
        [SerializeField, Header("Exp Potion")] private MagicShopExpPotionSlot[] sixthSlot = new MagicShopExpPotionSlot[0];
        
        public int RefreshPriceID => refreshPriceID;
        public int RefreshPrice => refreshPrice;
        public int MaxRefreshTime => maxRefreshTime;
        public int DelayHourToRefresh => delayHourToRefresh;

        /// <summary>
        /// Returns a new array on each call. The manager stores it in MagicShopData, and the
        /// controller maps its indices directly onto its slot UI elements, so the order here
        /// decides which slot shows what.
        /// </summary>
        public MagicShopItem[] SelectItemToSell()
        {
            MagicShopItem[] sellingItems = new MagicShopItem[6];

            sellingItems[0] = firstSlot.GetRamdomItem();

            sellingItems[1] = secondSlot.GetRamdomItem();

            sellingItems[2] = thirdSlot.GetRamdomItem();

            sellingItems[3] = fourthSlot.GetRamdomItem();

            sellingItems[4] = fifthSlot.GetRamdomItem();

            // The int overload of Random.Range excludes the upper bound, so any table index from 0
            // to Length - 1 can be picked.
            sellingItems[5] = sixthSlot[UnityEngine.Random.Range(0, sixthSlot.Length)].GetRamdomItem();

            return sellingItems;
        }
    }



    #region 6 slot items define
    /// <summary>
    /// Free slot: picks one of three categories with equal odds, then one entry from that
    /// category's array; all three arrays must be non-empty or the indexing throws.
    /// </summary>
    [Serializable]
    public struct MagicShop1stSlot
    {
        [Tooltip("Mỗi element gồm RewardID là ID của Resource, số lượng nằm trong khoảng CountRange. RewardValue không dùng"), Space(5)]
        public RewardAndGiftStruct[] resource;
        [Tooltip("Mỗi element gồm RewardID là cấp sao của item, số lượng nằm trong khoảng CountRange. RewardValue không dùng"), Space(5)]
        public RewardAndGiftStruct[] equipment;
        [Tooltip("Mỗi element gồm ID của loại exp, số lượng nằm trong khoảng CountRange. RewardValue không dùng"), Space(5)]
        public RewardAndGiftStruct[] expPotion;

        public MagicShopItem GetRamdomItem()
        {
            MagicShopItem item = new MagicShopItem();
            // The int overload returns only 0, 1 or 2, so the default branch is never reached.
            switch (UnityEngine.Random.Range(0,3))
            {
                case 0:
                    {
                        RewardAndGiftStruct resource = this.resource[UnityEngine.Random.Range(0, this.resource.Length)];
                        item.itemID = resource.rewardID;
                        // The float overload is given the upper bound plus one and the result is
                        // truncated. For example, countRange (2, 5) draws from 2 to 6, and values
                        // below 6 truncate to 2, 3, 4 or 5.
                        item.itemCount = (int)UnityEngine.Random.Range(resource.countRange.x, resource.countRange.y + 1);
                        break;
                    }
                case 1:
                    {
                        RewardAndGiftStruct expPotion = this.expPotion[UnityEngine.Random.Range(0, this.expPotion.Length)];
                        item.itemID = expPotion.rewardID;
                        item.itemCount = (int)UnityEngine.Random.Range(expPotion.countRange.x, expPotion.countRange.y + 1);
                        break;
                    }
                case 2:
                    {
                        RewardAndGiftStruct equipment = this.equipment[UnityEngine.Random.Range(0, this.equipment.Length)];
                        // Here rewardID is a star level, not an item ID; GetItemByStar turns it
                        // into the item ID that is sold.
                        item.itemID = DatabaseManager.Instance.ItemDatabaseManager.GetItemByStar(equipment.rewardID);
                        item.itemCount = (int)UnityEngine.Random.Range(equipment.countRange.x, equipment.countRange.y + 1);
                        break;
                    }
                default:
                    break;
            }

            // tạm gán cho mỗi bị là Gem và cost = 0
            item.priceID = 195;
            item.priceValue = 0;
            return item;
        }

    }

    /// <summary>
    /// Chooses stamina or power with equal odds; both are priced in the single currency priceID.
    /// </summary>
    [Serializable]
    public struct MagicShop2ndSlot
    {
        [Tooltip("ID mệnh giá")] public int priceID;

        [Space(10)] public int staminaID;
        public Vector2 staminaRange;
        [Tooltip("Số tiền của mệnh giá để mua 1 Stamina")]public int staminaPrice;

        [Space(10)]
        public int powerID;
        public Vector2 powerRange;
        [Tooltip("Số tiền của mệnh giá để mua 1 Power")]public int powerPrice;

        public MagicShopItem GetRamdomItem()
        {
            MagicShopItem item = new MagicShopItem();
            item.priceID = priceID;
            switch (UnityEngine.Random.Range(0, 2))
            {
                case 0:
                    item.itemID = staminaID;
                    item.itemCount = (int)UnityEngine.Random.Range(staminaRange.x, staminaRange.y + 1);
                    // The total scales with the rolled count: 3 stamina at staminaPrice 5 costs
                    // 15.
                    item.priceValue = item.itemCount * staminaPrice;
                    break;
                case 1:
                    item.itemID = powerID;
                    item.itemCount = (int)UnityEngine.Random.Range(powerRange.x, powerRange.y + 1);
                    item.priceValue = item.itemCount * powerPrice;
                    break;
            }
            return item;
        }
    }

    /// <summary>
    /// Always offers the same itemID; only the count, and with it the total price, varies.
    /// </summary>
    [Serializable]
    public struct MagicShopHeroPieceSlot
    {
        public int itemID;
        public Vector2 itemCountRange;
        [Tooltip("ID mệnh giá")] public int priceID;
        [Tooltip("Giá bán cho mỗi đơn vị")] public int pricePerItem;

        public MagicShopItem GetRamdomItem()
        {
            MagicShopItem item = new MagicShopItem();
            item.itemID = itemID;
            item.itemCount = (int)UnityEngine.Random.Range(itemCountRange.x, itemCountRange.y + 1);
            item.priceValue = item.itemCount * pricePerItem;
            item.priceID = priceID;
            return item;
        }
    }

    /// <summary>
    /// Used for both equipment slots. In each entry, rewardID is a star level and rewardValue is
    /// the per-unit price, so an entry (rewardID 2, rewardValue 4) that rolls a count of 3 sells
    /// three of a 2-star item for 12.
    /// </summary>
    [Serializable]
    public struct MagicShopStarEquipmentSlot
    {
        [Tooltip("Id Mệnh giá")] public int priceID;
        [Space(10), Tooltip("Mỗi element gồm RewardID là cấp sao của item, số lượng nằm trong khoảng CountRange. RewardValue là giá tiền mỗi đơn vị")]
        public RewardAndGiftStruct[] equipment;

        public MagicShopItem GetRamdomItem()
        {
            MagicShopItem item = new MagicShopItem();
            RewardAndGiftStruct equipment = this.equipment[UnityEngine.Random.Range(0, this.equipment.Length)];
            item.itemID = DatabaseManager.Instance.ItemDatabaseManager.GetItemByStar(equipment.rewardID);
            item.itemCount = (int)UnityEngine.Random.Range(equipment.countRange.x, equipment.countRange.y + 1);
            item.priceValue = item.itemCount * equipment.rewardValue;
            item.priceID = priceID;
            return item;
        }
    }

    [Serializable]
    public struct MagicShop46StarEquipmentSlot
    {
        public Vector2 itemCountRange;
        [Tooltip("ID mệnh giá")] public int priceID;
        [Tooltip("Giá bán cho mỗi item 4 sao")] public int pricePer4StarItem;
        [Tooltip("Giá bán cho mỗi item 5 sao")] public int pricePer5StarItem;
        [Tooltip("Giá bán cho mỗi item 6 sao")] public int pricePer6StarItem;

        public MagicShopItem GetRamdomItem()
        {
            return new MagicShopItem();
        }
    }

    /// <summary>
    /// One potion table. SelectItemToSell first picks a table at random, then this method rolls the
    /// count and multiplies it by pricePerUnit.
    /// </summary>
    [Serializable]
    public struct MagicShopExpPotionSlot
    {
        public int expPotionID;
        public Vector2 itemCountRange;
        [Tooltip("Mệnh giá")] public int priceID;
        [Tooltip("Giá bán")] public int pricePerUnit;

        public MagicShopItem GetRamdomItem()
        {
            MagicShopItem item = new MagicShopItem();
            item.itemID = expPotionID;
            item.itemCount = (int)UnityEngine.Random.Range(itemCountRange.x, itemCountRange.y + 1);
            item.priceID = priceID;
            item.priceValue = pricePerUnit * item.itemCount;
            return item;
        }
    }
    #endregion
}
