/*
 * Fills the special shop list with one card per pack from the SpecialItemData asset. Awake gathers
 * the cards already under the container and defers Refresh by one frame. Refresh spawns cards for
 * packs that lack one, shows and fills one card per pack with the player's buy count, and updates
 * the horizontal scroll size. RefreshBuyCount, called by the detail popup after a purchase,
 * refills the same cards using the playerResources that Refresh cached.
 */
namespace Scene_Main_Menu.Special_Shop.Special
{
    using System;
    using Common.Utilities;
    using Data;
    using Database;
    using GameEvent;
    using PlayerData;
    using UIControlder;
    using UniRx;
    using UnityEngine;
    using System.Collections.Generic;

    public class SpecialPanelUiHandler : MonoBehaviour
    {
        [SerializeField]
        private SpecialItemData data;

        [SerializeField]
        private RectTransform container;

        [SerializeField]
        private GameObject itemPrefab;

        [SerializeField]
        private UpdateScrollSize updateScrollSize;

        private PlayerResources playerResources;

        private List<SpecialItemUiHandler> itemUiList = new List<SpecialItemUiHandler>();

        // Use this for initialization
        private void Awake()
        {
            itemUiList = container.GetListComponent<SpecialItemUiHandler>();
            // AddTo(this) ties the one-frame timer subscription to this object's lifetime.
            Observable.TimerFrame(1).Subscribe(l => this.Refresh()).AddTo(this);
        }

        private void Refresh()
        {
            playerResources = Singleton<DatabaseManager>.Instance.PlayerDatabaseManager.PlayerResources;

            var packList = this.data.PackList;
            var size = packList.Count;
            var currentSize = this.itemUiList.Count;
            // New cards are spawned only when there are more packs than cards; otherwise all cards
            // are hidden first, so the surplus ones stay hidden after the fill loop.
            if (size > currentSize)
            {
                for (int i = 0, count = size - currentSize; i < count; i++)
                {
                    this.itemUiList.Add(this.AddUiItem());
                }
            }
            else
            {
                this.Clear();
            }

            for (int i = 0; i < size; i++)
            {
                this.itemUiList[i].gameObject.SetActive(true);
                this.itemUiList[i].Refresh(packList[i], playerResources.GetPackageBuyCount(packList[i].packId));
            }

            updateScrollSize.UpdateHorizontalLayout();
        }

        /// <summary>
        /// Relies on Refresh having run, because playerResources is only assigned there.
        /// </summary>
        public void RefreshBuyCount()
        {
            for (int i = 0; i < this.data.PackList.Count; i++)
            {
                this.itemUiList[i].Refresh(this.data.PackList[i], playerResources.GetPackageBuyCount(this.data.PackList[i].packId));
            }
        }

        private void Clear()
        {
            for (int i = 0; i < this.itemUiList.Count; i++)
            {
                this.itemUiList[i].gameObject.SetActive(false);
            }
        }

        private SpecialItemUiHandler AddUiItem()
        {
            var item = TrashMan.spawn(this.itemPrefab);
            var rectItem = item.transform.rectTransform();
            rectItem.SetParentAndResetTransform(this.container);
            // Scale is forced to one after reparenting under the container.
            rectItem.localScale = Vector3.one;

            return item.GetComponent<SpecialItemUiHandler>();
        }
    }

}
