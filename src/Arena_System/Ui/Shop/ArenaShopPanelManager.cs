/*
 * Drives the arena shop window. It switches between a hero tab and an item tab, and moves a shared
 * glow highlight under the active tab button. It also listens on the UniRx MessageBroker to show a
 * purchase confirmation popup and to toggle a loading overlay. Subscriptions are made in OnEnable
 * and collected in one CompositeDisposable, which OnDisable clears, so each enable starts with a
 * fresh set. Awake opens the remembered tab once, and OnEnable reopens it on later enables. The
 * isInitPanel flag stops the first enable from opening it a second time right after Awake.
 */
using System;
using Arena_System.Data;
using Arena_System.Logic;
using GameEvent;
using GameSetting;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


namespace Arena_System.Ui.Shop
{
    public class ArenaShopPanelManager : MonoBehaviour
    {
		[SerializeField] private GameObject loadingObj;
        [SerializeField] private Button btnClose;
        [Space(10)]
        [SerializeField] private RectTransform rect_btnHero;
        [SerializeField] private RectTransform rect_btnItems;
        [SerializeField] private RectTransform rect_GlowImage;
        [Header("Panels")]
        [Space(10)]
        [SerializeField] private GameObject panelHeros;
        [SerializeField] private GameObject panelItems;
        [SerializeField] private PopupConfirmBuyItem popupConfirmBuyItem;

        /// <summary>
        /// Panel hidden by the next OpenTab call; it is null until the first tab opens.
        /// </summary>
        private GameObject currentOpenedPanel;
        /// <summary>
        /// Starts at 0, so the first open shows the hero tab; kept across disable so re-enabling
        /// returns to the last tab.
        /// </summary>
        private int currentTab;
        private bool isInitPanel;
        private readonly CompositeDisposable disposable = new CompositeDisposable();


        private void Awake() {
            isInitPanel = false;
            OpenTab(currentTab);
        }


        private void OnEnable() {
            if(isInitPanel)
                OpenTab(currentTab);
            isInitPanel = true;
            // Hardware back invokes the close button's own onClick, so back and tapping close run
            // the same handlers.
            ApplicationHandler.AddBackPressListenner(()=> {
                btnClose.GetComponent<Button>().onClick.Invoke();
            },btnClose.gameObject);
            // The popup receives the item and refreshes before it is shown, so it never displays
            // the previous item's data.
            MessageBroker.Default.Receive<ShowPopupConfirmBuyArenaItem>().Subscribe(@event => {
                popupConfirmBuyItem.shopItem = @event.item;
                popupConfirmBuyItem.RefreshUi();
                EventDispatcherPortal.ShowUIWithCoverEvent(popupConfirmBuyItem.rectTransform());
            }).AddTo(disposable);
            MessageBroker.Default.Receive<ArenaEvents>().Subscribe(OnGetArenaEvent).AddTo(disposable);
        }


        private void OnGetArenaEvent(ArenaEvents arenaEvents) {
            switch (arenaEvents.eventId) {
                case ArenaEvent.ShowLoading:
                    loadingObj.SetActive(true);
                    break;
                case ArenaEvent.HideLoading:
                    loadingObj.SetActive(false);
                    break;
            }
        }


        private void OnDisable() {
            // Clear disposes the subscriptions but keeps the container usable, so the AddTo calls
            // in the next OnEnable still register normally.
            disposable.Clear();
        }

        public void OpenTab(int tabId) {
            // The previous panel is hidden first, so only one tab panel is active at a time.
            if(currentOpenedPanel!=null) currentOpenedPanel.SetActive(false);
            currentTab = tabId;
            switch (tabId) {
                case 0:
                    panelHeros.SetActive(true);
                    currentOpenedPanel = panelHeros;
                    rect_GlowImage.SetParent(rect_btnHero);
                    break;
                case 1:
                    panelItems.SetActive(true);
                    currentOpenedPanel = panelItems;
                    rect_GlowImage.SetParent(rect_btnItems);
                    break;
                default:
                    // Only 0 (heroes) and 1 (items) are valid; for any other id the old panel is
                    // already hidden and currentTab already changed before this throws.
                    throw new ArgumentOutOfRangeException();
            }
            // SetParent keeps the world position, so the glow's position and scale are reset to
            // sit at the new button's anchor.
            rect_GlowImage.anchoredPosition3D = Vector3.zero;
            rect_GlowImage.localScale = Vector3.one;
            // Runs on every tab open, including the one from Awake and OnEnable, not only on user
            // clicks.
            GameSettingManager.ButtonClicked();
        }

        

        public void ClosePanel() {
            EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(),false);
        }

    }
}
