/*
 * Names the modes the inventory storage screen can be in, from normal browsing to picking several
 * items, leveling up, upgrading and clearing the selection.
 */
using Hero.Models;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using Datas;
using Inventory.Models;
using Inventory.UIControler.HeroInformationPopup;
using MainMenu.Controler;
using Random = UnityEngine.Random;
using Sherbert.Framework.Binding;
using Sherbert.Framework.Generic;
using Sherbert.Framework.Generic.Extensions;
using Sherbert.Framework.PoolManager;
using AudioController;
using Firebase.Analytics;
using Firebase;
using Firebase.Database;
using InGame.Controller;
using TimeHelpers;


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
