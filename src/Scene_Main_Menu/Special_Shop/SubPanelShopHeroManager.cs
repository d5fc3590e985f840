/*
 * Builds the hero shop's scrolling list of SlotItemHeroShop slots from ShopHeroData. Awake
 * collects the slots already under container and caches the managers. Each OnEnable subscribes to
 * AddHeroEvent and calls Refresh, and OnDisable unsubscribes. Refresh turns each data entry into a
 * BaseHero, fills slots and sizes the content to the slot count. An AddHeroEvent disables buying
 * in the matching slot and recomputes the width from the active children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using Database;
using DG.Tweening;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events;
using GameEvent.Events.Hero;
using Hero.Data;
using Hero.Manager;
using Hero.Models;
using Scene_Main_Menu.Special_Shop.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Scene_Main_Menu.Special_Shop
{
    public class SubPanelShopHeroManager : MonoBehaviour
    {
        [SerializeField] private RectTransform contentItem;
        [SerializeField] private Transform container;
        [SerializeField] private ShopHeroData data;
        [SerializeField] private GameObject itemPrefab;
        private HeroManager _heroManager;
        private HeroDatabaseManager heroDatabaseManager;
        private EventDispatcher eventDispatcher;

        private ReactiveCollection<SlotItemHeroShop> heroSlots =
            new ReactiveCollection<SlotItemHeroShop>();

        [SerializeField] private float sizeOfAnElement = 150f;
        
        private void Awake()
        {
            heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            _heroManager = Singleton<HeroManager>.Instance;
            // Starts from the slots already placed under container, so Refresh spawns only the
            // ones still missing.
            heroSlots = container.GetListComponent<SlotItemHeroShop>().ToReactiveCollection();
            eventDispatcher = Singleton<EventDispatcher>.Instance;
        }

        private void OnEnable()
        {
            eventDispatcher.AddListener<AddHeroEvent>(UpdateVisualLayoutOnDataChanged);
            Refresh();
        }

        private void OnDisable()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<AddHeroEvent>(UpdateVisualLayoutOnDataChanged);
            }
        }

        void UpdateVisualLayoutOnDataChanged(AddHeroEvent @event)
        {
            RemoveHero(@event.HeroId);
        }

        void Refresh()
        {
            var count = 0;
            var allBaseHeroDictionary = heroDatabaseManager.AllHero;
            var heroItemList = data.HeroItemList;
            var heroItemConverted = new List<BaseHero>();
            for (var i = 0; i < heroItemList.Count; i++)
            {
                heroItemConverted.Add(heroDatabaseManager.GetHero(heroItemList[i].id,
                    heroItemList[i].heroStar, heroItemList[i].heroLevel, null,
                    heroItemList[i].skillLevel));
            }

            // Slots are spawned and filled only when there are more heroes than slots. When the
            // counts already match, as on a later enable, slot contents and Active states are left
            // untouched.
            var realConvertedHeroesCount = heroItemConverted.Count;
            if (realConvertedHeroesCount > heroSlots.Count)
            {
                var rangeNum =
                    heroItemConverted.Count - heroSlots.Count;
                for (var i = 0; i < rangeNum; i++)
                {
                    heroSlots.Add(AddItem());
                }

                for (var i = 0; i < realConvertedHeroesCount; i++)
                {
                    var slotHero = heroSlots[i];
                    // A hero above 5 stars leaves its slot inactive, as AddItem spawned it, yet
                    // the slot still counts toward the width below.
                    if (heroItemConverted[i].HeroStar <= 5)
                    {
                        slotHero.gameObject.SetActive(true);
                        slotHero.Hero = heroItemConverted[i];
                        slotHero.Item = data.GetHeroItem(slotHero.Hero.HeroId);
                        // Buying is enabled only for heroes the player does not own yet.
                        slotHero.Active = !_heroManager.IsContainHero(heroItemConverted[i].HeroId);
                    }

                    count++;
                }
            }

            // Update size of content CONTAINTER
            contentItem.sizeDelta =
                new Vector2(sizeOfAnElement * heroSlots.Count, contentItem.sizeDelta.y);
            // The width set just before is sizeOfAnElement times all slots, hidden ones included:
            // 4 slots at 150 give 600.
            contentItem.gameObject.SetActive(true);
        }

        /// <summary>
        /// Matching slots only lose their buy button and stay visible.
        /// </summary>
        private void RemoveHero(HeroId id)
        {
            for (var i = 0; i < heroSlots.Count; i++)
            {
                if (heroSlots[i].Hero != null && heroSlots[i].Hero.HeroId == id)
                {
                    heroSlots[i].Active = false;
                }
            }

            // Width is one element less than the active children: 5 active children at 150 give
            // 750 - 150 = 600.
            contentItem.sizeDelta =
                new Vector2(sizeOfAnElement * contentItem.ActiveChildCount() - sizeOfAnElement, contentItem.sizeDelta.y);
        }

        /// <summary>
        /// New slots are parented to container at unit scale and left inactive; Refresh activates
        /// those it fills.
        /// </summary>
        private SlotItemHeroShop AddItem()
        {
            var slot = TrashMan.spawn(itemPrefab);
            slot.transform.SetParent(container);
            slot.transform.localScale = new Vector3(1f, 1f, 1f);
            slot.SetActive(false);
            return slot.GetComponent<SlotItemHeroShop>();
        }
    }
}
