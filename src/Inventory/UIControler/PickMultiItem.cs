using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using GameEvent;
using GameEvent.Events.Inventory;
using Inventory.Models;
using Models.Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace Inventory.UIControler
{
    // The items picked in the storage (to sell, or exp bottles to feed a hero).
    public class PickMultiItem : MonoBehaviour
    {
        [SerializeField] private GameObject pickPanel;
        [SerializeField] private Text textSelectedCount;

        private List<BaseItem> _selectedItemList = new List<BaseItem>();

        public List<BaseItem> SelectedItemList
        {
            get => _selectedItemList;
            set
            {
                _selectedItemList = value ?? new List<BaseItem>();
                OnChanged();
            }
        }

        public List<BaseItem> GetListExpItem()
        {
            return _selectedItemList.Where(item => item is ExpItem).ToList();
        }

        public void Reset()
        {
            SelectedItemList = new List<BaseItem>();
        }

        public void RefreshUi(StorageState state)
        {
            if (pickPanel != null) pickPanel.SetActive(state == StorageState.PickMultilItem);
        }

        public void AddItem(BaseItem item)
        {
            _selectedItemList.Add(item);
            OnChanged();
        }

        public void AddItem(BaseItem item, int page, int slotId)
        {
            AddItem(item);
        }

        public void RemoveItem(BaseItem item)
        {
            _selectedItemList.Remove(item);
            OnChanged();
        }

        public void RemoveItem(BaseItem item, int page, int slotId)
        {
            RemoveItem(item);
        }

        private void OnChanged()
        {
            if (textSelectedCount != null) textSelectedCount.text = _selectedItemList.Count.ToString();
            Singleton<EventDispatcher>.Instance.Dispatch(new ExpItemListChangeEvent());
        }
    }
}
