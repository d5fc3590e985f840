/*
 * Detail popup for one collection item, plus the empty message types it trades with the grid over
 * MessageBroker. The caller sets item and itemCollectionData and then calls RefreshUi. That shows
 * the icon, name and detail text, and one WhereToFindItem row per shortcut. Next and prev buttons
 * only publish events, and the grid handler answers them by refilling this popup. Close, also used
 * for the back press, publishes ClosePanelItemDetailEvent. This popup's own subscription to that
 * event hides it with the cover animation, while other listeners react to the same message.
 */
using System.Collections.Generic;
using Assets.Scripts.Inventory.UIControler;
using Common.Utilities;
using CommonComponents.UiControler;
using Inventory.LogicManger;
using Inventory.Models;
using Inventory.UIControler;
using MapSystem.LogicManager;
using UIControlder;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Scene_Main_Menu.Collection_System.Scripts.ItemCollection
{
    public class ClosePanelItemDetailEvent
    {
        
    }
    
    public class ShowNextItemEvent
    {
        
    }

    public class ShowPrevItemEvent
    {
        
    }

    public class EnterShortcut
    {
        
    }

    public class PopupItemDetailInCollection : MonoBehaviour
    {
        [SerializeField] private Button closeBtn;
        [SerializeField] private IconVisualForReward itemIcon;
        [SerializeField] private Text itemNameText;
        [SerializeField] private VerticalScrollTextAutoResize itemAttributeText;

        [SerializeField] private RectTransform wtfItemContainer;
        [SerializeField] private GameObject wtfItemCollectionPrefab;
        
        [SerializeField] private Button nextButton;
        [SerializeField] private Button prevButton;
        
        [HideInInspector]
        public BaseItem item;
        [HideInInspector]
        public ItemCollectionModel itemCollectionData;

        private MapDatabaseManager mapDatabaseManager;
        private List<WhereToFindItem> wtfItemList;
        CompositeDisposable disposable = new CompositeDisposable();

        void Awake()
        {
            mapDatabaseManager = Singleton<Database.DatabaseManager>.Instance.MapDatabaseManager;
            // The row list starts with the rows already under the container and is extended by
            // RefreshUi when more are needed.
            wtfItemList = wtfItemContainer.GetListComponent<WhereToFindItem>();
            
            closeBtn.onClick.AddListener(Close);

            // The next and prev buttons are optional, so every use of them is null-checked.
            if (nextButton != null)
            {
                nextButton.onClick.AddListener(() =>
                {
                    MessageBroker.Default.Publish(new ShowNextItemEvent());
                });
            }
            
            if (prevButton != null)
            {
                prevButton.onClick.AddListener(() =>
                {
                    MessageBroker.Default.Publish(new ShowPrevItemEvent());
                });
            }

        }

        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(Close, this.gameObject);

            // Hiding is done through this subscription rather than inside Close, so a shortcut row
            // publishing the same event also hides the popup.
            MessageBroker.Default.Receive<ClosePanelItemDetailEvent>().Subscribe(@event =>
            {
                GameEvent.EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, showCoroutine: true, canvasCoverRadius: 230f);
            }).AddTo(disposable);
        }

        /// <summary>
        /// Clearing also drops a pending one-frame layout callback if the popup is disabled first.
        /// </summary>
        private void OnDisable()
        {
            disposable.Clear();
        }

        public void RefreshUi(bool isLast = false,bool isFirst = false)
        {
            itemIcon.ShowIcon(item);
            itemNameText.text = item.GetDisplayName();
            itemAttributeText.Content = item.GetDetailString();

            List<BaseShortcutData> listData =
                itemCollectionData != null ? itemCollectionData.GetListShortcut() : new List<BaseShortcutData>();
            
            int count = listData.Count;
            // Rows returned here are appended to wtfItemList, so the list only grows between
            // refreshes. Surplus rows are hidden below, not destroyed.
            TrashMan.AddMissingItemToList(wtfItemList.Count, count, wtfItemCollectionPrefab, wtfItemContainer,
                out List<WhereToFindItem> itemList, Vector3.one);
            
            wtfItemList.AddRange(itemList);
            
            for (int i = 0; i < wtfItemList.Count; i++)
            {
                if (i<count)
                {
                    // Each row gets its data before RefreshUi, which reads ShortcutData.
                    wtfItemList[i].ShortcutData = listData[i];
                    wtfItemList[i].RefreshUi();
                }
                
                wtfItemList[i].gameObject.SetActive(i<count);
            }
            
            // The vertical layout is updated one frame later, after the rows above have been
            // switched on or off.
            Observable.TimerFrame(1).Subscribe(l =>
            {
                wtfItemContainer.GetComponent<UpdateScrollSize>().UpdateVerticleLayout();
            }).AddTo(disposable);

            if (prevButton != null)
            {
                prevButton.interactable = !isFirst;
            }
            if (nextButton != null)
            {
                nextButton.interactable = !isLast;
            }
        }

        public void Close()
        {
            MessageBroker.Default.Publish(new ClosePanelItemDetailEvent());
        }
    }
}
