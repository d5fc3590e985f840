/*
 * Tabbed event panel: each tab button shows its linked panel and carries a highlight image. Two
 * notification icons track claimable exchange and IAP rewards, and clicking an item opens a detail
 * popup. Subscriptions are made in OnEnable and dropped in OnDisable, so they live only while the
 * panel is shown. On each enable, the first tab is selected one frame later.
 */
using System.Collections.Generic;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events;
using DradaNo.Base;
using DradaNo.Base.GameEvents;
using DradaNo.Base.Ui;
using DradaNo.ColleciIteamEvent;
using DradaNo.IAPEvent.Logics;
using DradaNo.SubEvents.NoelBoss.Logics;
using Scene_Main_Menu.Collection_System.Scripts.ItemCollection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DradaNo.Cristmas.Ui
{
    public class EventPanelManager : MonoBehaviour
    {
        [SerializeField] private Button btnBack;
        [SerializeField] private RectTransform highlightImage;

        [SerializeField] private List<Button> buttonList;
        [SerializeField] private List<GameObject> panelList;
        [SerializeField] private List<GameObject> iconNotificationList;

        [SerializeField] private GameObject currentPanel;

        [Space(10f)]
        [Header("Popup")]
        [SerializeField]
        RectTransform popupMaterialDetail;

        [SerializeField] private PopupItemDetailInCollection popupItem;
        private ItemCollectionDatabase itemCollectionDatabase;
        private CompositeDisposable disposable = new CompositeDisposable();
        private void Awake()
        {
            foreach (var button in buttonList)
            {
                // Every button in buttonList must carry ButtonLinkWithPanel; a click makes its
                // panel the only active one in panelList.
                button.onClick.AddListener(() =>
                {
                    var id = button.GetComponent<ButtonLinkWithPanel>().panelObject;
                    currentPanel = id;
                    foreach (var panel in panelList)
                    {
                        panel.SetActive(panel == currentPanel);
                    }
                    // The highlight is reparented onto the clicked button as first sibling, so it
                    // draws behind the button's own graphics. It is then reset to the button's
                    // origin at unit scale.
                    highlightImage.SetParent(button.transform.rectTransform());
                    highlightImage.SetAsFirstSibling();
                    highlightImage.anchoredPosition3D = Vector3.zero;
                    highlightImage.localScale = Vector3.one;
                });
            }
            itemCollectionDatabase = DatabaseManager.Instance.ItemDatabaseManager.ItemCollectionDatabase;
        }

        public void Close()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false);
        }

        private void OnEnable()
        {
            // Back presses are routed to btnBack's click, with the listener tied to btnBack's
            // object.
            ApplicationHandler.AddBackPressListenner(() => { btnBack.onClick.Invoke(); }, btnBack.gameObject);

            MessageBroker.Default.Receive<ItemClickEvent>().Subscribe(OnItemClicked).AddTo(disposable);
            MessageBroker.Default.Receive<EnterShortcut>().Subscribe(shortcut => { Close(); }).AddTo(disposable);


            // Index 0 of iconNotificationList is the exchange event's icon and index 1 the IAP
            // event's, so the list must hold at least two entries.
            MessageBroker.Default.Receive<RefreshCollectionPanelEvent>().Subscribe(@event =>
            {
                iconNotificationList[0].SetActive(CollectItemEventManager.Instance.RewardAvailable());
            }).AddTo(disposable);

            MessageBroker.Default.Receive<RefreshIAPPanelEvent>().Subscribe(@event =>
            {
                iconNotificationList[1].SetActive(IAPEventManager.Instance.RewardAvailable());
            }).AddTo(disposable);

            // Icons are set once here and afterwards change only when the refresh messages arrive.
            iconNotificationList[0].SetActive(CollectItemEventManager.Instance.RewardAvailable());
            iconNotificationList[1].SetActive(IAPEventManager.Instance.RewardAvailable());
            // The first tab is clicked one frame after enabling, so the panel reopens on that tab
            // every time.
            Observable.TimerFrame(1).Subscribe(l => { buttonList[0].onClick.Invoke(); }).AddTo(disposable);
        }

        private void OnDisable()
        {
            // Clear disposes every subscription and leaves the container reusable, so the next
            // OnEnable does not stack duplicate handlers.
            disposable.Clear();
        }

        /// <summary>
        /// Fills the popup with the clicked item and its collection entry and refreshes its UI one
        /// frame later. It shows the popup with a cover and registers a back press that hides it
        /// again.
        /// </summary>
        void OnItemClicked(ItemClickEvent @event)
        {
            popupMaterialDetail.gameObject.SetActive(true);
            popupItem.item = @event.Item;
            popupItem.itemCollectionData = itemCollectionDatabase.GetData(@event.Item.ItemId);

            Observable.TimerFrame(1).Subscribe(l =>
            {
                popupItem.RefreshUi(false, false);
            }).AddTo(disposable);
            EventDispatcherPortal.ShowUIWithCoverEvent(popupMaterialDetail, true, true);
            ApplicationHandler.AddBackPressListenner(
                () => EventDispatcherPortal.ShowUIWithCoverEvent(popupMaterialDetail, false, true), popupMaterialDetail.gameObject);
        }
        
    }
}
