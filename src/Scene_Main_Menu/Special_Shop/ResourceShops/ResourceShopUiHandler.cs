/*
 * Fills a horizontal row of ResourceCardUi cards from the gold, gem or stamina shop data. Cards
 * are reused across calls: only missing ones are added, surplus ones are hidden, and the scroll
 * size is recalculated at the end.
 */
using System.Collections.Generic;
using Common.Utilities;
using GameEvent.Events;
using Inventory.LogicManger;
using PlayerData;
using UIControlder;
using UnityEngine;

namespace Scene_Main_Menu.Special_Shop.ResourceShops
{
    public class ResourceShopUiHandler : MonoBehaviour
    {
        [SerializeField] private ResourceShopData gemData;

        [SerializeField] private ResourceShopData goldData;

        [SerializeField] private ResourceShopData staminaData;

        [SerializeField] private GameObject cardPrefab;

        [SerializeField] private RectTransform cardContainer;

        [SerializeField] private UpdateScrollSize updateScrollSize;

        private ResourceShopData currentShopData;

        private List<ResourceCardUi> cardUiList = new List<ResourceCardUi>();
       
        /// <summary>
        /// Any type other than Gold, Gem or Stamina returns at once, leaving the previous cards as
        /// they were.
        /// </summary>
        public void Refresh(PlayerResourceType type)
        {
            switch (type)
            {
                case PlayerResourceType.Gold:
                    currentShopData = goldData;
                    break;
                case PlayerResourceType.Gem:
                    currentShopData = gemData;
                    break;
                case PlayerResourceType.Stamina:
                    currentShopData = staminaData;
                    break;
                default:
                    return;
            }

            var listNewUiList = new List<ResourceCardUi>();
            
            // cardUiList only grows: cards returned here are appended, and none are ever removed.
            TrashMan.AddMissingItemToList(cardUiList.Count, currentShopData.Data.Count,
                cardPrefab, cardContainer, out listNewUiList);
            
            cardUiList.AddRange(listNewUiList);

            // Copied before Reverse so the asset's own list keeps its order; the last Data entry
            // lands in the first card.
            var tempList = new List<ResourceShopItem>(currentShopData.Data);
            tempList.Reverse();
            var count = tempList.Count;
            for (int i = 0; i < cardUiList.Count; i++)
            {
                if (i < count)
                {
                    cardUiList[i].ItemData = tempList[i];
                    cardUiList[i].Refresh();
                }
                // E.g. 6 cards and 4 items: cards 0–3 get new data and are shown, cards 4–5 are
                // hidden and keep their old ItemData.
                cardUiList[i].gameObject.SetActive(i < count);
            }
        
            updateScrollSize.UpdateHorizontalLayout();
        }
    }
}
