/*
 * Popup for trading hero fragment units into the target fragment FragmentId for gold, allowed only
 * in whole batches. OnEnable subscribes to pick and click messages, then rebuilds the slot list
 * and the selection. Each pick updates listItemSelected and redraws the chosen icons, the owned
 * and gained counts, the gold cost and the button. Subscriptions and one-frame delayed calls live
 * in disposeable, which OnDisable clears, so FragmentId must be set before the popup is enabled.
 */
using Managers.Inventory;
using PlayerData;
using Common.Utilities;
using Database;
using GameConfigs;
using GameEvent;
using GameEvent.Events.Inventory;
using System.Collections.Generic;
using UIControlder;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Inventory.UIControler;
using Inventory.Models;
using GameEvent.Events;

namespace CraftSystem.Ui_Controler
{
    public class ExchangeFragmentPopup : MonoBehaviour
    {
        [SerializeField] private Button btnClose;
        [Space(10)]
        [SerializeField] private GameObject iconPrefab;
        [SerializeField] private GameObject iconSelectedPrefab;
        [SerializeField] private RectTransform fragmentContainer;
        [SerializeField] private RectTransform fragmentSelectedContainer;

        [Space(10)]
        [SerializeField] private Button btnExchange;
        [SerializeField] private Text fragmentName;
        [SerializeField] private Text exchangeGoldValueText;
        [SerializeField] private Text exchangeValueText;
        [SerializeField] private Text currentValueText;
        [SerializeField] private Text fragSelectedvalueText;
        [SerializeField] private Text detailText;
        [SerializeField] private IconVisualForReward fragmentExchangeIcon;

        /// <summary>
        /// PrepareFragmentData expands owned fragments into one entry per unit, and index i is
        /// shown in slot i of fragmentListVisual.
        /// </summary>
        List<BaseItem> fragmentItems;
        List<StorageSlotUi> fragmentListVisual;
        /// <summary>
        /// Units picked so far, in pick order; Exchange consumes exactly these.
        /// </summary>
        List<BaseItem> listItemSelected;
        List<IconVisualForReward> listItemSelectedVisual;
        InventoryManager inventoryManager;


        /// <summary>
        /// Holds every subscription and delayed action; clearing it in OnDisable keeps repeated
        /// enables from stacking listeners.
        /// </summary>
        private CompositeDisposable disposeable = new CompositeDisposable();


        /// <summary>
        /// Number of selected units, bound to fragSelectedvalueText while the popup is enabled.
        /// </summary>
        private IntReactiveProperty totalFragValueProperty = new IntReactiveProperty(0);
        /// <summary>
        /// RefreshUi reads this during OnEnable, so it has to be assigned before the popup becomes
        /// active.
        /// </summary>
        [HideInInspector] public int FragmentId;

        private void Awake()
        {
            inventoryManager = Singleton<InventoryManager>.Instance;
            listItemSelected = new List<BaseItem>();
            fragmentListVisual = fragmentContainer.GetListComponent<StorageSlotUi>();
            listItemSelectedVisual = fragmentSelectedContainer.GetListComponent<IconVisualForReward>();
            detailText.text = string.Format(GameSettingManager.GetString("exchange_fragemt_detail"), Singleton<GameConfigManager>.Instance.Config.NUMBER_FRAGMENT_EXCHANGE);
            SetupSlotId();
        }

        private void OnEnable()
        {
            // Mirrors the selected count into its text; this binding is disposed with the others
            // on disable.
            totalFragValueProperty.SubscribeToText(fragSelectedvalueText).AddTo(disposeable);
            // While registered, a back press acts like clicking the close button.
            ApplicationHandler.AddBackPressListenner(() =>
            {
                btnClose.onClick.Invoke();
            }, this.gameObject);

            MessageBroker.Default.Receive<MultipickItemEvent>().Subscribe(OnGetEventPickItem).AddTo(disposeable);
            MessageBroker.Default.Receive<ItemClickEvent>().Subscribe(OnGetItemClickedEvent).AddTo(disposeable);
            RefreshUi();
        }

        void OnGetItemClickedEvent(ItemClickEvent @event)
        {
            SetItemSelected(@event.Item.ItemId, @event.SlotId);
        }

        void OnGetEventPickItem(MultipickItemEvent @event)
        {
            // Remove takes out only the first matching reference, and expanded stacks share one
            // object, so one unpick removes one unit.
            if (@event.IsAddItem)
                listItemSelected.Add(@event.Item);
            else
                listItemSelected.Remove(@event.Item);
            RefreshExchangeItemUi();
        }

        void RefreshExchangeItemUi()
        {
            int countNeeded = listItemSelected.Count;
            int selectedCount = listItemSelectedVisual.Count;

            // Icons are pooled: only the shortfall is instantiated, and the loop below hides
            // surplus icons rather than destroying them.
            if (countNeeded > selectedCount)
            {
                List<IconVisualForReward> icons = new List<IconVisualForReward>();
                TrashMan.AddMissingItemToList(selectedCount, countNeeded, iconSelectedPrefab, fragmentSelectedContainer, out icons, Vector3.one);
                listItemSelectedVisual.AddRange(icons);
            }


            for (int i = 0; i < listItemSelectedVisual.Count; i++)
            {
                if (i < countNeeded)
                {
                    listItemSelectedVisual[i].ShowIcon(listItemSelected[i].ItemId, 0);
                }

                listItemSelectedVisual[i].SetActive(i < countNeeded ? true : false);
            }

            // Scroll content size is recomputed one frame later; the delayed call is dropped if
            // disposeable is cleared first.
            Observable.TimerFrame(1).Subscribe((l) =>
            {
                fragmentSelectedContainer.GetComponent<UpdateScrollSize>().UpdateSizeVerticalLayout();
            }).AddTo(disposeable);
            int exchangeValue = GetExchangeValue();

            BaseItem fragmentBase = inventoryManager.GetItem(FragmentId);
            // A missing inventory entry for the target counts as zero owned.
            int haveFragmentValue = fragmentBase == null ? 0 : fragmentBase.ItemValue;

            currentValueText.text = string.Format("Current fragments : {0} (<color=green>+{1}</color>)", haveFragmentValue, exchangeValue);
            // The button is enabled only for a positive multiple of the batch size: with
            // NUMBER_FRAGMENT_EXCHANGE 3, six picks enable it, but five or seven do not.
            btnExchange.interactable = exchangeValue > 0 && listItemSelected.Count % Singleton<GameConfigManager>.Instance.Config.NUMBER_FRAGMENT_EXCHANGE == 0;
            int goldCost = GetExchangeResourceValue();
            exchangeGoldValueText.text = goldCost + string.Empty;
            fragmentExchangeIcon.ShowIcon(FragmentId, 0);
            fragmentName.text = GameSettingManager.GetString(Singleton<DatabaseManager>.Instance.ItemDatabaseManager.GetItemById(FragmentId).ItemName);

        }

        /// <summary>
        /// Binds fragmentItems to slots by index, creating slots when there are too few and setting
        /// Item to null on unused ones.
        /// </summary>
        void RefreshFragmentList()
        {
            int countNeeded = fragmentItems.Count;
            int iconsHave = fragmentListVisual.Count;

            if (countNeeded > iconsHave)
            {
                List<StorageSlotUi> icons = new List<StorageSlotUi>();
                TrashMan.AddMissingItemToList(iconsHave, countNeeded, iconPrefab, fragmentContainer, out icons, Vector3.one);
                fragmentListVisual.AddRange(icons);
                SetupSlotId();
            }

            for (int i = 0; i < fragmentListVisual.Count; i++)
            {
                if (i < countNeeded)
                {
                    fragmentListVisual[i].Item = fragmentItems[i];
                }
                else
                {
                    fragmentListVisual[i].Item = null;
                }
            }
            Observable.TimerFrame(1).Subscribe((l) =>
            {
                fragmentContainer.GetComponent<UpdateScrollSize>().UpdateSizeVerticalLayout();
            }).AddTo(disposeable);
        }

        /// <summary>
        /// Slot ids equal list positions; SetItemSelected uses them to tell apart slots that hold
        /// the same item id.
        /// </summary>
        void SetupSlotId()
        {
            for (int i = 0; i < fragmentListVisual.Count; i++)
            {
                fragmentListVisual[i].SlotId = i;
            }
        }

        void Clear()
        {
            // Assigns a new list instead of clearing the old one, then removes the selection mark
            // from every slot.
            listItemSelected = new List<BaseItem>();

            foreach (var slot in fragmentListVisual)
            {
                slot.ClearMark();
            }
        }

        void PrepareFragmentData()
        {
            InventoryManager inventoryManager = Singleton<InventoryManager>.Instance;

            fragmentItems = inventoryManager.GetItemListByType(ItemType.HeroFragmentItem);
            List<BaseItem> fakeItemList = new List<BaseItem>();
            foreach (var item in fragmentItems)
            {
                // The target fragment itself and item id 6011 are never offered.
                if (item.ItemId == FragmentId || item.ItemId == 6011)
                    continue;

                int value = item.ItemValue;
                // A stack of n becomes n entries of the same item object, whose ItemValue is set
                // to 1; for example, a stack of 4 yields four slots that each show 1.
                if (value > 1)
                {
                    item.ItemValue = 1;
                    for (int i = 0; i < value; i++)
                    {
                        fakeItemList.Add(item);
                    }
                }
                else
                {
                    fakeItemList.Add(item);
                }
            }
            fragmentItems = fakeItemList;
        }

        void OnDisable()
        {
            disposeable.Clear();
        }

        void RefreshUi()
        {
            // Data is rebuilt and the selection reset before anything is drawn. The slot list is
            // filled a frame later, while the selection panel redraws now with nothing selected.
            PrepareFragmentData();
            Clear();
            Observable.TimerFrame(1).Subscribe((l) =>
            {
                RefreshFragmentList();
            }).AddTo(disposeable);

            RefreshExchangeItemUi();
        }

        /// <summary>
        /// Set item selected is used for quick sale
        /// </summary>
        void SetItemSelected(int itemId, int slotId = -1, bool fireEvent = true)
        {
            // Stops at the first slot that holds itemId and also matches slotId, unless slotId is
            // -1, then passes fireEvent on to that slot's SetSelected.
            foreach (var itemI in fragmentListVisual)
            {
                if (itemI.Item != null && itemI.Item.ItemId == itemId)
                {
                    if (slotId == -1 || itemI.SlotId == slotId)
                    {
                        itemI.ItemInStorageUi.SetSelected(fireEvent);
                        break;
                    }
                }
            }
            totalFragValueProperty.Value = listItemSelected.Count;
        }

        int GetExchangeValue()
        {
            int totalFragValue = listItemSelected.Count;
            // Integer division drops leftovers: 7 picks with NUMBER_FRAGMENT_EXCHANGE 3 give 2.
            return totalFragValue / Singleton<GameConfigManager>.Instance.Config.NUMBER_FRAGMENT_EXCHANGE;
        }

        int GetExchangeResourceValue()
        {
            // Gold scales with exchanges, not picks: 2 exchanges at GOLD_VALUE_PER_FRAGMENT 50
            // cost 100.
            return Singleton<GameConfigManager>.Instance.Config.GOLD_VALUE_PER_FRAGMENT * GetExchangeValue();
        }

        public void Exchange()
        {
            // Consumes every selected unit, credits the item shown on fragmentExchangeIcon by
            // GetExchangeValue, and passes the negated gold cost to ConsumeResourceValue.
            InventoryManager inventoryManager = Singleton<InventoryManager>.Instance;
            //Consume fragment
            inventoryManager.ConsumeItems(listItemSelected);

            //Add Shard
            inventoryManager.AddItem(fragmentExchangeIcon.ItemData.ItemId, GetExchangeValue());

            //Consume Gold
            Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.Gold, -GetExchangeResourceValue());
            // The rebuild waits one frame, and RefreshPageEvent is published for other listeners.
            Observable.TimerFrame(1).Subscribe((l) =>
            {
                RefreshUi();
            }).AddTo(disposeable);
            MessageBroker.Default.Publish(new Assets.Scripts.Inventory.UIControler.RefreshPageEvent());
        }

        public void ClosePanel()
        {
            GameEvent.EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false);
        }
    }
}
