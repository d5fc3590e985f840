/*
 * Runs a paged storage grid whose slots are the StorageSlotUi children of itemContainer. Awake
 * numbers the slots, derives slots per page and the page cap, and builds selectedSlotId, so it
 * must run before any refresh. Dispatcher and MessageBroker handlers added in OnEnable mostly end
 * in RefreshCurrentPage. That method loads items according to _currentState, fills the current
 * page's slots and restores marks from selectedSlotId. Selection is tracked twice: per page and
 * slot in selectedSlotId, and as items in the PickMultiItem component, which the multipick, clear
 * and state-change handlers update together.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Common.Utilities;
using GameConfigs;
using PlayerData;
using UnityEngine.UI;
using Inventory.Models;
using UniRx;
using GameEvent;
using GameEvent.Events;
using System.Linq;
using GameEvent.Events.Hero;
using GameEvent.Events.Inventory;
using GameEvent.Events.Popup;
using Managers.Inventory;
using Inventory.Events;
namespace Inventory.UIControler.StoragePanel
{
    public class StorageUiPageControler : MonoBehaviour
    {
        [SerializeField]
        private RectTransform itemContainer;
        [SerializeField]
        private Text textNumberSlot;
        /// <summary>
        /// Count of pages unlocked: the InventorySlot resource divided by slotPerPage, capped by
        /// MAX_PAGE in OnEnable but not in OnNumberSlotChanged; 5 only until first computed.
        /// </summary>
        [SerializeField]
        private int numberPage = 5;
        [SerializeField]
        private StorageState _currentState;
       
        [SerializeField]
        private Button btnNext;
        [SerializeField]
        private Button btnPrev;
        private CompositeDisposable disposable = new CompositeDisposable();
        private List<StorageSlotUi> itemSlotList = new List<StorageSlotUi>();
        private List<BaseItem> itemList = new List<BaseItem>();
        private PickMultiItem multiItemPicker;
        private InventoryManager inventoryManager;
        private PlayerManager playerManager;
        private EventDispatcher eventDispatcher;

        /// <summary>
        /// Serialized, but always overwritten in Awake from the game config.
        /// </summary>
        [SerializeField]
        private int MAX_PAGE;

        private bool dataReady;
        private int currentPage;
        private int totalPage;
        private int slotPerPage;
        /// <summary>
        /// Keys are page indexes 0 to MAX_PAGE - 1; each value holds one flag per slot, where 1
        /// means the slot is marked. Handlers write only the current page's array.
        /// </summary>
        public Dictionary<int, int[]> selectedSlotId = new Dictionary<int, int[]>();


        private void Awake()
        {
            inventoryManager = Singleton<InventoryManager>.Instance;
            playerManager = Singleton<PlayerManager>.Instance;

            // The order returned here fixes each slot's SlotId and the order in which items are
            // laid into slots.
            itemSlotList = itemContainer.GetListComponent<StorageSlotUi>();
            multiItemPicker = GetComponent<PickMultiItem>();
            eventDispatcher = Singleton<EventDispatcher>.Instance;
            // All later paging math divides or multiplies by this count, so a container with no
            // slots makes the next line divide by zero.
            slotPerPage = itemSlotList.Count;
            //how many page
            MAX_PAGE = Singleton<GameConfigManager>.Instance.GetValue().INVENTORY_MAX_SLOT/slotPerPage;
            for (int i = 0; i < itemSlotList.Count; i++)
            {
                itemSlotList[i].SlotId = i;
            }
            // Needs MAX_PAGE from the line above, because it creates one entry per page.
            ResetSlotSelectedMap(slotPerPage);
        }

        void Start()
        {
            RefreshCurrentPage();
            // Set after the first refresh so that OnEnable, which runs before Start on first
            // activation, skips its own refresh that time and refreshes only on later re-enables.
            dataReady = true;
        } 

        /// <summary>
        /// If maximum the number pages, show message
        /// </summary>
        public void OnBtnExpandClicked()
        {
            // Once numberPage reaches MAX_PAGE, the expand popup is replaced by a message popup.
            if (numberPage < MAX_PAGE) 
                MessageBroker.Default.Publish(new OpenPopupExpandSlotEvent());
            else 
                MessageBroker.Default.Publish(new OpenMessagePopupEvent(GameSettingManager.GetString("TextExpandInventoryMax")));
        }

        void OnEnable()
        {
            // Ten dispatcher handlers are added here and the same ten are removed in OnDisable.
            eventDispatcher.AddListener<RefreshInventory>(OnRefreshInventory);
            eventDispatcher.AddListener<ItemValueChangeEvent>(OnItemValueChange);
            eventDispatcher.AddListener<ItemAddedEvent>(OnItemAdded);
            eventDispatcher.AddListener<PanelUpLevelHeroOpenedEvent>(OnPanelLevelUpOpened);
            eventDispatcher.AddListener<PanelUplevelHeroClosedEvent>(OnPanelLevelUpClosed);
            eventDispatcher.AddListener<ChangeStorageStateEvent>(OnStorageStateChange);
            eventDispatcher.AddListener<MoneyValueChangeEvent>(OnNumberSlotChanged);
            eventDispatcher.AddListener<HeroLevelStateEvent>(HeroStateHandler);
            eventDispatcher.AddListener<ClearItemSelectedEvent>(ClearItemSelected);
            eventDispatcher.AddListener<ItemClickEvent>(OnItemClicked);
            MessageBroker.Default.Receive<MultipickItemEvent>().Subscribe(MultipickItemEventHandler).AddTo(disposable);
            MessageBroker.Default.Receive<ItemBulkRegistrationEvent>().Subscribe(OnGetBulkItemRegistrationEvent).AddTo(disposable);
            // On a re-enable, shows the first page with a freshly computed page count.
            if (dataReady)
            {
                numberPage = Mathf.Min(playerManager.GetValue(PlayerResourceType.InventorySlot) / slotPerPage, MAX_PAGE);
                currentPage = 0;
                RefreshCurrentPage();
            }
            // Also runs on the first enable, so numberPage is correct before Start's refresh; for
            // example 47 slots at 10 per page gives 4 pages, capped at MAX_PAGE.
            numberPage = Mathf.Min( playerManager.GetValue(PlayerResourceType.InventorySlot) / slotPerPage , MAX_PAGE);
        }

        private void OnGetBulkItemRegistrationEvent(ItemBulkRegistrationEvent @event)
        {
            // Stars outside 1 to 6 are ignored.
            if ((@event.ItemStar <= 6) && (@event.ItemStar >= 1))
            {   
                SelectItemByStar(@event.ItemStar);
            }
        }

        void OnDisable()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<RefreshInventory>(OnRefreshInventory);
                eventDispatcher.RemoveListener<ItemValueChangeEvent>(OnItemValueChange);
                eventDispatcher.RemoveListener<ItemAddedEvent>(OnItemAdded);

                eventDispatcher.RemoveListener<PanelUpLevelHeroOpenedEvent>(OnPanelLevelUpOpened);
                eventDispatcher.RemoveListener<PanelUplevelHeroClosedEvent>(OnPanelLevelUpClosed);
                eventDispatcher.RemoveListener<ChangeStorageStateEvent>(OnStorageStateChange);
                eventDispatcher.RemoveListener<MoneyValueChangeEvent>(OnNumberSlotChanged);
                eventDispatcher.RemoveListener<HeroLevelStateEvent>(HeroStateHandler);
                eventDispatcher.RemoveListener<ClearItemSelectedEvent>(ClearItemSelected);
                eventDispatcher.RemoveListener<ItemClickEvent>(OnItemClicked);            
            }
            // Clear disposes the MessageBroker subscriptions but leaves the container usable, so
            // OnEnable can add new ones on the next enable.
            disposable.Clear();
        }

        /// <summary>
        /// Gives every page its own clone of one zeroed array, so marking a slot on one page leaves
        /// the others unmarked.
        /// </summary>
        public void ResetSlotSelectedMap(int slotPerPage){
            var temp = new int[slotPerPage];
            for (int i = 0; i < slotPerPage; i++)
            {
                temp[i] = 0;
            }
            for (int i = 0; i < MAX_PAGE; i++)
            {
                selectedSlotId[i] = (int[])temp.Clone();
            }
        }
        private void MultipickItemEventHandler(MultipickItemEvent @event)
        {
            if (@event.IsAddItem)
            {
                multiItemPicker.AddItem(@event.Item);
                // SlotId equals the slot's index in itemSlotList as set in Awake, so it indexes
                // the page array directly.
                selectedSlotId[currentPage][@event.SlotId] = 1;
            }
            else
            {
                multiItemPicker.RemoveItem(@event.Item);
                selectedSlotId[currentPage][@event.SlotId] = 0;
            }
           
        }

        private void OnItemClicked(ItemClickEvent @event)
        {
            // In Normal and Upgrade states a click selects nothing here.
            if (_currentState == StorageState.PickMultilItem || _currentState == StorageState.LevelUp)
            {    
                SetItemSelected(@event.ItemId, @event.SlotId, fireEvent: true);
            }

        }

        private void ClearItemSelected(ClearItemSelectedEvent @event)
        {
            DeselectAllItem();
            // Along with the map reset below, clears both selection records so neither restores
            // marks on the next refresh.
            multiItemPicker.SelectedItemList = new List<BaseItem>();
            ResetSlotSelectedMap(slotPerPage);
        }

        /// <summary>
        /// choose hero from hero control panel => change state => item ui change interactable
        /// lock all - not able to choose any item
        /// </summary>
        /// <param name="@event"></param>
        private void HeroStateHandler(HeroLevelStateEvent @event)
        {   
            ChangeItemState(@event.LevelState, @event.LockAllItem, clearSlotPage: false);
        }

        /// <summary>
        /// MaxLevel with lockAll disables every slot; MaxLevel without it keeps only
        /// already-selected items clickable; Normal makes all clickable; any other state leaves
        /// clickability as it was.
        /// </summary>
        private void ChangeItemState(HeroLevelState state,bool lockAll = false, bool clearSlotPage = false)
        {
            if (clearSlotPage)
                ResetSlotSelectedMap(slotPerPage);
            if (state == HeroLevelState.MaxLevel)
            {
                for (int i = 0; i < itemSlotList.Count; i++)
                {
                    if (lockAll)
                    {
                        itemSlotList[i].ItemInStorageUi.Clickable = false;
                    }
                    else
                    {
                        itemSlotList[i].ItemInStorageUi.Clickable = itemSlotList[i].ItemInStorageUi.IsSelected;
                    }
                }
            }
            else if (state == HeroLevelState.Normal)
            {
                for (int i = 0; i < itemSlotList.Count; i++)
                {
                    itemSlotList[i].ItemInStorageUi.Clickable = true;
                }
            }
        }

        private void OnStorageStateChange(ChangeStorageStateEvent @event)
        {
            _currentState = @event.State;
            // The map and picker are reset before the refresh, so the new page is drawn with no
            // marks.
            ResetSlotSelectedMap(slotPerPage);
            multiItemPicker.Reset();
            multiItemPicker.RefreshUi(_currentState);
            RefreshCurrentPage();
            if (_currentState == StorageState.Normal)
            {
                DeselectAllItem();
            }
        }

        private void OnPanelLevelUpClosed(PanelUplevelHeroClosedEvent @event)
        {
            _currentState = StorageState.Normal;
        }

        private void OnPanelLevelUpOpened(PanelUpLevelHeroOpenedEvent @event)
        {
            _currentState = StorageState.LevelUp;
        }

        private void OnRefreshInventory(RefreshInventory @event)
        {
            RefreshCurrentPage();
            
        }

        private void OnItemValueChange(ItemValueChangeEvent @event)
        {
            // Both branches end in RefreshCurrentPage, because ChangeItemValue does nothing else.
            if (_currentState == StorageState.LevelUp)
            {
                RefreshCurrentPage();
              
            }
            else
            {
                ChangeItemValue(@event.Item);
            }
        }

        private void OnItemAdded(ItemAddedEvent @event)
        {
            AddItem(@event.Item);
            
        }


        /// <summary>
        /// Coroutine that loads data, waits one frame, then fills slots from the start of itemList
        /// whatever currentPage is. Its text shows item count over numberPage, not the page number.
        /// </summary>
        private IEnumerator RefreshItem()
        {
            GetItemListData();
            yield return null;
            int itemCout = itemList.Count;
            textNumberSlot.text = string.Format("{0}/{1}", itemCout, numberPage);
            for (int i = 0; i < itemSlotList.Count; i++)
            {
                if (i < itemCout)
                {
                    itemSlotList[i].Item = itemList[i];
                }
                else
                {
                    itemSlotList[i].Item = null;
                }
            }
            if (_currentState == StorageState.LevelUp)
            {
                SelectExpItem();
            }
        }

        /// <summary>
        /// Get exp item is kept from multi item picker UI
        /// </summary>
        public void SelectExpItem()
        {
            // Each call selects the first slot on the current page holding that ItemId, so several
            // selected items sharing an id all land on that same slot. Items not on this page are
            // not marked.
            var itemSelect = multiItemPicker.SelectedItemList;
            if (itemSelect.Count > 0)
            {
                for (int i = 0; i < itemSelect.Count; i++)
                {
                    SetItemSelected(itemSelect[i].ItemId, -1, fireEvent: false);
                }
            }
        }

        private void AddItem(BaseItem item)
        {
            RefreshCurrentPage();
        }

        private void ChangeItemValue(BaseItem item)
        {
            RefreshCurrentPage();
        }

        /// <summary>
        /// Tat select tat ca item hien tren slot
        /// </summary>
        private void DeselectAllItem()
        {
            // Empty slots are skipped.
            for (int i = 0; i < itemSlotList.Count; i++)
            {
                if (itemSlotList[i].Item != null)
                {
                    itemSlotList[i].ClearMark();
                }
            }
        }

        private void GetItemListData()
        {
            if (_currentState ==  StorageState.Normal)
            {
                // Normal state: items sorted by star, with hero fragments, tower floor clears and
                // event props left out, and each stack spread over one slot per unit.
                itemList = inventoryManager.SortItemByStar();

                //Count the number of each item's properies
                List<BaseItem> noStackItemList = new List<BaseItem>();
                foreach (BaseItem item in itemList)
                {
                    BaseItem itemCopy = item.GetCopy();
                    if (itemCopy.Type == ItemType.HeroFragmentItem)
                        continue;
                    if (itemCopy.Type == ItemType.ClearFloorTower)
                        continue;	
                    if (itemCopy.Type == ItemType.EventProps)
                        continue;
                    int value = itemCopy.ItemValue;
                    if (value > 1)
                    {
                        // Only the copy is changed; one copy instance is added value times, so an
                        // item with ItemValue 3 yields three entries that all refer to the same
                        // copy with ItemValue 1.
                        itemCopy.ItemValue = 1;
                        for (int j = 0; j < value; j++)
                        {
                            noStackItemList.Add(itemCopy);
                        }
                    }
                    else
                    {
                        noStackItemList.Add(itemCopy);
                    }
                }
                itemList = noStackItemList;

            }
            else if (_currentState == StorageState.LevelUp)
            {
                // LevelUp state: hero exp items only. Unlike the Normal branch, there is no copy
                // here; ItemValue is set to 1 on the returned items themselves before the stack is
                // spread.
                itemList = inventoryManager.GetItemListByType(ItemType.HeroExpItem);

                List<BaseItem> itemsForLevelUpUi = new List<BaseItem>();
                //Count the number of each item's properies
                for (int n = 0; n < itemList.Count; n++)
                {
                    int numberItemValue = itemList[n].ItemValue;
                    if (itemList[n].ItemValue > 1)
                    {
                        itemList[n].ItemValue = 1;
                        for (int j = 0; j < numberItemValue; j++)
                        {
                            itemsForLevelUpUi.Add(itemList[n]);
                        }
                    }
                    else
                    {
                        itemsForLevelUpUi.Add(itemList[n]);
                    }
                }

                itemList = itemsForLevelUpUi;
            }
            else if (_currentState == StorageState.Upgrade)
            {
                // Upgrade items are not spread: one slot per list entry. In PickMultilItem state
                // no branch matches and itemList keeps its previous contents.
                itemList = inventoryManager.GetItemListByType(ItemType.HeroUpgardeItem);
            }
        }

        private void OnNumberSlotChanged(MoneyValueChangeEvent @event)
        {
            if (@event.Type == PlayerResourceType.InventorySlot)
            {
                // Not capped by MAX_PAGE here, and currentPage is not clamped until the next
                // refresh.
                numberPage = playerManager.GetValue(PlayerResourceType.InventorySlot) / slotPerPage;
                textNumberSlot.text = string.Format("{0}/{1}", currentPage + 1, numberPage);
            }
           
        }

        /// <summary>
        /// slotId -1 matches any slot; the loop stops at the first match, so one call selects at
        /// most one slot.
        /// </summary>
        private void SetItemSelected(int itemId, int slotId = -1, bool fireEvent = true)
        {
            // find slot in currentPage by item id and slot id
            for (int i = 0; i < itemSlotList.Count; i++)
            {
                if (itemSlotList[i].Item != null)
                {
                    if (itemSlotList[i].Item.ItemId == itemId)
                    {
                        if (slotId == -1 || itemSlotList[i].SlotId == slotId)
                        {
                            itemSlotList[i].ItemInStorageUi.SetSelected(fireEvent);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Star from 1 to 6 
        /// </summary>
        public void SelectItemByStar(int star = 3)
        {
           // Only items on the current page are checked; already selected ones are skipped, so
           // SetSelected(true) is never called twice on the same item.
           foreach (StorageSlotUi ui in itemSlotList)
            {
                if (ui.Item != null && ui.Item.ItemStar == star && ui.ItemInStorageUi.IsSelected == false)
                {
                    ui.ItemInStorageUi.SetSelected(true);
                }
            }
        }

        /// <summary>
        /// Method set all item in current page
        /// </summary>
        public void RefreshCurrentPage()
        {
            GetItemListData();
            // Pulls currentPage back when the page count shrinks: on index 4 with numberPage now
            // 3, currentPage becomes 2.
            if (currentPage >= numberPage) currentPage = numberPage - 1;
            RefreshButtonState();
            textNumberSlot.text = string.Format("{0}/{1}", currentPage + 1, numberPage);

            // Marks and items are cleared first so slots past the end of the data show empty.
            DeselectAllItem();

            itemSlotList.ForEach(ui =>
            {
                ui.Item = null;
            });

            int curPageStartIndex = currentPage * slotPerPage;

            int numberItemInList = itemList.Count;
            //neu user ko sua ban do,index truyen vao bi over buy
            if (numberItemInList == 0 || numberItemInList <= curPageStartIndex) return;

            // This is a count, not an end index: with 47 items, 20 per page and page index 2, the
            // start is 40 and the count is min(7, 20) = 7, filling slots 0 to 6.
            int curPageEndIndex = System.Math.Min(numberItemInList - curPageStartIndex, slotPerPage);
            // Present for every page below MAX_PAGE, because ResetSlotSelectedMap fills all of
            // them.
            var slotIdInPage = selectedSlotId[currentPage];
            var range_ = itemList.GetRange(curPageStartIndex, curPageEndIndex);
            for (int i = 0; i < range_.Count; i++)
            {
                itemSlotList[i].Item = range_[i];
                if (slotIdInPage[i] == 1)
                    itemSlotList[i].ShowMark();
            }
        }

        /// <summary>
        /// Index of the first empty slot, or -1 when every slot holds an item.
        /// </summary>
        private int GetFreeSlot()
        {
            return itemSlotList.FindIndex(ui =>
            {
                return ui.Item == null;
            });
        }

       

        /// <summary>
        /// Check page is last page or not
        /// </summary>
        /// <returns></returns>
        private bool IsLastPage()
        {
            // An equality test, so a currentPage past the last page counts as not last.
            return currentPage == numberPage - 1;
        }
        /// <summary>
        /// Check current page is first page or not
        /// </summary>
        /// <returns></returns>
        private bool IsFirstPage()
        {
            return currentPage == 0;
        }

        private void RefreshButtonState()
        {
            btnNext.interactable = !IsLastPage();
            btnPrev.interactable = !IsFirstPage();
        }

        public void NextPage()
        {
            // No bounds check here; RefreshCurrentPage clamps only the upper end.
            currentPage++;
            RefreshCurrentPage();
        }

        public void PrevPage()
        {
            // Nothing here or in RefreshCurrentPage keeps currentPage from going below zero.
            currentPage--;
            RefreshCurrentPage();
        }
    }
}
