/*
 * Serializable exchange recipe: materials to spend, items and an optional hero to receive, and a
 * per-player claim limit, on top of the Id and craft cost it inherits from Receipt. It only hands
 * out rewards; CollectItemEventManager checks eligibility and spends the materials and cost.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.NewPlayerReward;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Common;
using GameEvent.Events.Reward;
using DradaNo.Base;
using Hero.Manager;
using Hero.Models;
using Managers.Inventory;
using Scene_Main_Menu.Special_Shop.Data;
using UniRx;
using UnityEngine;

namespace GDradaNo.ColleciIteamEvent.Models
{
    [Serializable]
    public class ExchangeRewardReceipt : Receipt
        , IRewardItem
    {
        [SerializeField] List<ItemIdWithvalue> materialList;
        [SerializeField] private List<ItemIdWithvalue> itemsCrafted;
        [SerializeField] MinimalHeroData heroCrafted;
        [SerializeField] private int claimCount;

        public int ClaimCount => claimCount;

        public List<ItemIdWithvalue> ItemsCrafted => itemsCrafted;

        public MinimalHeroData HeroCrafted => heroCrafted;

        public List<ItemIdWithvalue> MaterialList => materialList;

        /// <summary>
        /// Grants items and shows their popup only when the crafted list is non-empty. It adds the
        /// hero and shows its popup only when one is set to an id other than None. A single receipt
        /// may grant both.
        /// </summary>
        public void OnClaimReward()
        {
            Debug.Log("Nhan phan thuong: " + Id);
            if (itemsCrafted != null && itemsCrafted.Count > 0)
            {
                InventoryManager.Instance.AddItemList(itemsCrafted, false);
                MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event(itemsCrafted, false));
            }

            if (heroCrafted != null && heroCrafted.id != Hero.Data.HeroId.None)
            {
                HeroManager.Instance.AddHero(heroCrafted.id, heroCrafted.star, heroCrafted.level, heroCrafted.skillLevel, false);
                EventDispatcherPortal.Dispatch(new ShowPopupHero(heroCrafted.id, heroCrafted.star, heroCrafted.level));
            }
        }
    }
}
