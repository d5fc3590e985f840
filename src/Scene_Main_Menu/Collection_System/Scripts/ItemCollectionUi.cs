/*
 * Grid slot in the item collection. On click it publishes an ItemClickEvent with its item and its
 * index, but only when the slot holds an item.
 */
using Assets.Scripts.Inventory.UIControler;
using Inventory.Models;
using UniRx;
using UnityEngine;

namespace Scene_Main_Menu.Collection_System.Scripts
{
    public class ItemCollectionUi: IconClickable
    {
        /// <summary>
        /// Absolute position of this slot's item in the current tab list, written by the panel
        /// handler on each page refresh.
        /// </summary>
        [HideInInspector]
        public int index;

        protected override void OnItemClick()
        {
            if (Item != null)
            {
                MessageBroker.Default.Publish(new GameEvent.Events.ItemClickEvent
                {
                    Item = Item,
                    SlotId = index,
                });
            }
        }
    }
}
