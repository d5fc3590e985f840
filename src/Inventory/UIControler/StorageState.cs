/*
 * Names the modes the inventory storage screen can be in, from normal browsing to picking several
 * items, leveling up, upgrading and clearing the selection.
 */
using Hero.Models;
using UnityEngine;
using UnityEngine.UI;
using System;
using Inventory.Models;
using Random = UnityEngine.Random;
using Firebase;
using Firebase.Database;


namespace Inventory.UIControler
{
    public enum StorageState
    {
        /// <summary>
        /// Normal is value 0, so a freshly created StorageState starts here.
        /// </summary>
        Normal,
        PickMultilItem,
        LevelUp,
        Upgrade,
        ClearSelectedItem,
    }
}
