/*
 * Shows stored inventory items one page at a time in a fixed set of slot objects under
 * SlotContainer, and keeps those slots in step with inventory events. DisplayPage clears every
 * slot, then fills free slots with entries from itemList, starting at the page offset. Event
 * handlers such as OnItemAdded, OnItemValueChange and the equip callbacks update single slots,
 * found by item id or by GetFreeSlot. itemList is reloaded from InventoryManager after changes,
 * and GetItemListData filters it by the current StorageState. Selections made in slots go to
 * PickMultiItem together with the current page, and the sell and consume actions read that
 * selection.
 */
using System.Collections.Generic;
using Common.Utilities;
using GameConfigs;
using GameEvent;
using GameEvent.Events.Inventory;
using Inventory.Models;
using Managers.Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace Inventory.UIControler
{
    public class StorageUi : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so Instance is null before the first Awake and
        /// after destruction; with several objects, the last one awakened is the one returned.
        /// </summary>
        private static StorageUi _instance;
        [SerializeField]private Button btnAddSlot;
        [SerializeField]private Text textSlotNumber;
        /// <summary>
        /// Chooses which items GetItemListData loads; OnItemValueChange only changes slot contents
        /// while this is Normal.
        /// </summary>
        [SerializeField]private StorageState _currentState;
        [SerializeField]private PickMultiItem _pickMultiItem;
        
        
        public GameObject SlotContainer;
        
        public Text TextCurrentPage;
        
        private InventoryManager _inventoryManager;
        private EventDispatcher _eventDispatcher;
        /// <summary>
        /// Set by InitItemSlots to the number of slot children under SlotContainer.
        /// </summary>
        private int _maxSlotInPage;

        /// <summary>
        /// NextPage and PrePage keep it within 1..MAX_PAGE, and DisplayPage caps it at MAX_PAGE; it
        /// is passed to PickMultiItem with every selection.
        /// </summary>
        [SerializeField] private int _currentPage = 1;
        [SerializeField] static private int MAX_PAGE = 10;
        
        /// <summary>
        /// Slot objects in the child order of SlotContainer; an index into this list is the slot id
        /// that every lookup here returns.
        /// </summary>
        [SerializeField]private List<GameObject> _slotList = new List<GameObject>();
        /// <summary>
        /// Source entries for DisplayPage; AddItem and OnItemValueChange replace it with
        /// InventoryManager.Storage, and GetItemListData replaces it according to the state.
        /// </summary>
        private List<BaseItem> itemList = new List<BaseItem>();
        
        public static StorageUi Instance
        {
            get { return _instance; }
        }

        public PickMultiItem PickMultiItem
        {
            get => _pickMultiItem;
            set => _pickMultiItem = value;
        }

        public StorageState CurrentState
        {
            get => _currentState;
            set => _currentState = value;
        }

        /// <summary>
        /// The managers are cached here because OnEnable, which Unity runs after Awake, needs the
        /// dispatcher to register listeners; PickMultiItem is taken from the same GameObject.
        /// </summary>
        private void Awake()
        {
            _inventoryManager = InventoryManager.Instance;
            _eventDispatcher = EventDispatcher.Instance;
            _pickMultiItem = GetComponent<PickMultiItem>();
            _instance = this;
        }

        private void Start()
        {
            SetButtonListener();
        }


        private void OnDestroy()
        {
            _instance = null;
        }

        /// <summary>
        /// Paired with OnDisable, which removes the same two handlers.
        /// </summary>
        private void OnEnable()
        {
            _eventDispatcher.AddListener<ItemValueChangeEvent>(OnItemValueChange);
            _eventDispatcher.AddListener<ItemAddedEvent>(OnItemAdded);
        }

        private void OnDisable()
        {
            // Skips removal when no dispatcher was obtained in Awake.
            if (_eventDispatcher != null)
            {
                _eventDispatcher.RemoveListener<ItemValueChangeEvent>(OnItemValueChange);
                _eventDispatcher.RemoveListener<ItemAddedEvent>(OnItemAdded);
            }
        }

        /// <summary>
        /// The picked experience items are read and handed to InventoryManager before Reset clears
        /// the pick list.
        /// </summary>
        public void ConsumeExpItemSelected()
        {
            // reward exp for hero
            Managers.Inventory.InventoryManager.Instance.ConsumeItems(_pickMultiItem.GetListExpItem());
            _pickMultiItem.Reset();
        }

        private void SetButtonListener()
        {
        }


        private void ShowSellItemsPopup()
        {
            // Only raises a RequestSellItemListEvent that carries the current selection, for
            // whichever listener handles it.
            _eventDispatcher.Dispatch(new RequestSellItemListEvent(_pickMultiItem.SelectedItemList));
        }

        private void OnItemAdded(ItemAddedEvent @event)
        {
            // Goes through AddItem, which reuses the slot already showing this id or takes a free
            // one.
            AddItem(@event.Item);
        }

        /// <summary>
        /// Slots change only in Normal state: a positive value updates the count shown in the
        /// item's slot, and a value of zero or less empties that slot. itemList is refreshed in
        /// every state, so the next DisplayPage sees current storage.
        /// </summary>
        private void OnItemValueChange(ItemValueChangeEvent @event)
        {
            var slot = GetSlotOfItem(@event.Item.ItemId);
            if (_currentState == StorageState.Normal && slot >= 0)
            {
                if (@event.Item.ItemValue > 0)
                {
                    _slotList[slot].GetComponent<StorageSlotUi>().UpdateItemValue(@event.Item.ItemValue);
                }
                else
                {
                    _slotList[slot].GetComponent<StorageSlotUi>().Item = null;
                }
            }

            itemList = _inventoryManager.Storage;
            
        }

        

        private void InitItemSlots()
        {
            // The child index becomes the slot's SlotId, so slot ids match positions in _slotList.
            for (int i = 0; i < SlotContainer.transform.childCount; i++)
            {
                var go = SlotContainer.transform.GetChild(i).gameObject;
                go.GetComponent<StorageSlotUi>().SlotId = i;
                _slotList.Add(go);
            }

            _maxSlotInPage = _slotList.Count;
            _currentPage = 1;
        }

        /// <summary>
        /// The equipped item's slot is emptied once its value drops below 1; otherwise it is
        /// redrawn with the new data. The unequipped item goes back to the slot that already shows
        /// its id or, failing that, to the first free slot, and is not shown if no slot is free.
        /// </summary>
        public void OnItemEquiped(EquipItemEvent @event)
        {
            var itemEquiped = @event.ItemEquiped;
            var unequipItem = @event.ItemUnequiped;

            var slot = itemEquiped != null ? GetSlotOfItem(itemEquiped.ItemId) : -1;
            if (slot >= 0)
            {
                if (itemEquiped == null || itemEquiped.ItemValue < 1)
                {
                    _slotList[slot].GetComponent<StorageSlotUi>().Item = null;
                }
                else
                {
                    _slotList[slot].GetComponent<StorageSlotUi>().Item = itemEquiped;
                }
            }

            if (unequipItem != null)
            {
                
                //set again
                slot = GetSlotOfItem(unequipItem.ItemId);
                if (slot < 0)
                {
                    slot = GetFreeSlot();
                    if (slot >= 0)
                    {
                        _slotList[slot].GetComponent<StorageSlotUi>().Item = unequipItem;
                    }
                }
                else
                {
                    _slotList[slot].GetComponent<StorageSlotUi>().Item = unequipItem;
                }
            }
        }

        /// <summary>
        /// Same placement rule as the unequip half of OnItemEquiped: the slot with the same id
        /// first, then the first free slot, and nothing if no slot is free.
        /// </summary>
        public void OnItemUnequiped(ItemUnequipedEvent @event)
        {
            var slot = GetSlotOfItem(@event.UnequipedItem.ItemId);
            if (slot < 0)
            {
                slot = GetFreeSlot();
                if (slot >= 0)
                {
                    _slotList[slot].GetComponent<StorageSlotUi>().Item = @event.UnequipedItem;
                }
            }
            else
            {
                _slotList[slot].GetComponent<StorageSlotUi>().Item = @event.UnequipedItem;
            }
        }


        /// <summary>
        /// Only touches a slot that already shows the item's id; a value of zero or less empties
        /// it, and a positive value redraws it with the passed item.
        /// </summary>
        public void OnItemConsum(BaseItem item, BaseItem reItem)
        {
            var slot = GetSlotOfItem(item.ItemId);

            if (slot >= 0)
            {
                var gObj = _slotList[slot];
                if (item.ItemValue > 0)
                {
                    gObj.GetComponent<StorageSlotUi>().Item = item;
                }
                else
                {
                    gObj.GetComponent<StorageSlotUi>().Item = null;
                }
            }
        }

        /**
         *  Get slot with item have itemId
         */
        private int GetSlotOfItem(int itemId)
        {
            // Linear scan in slot order, so with duplicate ids the lowest index wins; -1 means no
            // slot on the displayed page shows this id.
            for (int i = 0; i < _slotList.Count; i++)
            {
                var slot = _slotList[i];
                if (slot.GetComponent<StorageSlotUi>().Item != null &&
                    slot.GetComponent<StorageSlotUi>().Item.ItemId == itemId)
                {
                    return i;
                }
            }

            // slot not found
            return -1;
        }

        /// <summary>
        /// Keeps one slot per item id: a slot with the same id is overwritten, and otherwise the
        /// first free slot is used; if there is neither, the item is not displayed, but itemList is
        /// still refreshed.
        /// </summary>
        private void AddItem(BaseItem item)
        {
            int slot = GetSlotOfItem(item.ItemId);
            if (slot < 0)
            {
                slot = GetFreeSlot();
            }

            if (slot >= 0)
            {
                var slotObj = _slotList[slot];
                var storageSlotUi = slotObj.GetComponent<StorageSlotUi>();
                storageSlotUi.Item = item;
            }

            itemList = _inventoryManager.Storage;
        }

        /// <summary>
        /// A slot counts as free only when it holds no item and its item GameObject is inactive in
        /// the hierarchy; the lowest such index is returned, or -1.
        /// </summary>
        private int GetFreeSlot()
        {
            for (int i = 0; i < _slotList.Count; i++)
            {
                var slot = _slotList[i];
                if (slot.GetComponent<StorageSlotUi>().Item == null && !slot.GetComponent<StorageSlotUi>().ItemGameObject.activeInHierarchy)
                {
                    return i;
                }
            }

            // slot not found
            return -1;
        }

        /// <summary>
        /// Nulls the Item of every slot; DisplayPage calls this before refilling.
        /// </summary>
        private void ClearSlots()
        {
            for (int i = 0; i < _slotList.Count; i++)
            {
                var slot = _slotList[i];
                slot.GetComponent<StorageSlotUi>().Item = null;
            }
        }


        /// <summary>
        /// Clears the selection mark on every slot; DisplayPage calls this before drawing a page.
        /// </summary>
        public void ClearAllSlotMark()
        {
            for (int i = 0; i < _slotList.Count; i++)
            {
                var slot = _slotList[i];
                slot.GetComponent<StorageSlotUi>().ClearMark();
            }
        }

        /// <summary>
        /// NextPage and PrePage only move the counter within 1..MAX_PAGE; the slots are redrawn
        /// only when DisplayPage runs.
        /// </summary>
        public void NextPage()
        {
            if (_currentPage < MAX_PAGE)
            {
                _currentPage++;
            }
        }

        public void PrePage()
        {
            if (_currentPage > 1)
            {
                _currentPage--;
            }
        }

        private void CheckButtonState()
        {
        }

        /// <summary>
        /// Marks and slots are cleared first, so the fill loop can take slots from the start, and
        /// items from firstItem onward are then placed until no free slot remains. For example,
        /// with INVENTORY_SLOT_PER_PAGE at 20, page 3 gives firstItem 40, so items 40 onward fill
        /// the slots; if itemList holds 40 or fewer entries, the page stays empty.
        /// </summary>
        public void DisplayPage(int page)
        {
            _currentPage = page;
            if (_currentPage > MAX_PAGE)
            {
                _currentPage = MAX_PAGE;
            }

            CheckButtonState();
            HandleTextPage();
            ClearAllSlotMark();
            ClearSlots();
            int firstItem = (page - 1) * GameConfigManager.Instance.GetValue().INVENTORY_SLOT_PER_PAGE;
            var itemCount = itemList.Count;

            if (itemCount == 0 || itemCount <= firstItem)
            {
                return;
            }

            for (int i = firstItem; i < itemCount; ++i)
            {
                // Each entry goes in through GetCopy, and IsEquiped is cleared on what GetCopy
                // returns, not on itemList[i].
                var newItem = itemList[i].GetCopy();
                newItem.IsEquiped = false;
                var freeSlotId = GetFreeSlot();
                if (freeSlotId >= 0)
                {
                    var slot = _slotList[freeSlotId];
                    var slotUi = slot.GetComponent<StorageSlotUi>();
                    slotUi.Item = newItem;
                }
                else
                {
                    // Stops at the first item that finds no free slot, and the remaining items are
                    // not placed.
                    break;
                }
            }
        }

        /// <summary>
        /// Writes "current/max", e.g. "3/10" when _currentPage is 3 and MAX_PAGE is 10.
        /// </summary>
        private void HandleTextPage()
        {
            TextCurrentPage.text = string.Format("{0}/{1}", _currentPage, MAX_PAGE);
        }

        /// <summary>
        /// Passes _currentPage to PickMultiItem along with the item and slot id.
        /// </summary>
        public void AddItemSelected(BaseItem item, int slotid)
        {
            _pickMultiItem.AddItem(item, _currentPage, slotid);
        }

        public void RemoveItemSelected(BaseItem item, int slotId)
        {
            _pickMultiItem.RemoveItem(item, _currentPage, slotId);
        }

        /// <summary>
        /// Normal loads all of storage, LevelUp loads hero experience items with stacks split into
        /// single units, and Upgrade loads hero upgrade items; any other state leaves itemList as
        /// it was.
        /// </summary>
        private void GetItemListData()
        {
            if (_currentState == StorageState.Normal)
            {
                itemList = _inventoryManager.Storage;
            }
            else if (_currentState == StorageState.LevelUp)
            {
                var tmp = new List<BaseItem>();
                itemList = _inventoryManager.GetItemListByType(ItemType.HeroExpItem);
                for (int i = 0; i < itemList.Count; i++)
                {
                    var itemCount = itemList[i].ItemValue;
                    // A stack of 3 has its ItemValue set to 1 and the same object is added three
                    // times, giving three one-unit entries that all refer to it.
                    if (itemCount > 1)
                    {
                        itemList[i].ItemValue = 1;
                        for (int j = 0; j < itemCount; j++)
                        {
                            tmp.Add(itemList[i]);
                        }
                    }
                    else
                    {
                        tmp.Add(itemList[i]);
                    }
                }

                itemList = tmp;
            }
            else if (_currentState == StorageState.Upgrade)
            {
                itemList = _inventoryManager.GetItemListByType(ItemType.HeroUpgardeItem);
            }
        }
    }
}
