/*
 * Describes magic-shop offers: an item and its count, the price and the resource paid, and
 * per-slot state tying an offer to its database index.
 */
using System;
using AudioController;
using Data.PlayerData;
using GameEvent.Events;
using Inventory.Models;
using MainMenu.Controler;
using SharedPool;
using Sherbert.Framework.Binding;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Sherbert.Framework.Generic;
using InGame.SaveData;
using Firebase.Analytics;
using Datas;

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
