/*
 * Shows a paged grid of items for six filter tabs, where tab t reads itemDatabase.StarItemList[t +
 * 1]. The page size is the number of ItemCollectionUi slots under itemContainer. Each slot stores
 * the absolute list index of its item. A slot click, received as an ItemClickEvent, opens the
 * detail popup at that index. The popup's next and prev events step the index through the whole
 * tab list, across page borders. When the popup closes, the grid jumps to the page holding the
 * last item viewed. MessageBroker subscriptions are made in OnEnable and cleared in OnDisable.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Inventory.UIControler;
using Common.UI;
using Inventory.LogicManger;
using Inventory.Models;
using UIControlder;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Scene_Main_Menu.Collection_System.Scripts.ItemCollection
{
    public class ItemCollectionPanelHandler : MonoBehaviour
    {
        [SerializeField]
        private TabManager itemFilterTabs;
        [SerializeField]
        private RectTransform itemContainer;
        [SerializeField]
        private Button btnPrev;
        [SerializeField]
        private Button btnNext;
        
        [Space(10)]
        [Header("Popup")] 
        [SerializeField]
        private RectTransform popupItemDetail;
        [SerializeField]
        private PopupItemDetailInCollection popupItem;

        private List<ItemCollectionUi> itemUiList;

        private int maxItemPerPage;
        private int currentPage;
        private int currentTab;
        
        private int currentItemIndex;
        private BaseItem currentItemSelected;
        private ItemDatabaseManager itemDatabase;
        private ItemCollectionDatabase itemCollectionDatabase;
        private CompositeDisposable disposable = new CompositeDisposable();
        
        /// <summary>
        /// Page size is fixed here from the slot count, so the paging math assumes the container's
        /// slots do not change afterwards.
        /// </summary>
        void Awake()
        {
            itemDatabase = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager;
            itemCollectionDatabase = itemDatabase.ItemCollectionDatabase;
            itemUiList = itemContainer.GetListComponent<ItemCollectionUi>();
            maxItemPerPage = itemUiList.Count;
        }

        /// <summary>
        /// All four subscriptions go into disposable, which OnDisable clears. Re-enabling therefore
        /// subscribes once again instead of twice.
        /// </summary>
        void OnEnable()
        {
            MessageBroker.Default.Receive<GameEvent.Events.ItemClickEvent>().Subscribe(OnItemClicked).AddTo(disposable);
            
            
            MessageBroker.Default.Receive<ShowNextItemEvent>().Subscribe(HandlerEventNextItem).AddTo(disposable);
            MessageBroker.Default.Receive<ShowPrevItemEvent>().Subscribe(HandlerEventPrevItem).AddTo(disposable);
            
            MessageBroker.Default.Receive<ClosePanelItemDetailEvent>().Subscribe(OnItemDetailPanelClosed)
                .AddTo(disposable);
        }

        /// <summary>
        /// Example: with 12 slots, if next was pressed until index 25, the grid moves to page 2,
        /// the page that holds item 25.
        /// </summary>
        private void OnItemDetailPanelClosed(ClosePanelItemDetailEvent closePanelItemDetailEvent)
        {
            currentPage = GetPage();
            RefreshCurrentPage();
        }

        private void HandlerEventPrevItem(ShowPrevItemEvent showPrevItemEvent)
        {
            if (currentItemIndex > 0)
            {
                currentItemIndex--;
                RefreshAndShowPopupItemDetail();
            }
        }

        /// <summary>
        /// Stops at the last index of the current tab's list, matching the disabled next button on
        /// the last item.
        /// </summary>
        private void HandlerEventNextItem(ShowNextItemEvent showNextItemEvent)
        {
            var itemList = itemDatabase.StarItemList[currentTab + 1];

            int itemCount = itemList.Count;
            if (currentItemIndex < itemCount -1)
            {
                currentItemIndex++;
                RefreshAndShowPopupItemDetail();
            }
        }

        void Start()
        {
            InitTabControler();
            InitButton();
            ShowTab(0);

        }

        private void OnDisable()
        {
            disposable.Clear();
        }

        /// <summary>
        /// SlotId is the absolute index written into the slot by RefreshCurrentPage, so it indexes
        /// the tab list directly without adding a page offset.
        /// </summary>
        private void OnItemClicked(GameEvent.Events.ItemClickEvent itemClickEvent)
        {
            currentItemIndex = itemClickEvent.SlotId;
            RefreshAndShowPopupItemDetail();
        }

        private void RefreshAndShowPopupItemDetail()
        {
            var itemList = itemDatabase.StarItemList[currentTab + 1];

            int itemCount = itemList.Count;

            // Throws if currentItemIndex is out of range for the current tab's list. The click and
            // step handlers only set indexes inside it.
            currentItemSelected = itemList[currentItemIndex];
            
            popupItemDetail.gameObject.SetActive(true);
            popupItem.item = currentItemSelected;
            // May be null when the item has no collection model, and the popup then shows no
            // shortcut rows.
            popupItem.itemCollectionData = itemCollectionDatabase.GetData(currentItemSelected.ItemId);
            
            // RefreshUi runs one frame after the popup is activated. The flags compare against the
            // count read now. Example: count 5 and index 4 gives isLast true, which disables the
            // next button.
            Observable.TimerFrame(1).Subscribe(l =>
            {
                popupItem.RefreshUi(currentItemIndex == itemCount - 1, currentItemIndex == 0);
            }).AddTo(disposable);
            
            GameEvent.EventDispatcherPortal.ShowUIWithCoverEvent(popupItemDetail,true,showCoroutine: true,canvasCoverRadius: 230f);
        }

        private void NextPage()
        {
            if (!IsLastPage())
            {
              
                currentPage++;
                RefreshCurrentPage();
            }
        }
        private void PrevPage()
        {
            if (!IsFirstPage())
            {
                currentPage--;
                RefreshCurrentPage();
            }
        }

        /// <summary>
        /// The current page is last when the next page would start at or past the end. Example: 25
        /// items and 12 slots: page 1 gives start 24, so it is not last; page 2 gives start 36, so
        /// it is last.
        /// </summary>
        private bool IsLastPage()
        {
            var itemList = itemDatabase.StarItemList[currentTab +1];
            int count = itemList.Count;

            int startIndex = (currentPage + 1) * maxItemPerPage;
            return (startIndex >= count);
        }
        
        private bool IsFirstPage()
        {
            return currentPage == 0;
        }

        private void InitButton()
        {
            btnNext.onClick.AddListener(delegate { NextPage(); });
            btnPrev.onClick.AddListener(delegate { PrevPage(); });
        }

        private void InitTabControler()
        {
            itemFilterTabs.SetCallBack(0, () => { ShowTab(0); });
            itemFilterTabs.SetCallBack(1, () => { ShowTab(1); });
            itemFilterTabs.SetCallBack(2, () => { ShowTab(2); });
            itemFilterTabs.SetCallBack(3, () => { ShowTab(3); });
            itemFilterTabs.SetCallBack(4, () => { ShowTab(4); });
            itemFilterTabs.SetCallBack(5, () => { ShowTab(5); });
        }

        private void ShowTab(int tabIndex)
        {
            currentTab = tabIndex;
            currentPage = 0;
            RefreshCurrentPage();
        }

        /// <summary>
        /// Floor of index over page size. Example: index 11 with 12 slots is page 0, and index 12
        /// is page 1.
        /// </summary>
        private int GetPage()
        {
            return (int) Math.Floor(currentItemIndex/(float)maxItemPerPage);
        }
        
        /// <summary>
        /// remain counts every item from the page start onward and can exceed the slot count. Only
        /// the first itemUiList.Count entries are shown. Example: 25 items, 12 slots, page 2 gives
        /// start 24 and remain 1, so slot 0 shows item 24 and slots 1 to 11 are hidden.
        /// </summary>
        private void RefreshCurrentPage()
        {
            var itemList = itemDatabase.StarItemList[currentTab +1];
            int count = itemList.Count;

            int startIndex = currentPage * maxItemPerPage;

            if (startIndex < count)
            {
                int remain = count - startIndex;
                List<BaseItem> listData = itemList.GetRange(startIndex, remain);

                for (int i = 0; i < itemUiList.Count; i++)
                {
                    if (i < remain)
                    {
                        itemUiList[i].ShowIcon(listData[i]);
                        itemUiList[i].index = startIndex + i;
                    }
                    
                    itemUiList[i].SetActive(i < remain);
                }
            }
            else
            {
                for (int i = 0; i < itemUiList.Count; i++)
                {
                    itemUiList[i].SetActive(false);
                }
            }

            // Buttons are re-evaluated on every refresh, so a tab switch or page change also
            // updates whether they can be pressed.
            btnNext.interactable = !IsLastPage();
            btnPrev.interactable = !IsFirstPage();
        }
    }
}
