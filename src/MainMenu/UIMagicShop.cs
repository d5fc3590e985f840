/*
 * Describes magic-shop offers: an item and its count, the price and the resource paid, and
 * per-slot state tying an offer to its database index.
 */
using System;
using GameEvent.Events;
using Inventory.Models;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace MainMenu
{
    [System.Serializable]
    public struct MagicShopItem
    {
        public int itemID;
        public int itemCount;

        public int priceID;
        public int priceValue;
        public PlayerResourceType resourceType;
        public bool isSold;

    }
    
    [System.Serializable]
    public struct MagicShopItemState
    {
        public int itemIndexInDatabase;
        public MagicShopItem item;
        /// <summary>
        /// This flag is separate from item.isSold; because structs copy by value, changing one
        /// leaves the other as it was.
        /// </summary>
        public bool isSold;
    }
}
