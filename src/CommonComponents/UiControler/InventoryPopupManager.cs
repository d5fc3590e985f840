/*
 * Coordinates the inventory screen's panels and popups. OnEnable registers a back-press handler,
 * reparents the shared storage panel into this screen, subscribes to UniRx broker messages and
 * EventDispatcher events, then dispatches a Normal storage state; OnDisable removes the same
 * listeners and clears the broker subscriptions. Most popup handlers spawn their popup through
 * TrashMan on first use, parent it to popupContainer, show it behind a cover and register a back
 * handler that hides the cover again. The last storage state is kept in _currentState and gates
 * item-detail popups, while two toggles switch between the storage panel and the hero info panel.
 */
using System.Collections;
using System.Linq;
using Common;
using Common.UI.Popup;
using Common.Utilities;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Common;
using GameEvent.Events.Hero;
using GameEvent.Events.Inventory;
using GameEvent.Events.Popup;
using Hero.Data;
using Hero.Models;
using Hero.UI_Controler;
using Hero.UI_Controler.Popup;
using Inventory.Models;
using Inventory.UIControler;
using Inventory.UIControler.StoragePanel;
using JetBrains.Annotations;
using Popup;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Managers.Inventory;

namespace CommonComponents.UiControler
{
    public class InventoryPopupManager : MonoBehaviour
    {
        /// <summary>
        /// Singleton dispatcher cached in Awake; OnDisable checks it for null before unregistering.
        /// </summary>
        EventDispatcher _eventDispatcher;

        /// <summary>
        /// Enabled or disabled by SetStateGraphicRaycaster events, which turns UI raycasting on
        /// this canvas on or off.
        /// </summary>
        [SerializeField] private GraphicRaycaster _graphicRaycaster;

        /// <summary>
        /// Effect prefab spawned through TrashMan on each hero upgrade and despawned after four
        /// seconds.
        /// </summary>
        [SerializeField] private GameObject effectPowerUp;

        /// <summary>
        /// Item detail panel for equipped items; its ItemDetailPopup receives both the item and the
        /// slot id.
        /// </summary>
        [SerializeField] private GameObject _goPanelLeft;
        /// <summary>
        /// Item detail panel for items that are not equipped; its ItemDetailPopup receives only the
        /// item.
        /// </summary>
        [SerializeField] private GameObject _goPanelRight;
        /// <summary>
        /// Parent for the hero result, skill detail and sell popups spawned on first use.
        /// </summary>
        [SerializeField] private RectTransform popupContainer;
        /// <summary>
        /// Parent for each spawned power-up effect instance.
        /// </summary>
        [SerializeField] private RectTransform powerupPosition;
        /// <summary>
        /// Shown behind a cover whenever an OpenQuickSellPopup message arrives.
        /// </summary>
        [SerializeField] private RectTransform popupQuickSell;


        [Space(10f)] [Header("Popup Path")] [SerializeField]
        private string popupLevelUpPath;

        /// <summary>
        /// Path of the hero result popup, spawned once and reused by both the power-up handler and
        /// the level-up-complete handler.
        /// </summary>
        [SerializeField] private string popupShowHeroAttributePath;
        [SerializeField] private string popupItemDetailPath;
        /// <summary>
        /// Path of the skill detail popup, spawned on the first skill icon click.
        /// </summary>
        [SerializeField] private string popupSkillDetailPath;
        /// <summary>
        /// Path of the sell popup, spawned on the first sell request.
        /// </summary>
        [SerializeField] private string popupSellItemPath;

        GameObject popupOutOfResourceObject;
        GameObject popupUpgradeHeroObject;
        /// <summary>
        /// Level-up panel opened by OpenLevelupPanel; it must carry a LevelUpHeroUi component.
        /// </summary>
        [SerializeField] private RectTransform popupLevelup;

        [SerializeField] private RectTransform popupPowerUp;

        GameObject _goSellItemsPopup;

        /// <summary>
        /// Null until first needed; ShowPopupPowerUpComplete and OnHeroLevelUpConplete1 share this
        /// one instance.
        /// </summary>
        GameObject popupShowHeroAfterLevelUp;

        GameObject _goPopupShowSkillDetail;

        PopupOutOfResource popupOutOfResource;
        /// <summary>
        /// Cached from the spawned skill popup so later refreshes skip GetComponent.
        /// </summary>
        HeroSkillPopUp _heroSkillPopUp;

        /// <summary>
        /// Last state seen from ChangeStorageStateEvent; item clicks open detail panels only while
        /// it is Normal.
        /// </summary>
        StorageState _currentState = StorageState.Normal;

        /// <summary>
        /// Anchored position and parent applied to the shared storage panel every time this screen
        /// is enabled.
        /// </summary>
        [Header("Storage")] [SerializeField] private Vector3 storagePosition;
        [SerializeField] private RectTransform storageParent;

        /// <summary>
        /// Each toggle's handler acts only when that toggle turns on: items shows storage and hides
        /// hero info, hero info does the reverse.
        /// </summary>
        [Space(10f)] [SerializeField] private Toggle _toggleShowItems;
        [SerializeField] private Toggle _toggleShowHeroInfo;

        [SerializeField] private GameObject _goPanelHeroInfo;

        /// <summary>
        /// Its ButtonBack is invoked by the back-press handler, and the object itself is passed as
        /// that handler's owner.
        /// </summary>
        [Space(10f)] [SerializeField] private GameObject btnBack;


        /// <summary>
        /// Holds the UniRx subscriptions made in OnEnable; clearing them in OnDisable disposes them
        /// and lets the next enable subscribe again without duplicates.
        /// </summary>
        CompositeDisposable disposable = new CompositeDisposable();

        // Use this for initialization
        void Awake()
        {
            // Toggle listeners are added here rather than in OnEnable, so they are attached once
            // and survive enable cycles.
            _eventDispatcher = Singleton<EventDispatcher>.Instance;
            _toggleShowItems.onValueChanged.AddListener(OnToggleShowItemChange);
            _toggleShowHeroInfo.onValueChanged.AddListener(OnToggleShowHeroInfoChange);
        }

        void OnEnable()
        {
            // A back press both dispatches back-to-last-screen and starts the loading transition
            // in OnBtnBackPressed that closes the storage panel.
            ApplicationHandler.AddBackPressListenner(() =>
            {
                btnBack.GetComponent<ButtonBack>().BackToLastScene();
                OnBtnBackPressed();
            }, btnBack);
            
            // The storage panel belongs to PanelHolderManager and is shared, so it is reparented,
            // rescaled and repositioned on each enable and shown only if the items toggle is on.
            var storage = PanelHolderManager.Instance.PanelStorage;
            storage.SetParent(storageParent);
            storage.localScale = Vector3.one;
            storage.anchoredPosition3D = storagePosition;
            storage.gameObject.SetActive(_toggleShowItems.isOn);



            // These two messages come through the UniRx broker rather than the EventDispatcher and
            // are released through disposable.
            MessageBroker.Default.Receive<HeroSkillIconClickedEvent>()
                .Subscribe(OnSkillItemClicked)
                .AddTo(disposable);

            MessageBroker.Default.Receive<OpenQuickSellPopup>()
                .Subscribe(OnGetEventOpenQuickSell)
                .AddTo(disposable);

            _eventDispatcher.AddListener<ItemClickEvent>(OnItemClick);
            _eventDispatcher.AddListener<OpenPopupHeroLevelUpComplete>(OnHeroLevelUpConplete1);
            _eventDispatcher.AddListener<RequestSellItemListEvent>(OnSellItems);
            _eventDispatcher.AddListener<HeroSkillUpgradedEvent>(OnSkillUpgrade);
            _eventDispatcher.AddListener<CloseAllPopupEvent>(CloseAllPopup);
            _eventDispatcher.AddListener<HeroUpgradeEvent>(OnHeroUpgradeComplete);
            _eventDispatcher.AddListener<OpenPopupHeroLevelupEvent>(OpenLevelupPanel);
            _eventDispatcher.AddListener<SetStateGraphicRaycaster>(HandleGraphicRaycaster);
            _eventDispatcher.AddListener<ChangeStorageStateEvent>(OnStorageStateChange);


            // Dispatched after OnStorageStateChange is registered, so this component's own
            // _currentState is also reset to Normal.
            _eventDispatcher.Dispatch(new ChangeStorageStateEvent(StorageState.Normal));
        }


        private void OnGetEventOpenQuickSell(OpenQuickSellPopup openQuickSellPopup)
        {
            // Shows the quick-sell panel with a cover, using the same flags as the other open
            // calls.
            EventDispatcherPortal.ShowUIWithCoverEvent(popupQuickSell, true, true);
        }

        void OnDisable()
        {
            if (_eventDispatcher != null)
            {
                // Must mirror the OnEnable registrations one for one, or handlers would keep
                // firing on a disabled screen or be added twice on re-enable.
                _eventDispatcher.RemoveListener<ItemClickEvent>(OnItemClick);
                _eventDispatcher.RemoveListener<OpenPopupHeroLevelUpComplete>(OnHeroLevelUpConplete1);
                _eventDispatcher.RemoveListener<RequestSellItemListEvent>(OnSellItems);
                _eventDispatcher.RemoveListener<HeroSkillUpgradedEvent>(OnSkillUpgrade);
                _eventDispatcher.RemoveListener<CloseAllPopupEvent>(CloseAllPopup);
                _eventDispatcher.RemoveListener<HeroUpgradeEvent>(OnHeroUpgradeComplete);
                _eventDispatcher.RemoveListener<OpenPopupHeroLevelupEvent>(OpenLevelupPanel);
                _eventDispatcher.RemoveListener<SetStateGraphicRaycaster>(HandleGraphicRaycaster);
                _eventDispatcher.RemoveListener<ChangeStorageStateEvent>(OnStorageStateChange);
            }

            this.disposable.Clear();
        }


        private void OnStorageStateChange(ChangeStorageStateEvent @event)
        {
            _currentState = @event.State;
        }

        private void HandleGraphicRaycaster(SetStateGraphicRaycaster @event)
        {
            // Skipped when no raycaster is assigned in the inspector.
            if (_graphicRaycaster != null)
            {
                _graphicRaycaster.enabled = @event.Enable;
            }
        }

        private void OpenLevelupPanel(OpenPopupHeroLevelupEvent @event)
        {
            // Setting isOn fires OnToggleShowItemChange when the value changes, which resets
            // StorageUi to Normal, so the LevelUp state must be dispatched after these two lines.
            _toggleShowItems.isOn = true;
            _toggleShowHeroInfo.isOn = false;

            _eventDispatcher.Dispatch(new ChangeStorageStateEvent(StorageState.LevelUp));

            // The experience item from the event is set before the panel activates, and the
            // currently selected hero after it.
            popupLevelup.GetComponent<LevelUpHeroUi>().ExpItemSelected = @event.ExpItemId;
            popupLevelup.gameObject.SetActive(true);

            popupLevelup.GetComponent<LevelUpHeroUi>()
                .CurrentHero = HeroUiManager.Instance.CurrentHeroSelected;
            // Back press calls the panel's Close.
            ApplicationHandler.AddBackPressListenner(() => { popupLevelup.GetComponent<LevelUpHeroUi>().Close(); },
                popupLevelup.gameObject);
        }

        private void OnHeroUpgradeComplete(HeroUpgradeEvent @event)
        {
            PlayeffectPowerUp(@event.Id);
        }

        void PlayeffectPowerUp(HeroId id)
        {
            // Spawns a pooled effect under powerupPosition at 45 units up, restarts its first
            // child's particle system and despawns it after 4 seconds.
            var popup = TrashMan.spawn(effectPowerUp);
            popup.transform.SetParent(powerupPosition);
            popup.transform.localScale = new Vector3(1f, 1f, 1f);
            popup.transform.rectTransform().anchoredPosition3D = new Vector3(0,45f,0);
            var par = popup.transform.GetChild(0).GetComponent<ParticleSystem>();
            // Stopping first makes a reused instance replay from the start.
            if (par.isPlaying)
                par.Stop();
            par.Play();
            TrashMan.despawnAfterDelay(popup, 4f);
            // The result popup follows 3.5 seconds later, before the effect's 4-second despawn.
            StartCoroutine(ShowPopupPowerUpComplete(id));
        }

        private IEnumerator ShowPopupPowerUpComplete(HeroId id)
        {
            yield return CommonStaticFields.WaitForSeconds(3.5f);
            // Spawned and parented only on first use; later calls reuse the same instance.
            if (popupShowHeroAfterLevelUp == null)
            {
                popupShowHeroAfterLevelUp = TrashMan.spawn(popupShowHeroAttributePath);
                popupShowHeroAfterLevelUp.transform.rectTransform().SetAnchor(AnchorPresets.MiddleCenter);
                popupShowHeroAfterLevelUp.transform.rectTransform().SetParentAndResetTransform(popupContainer);
            }

            popupShowHeroAfterLevelUp.SetActive(true);
            // Refreshes from the hero id, whereas OnHeroLevelUpConplete1 assigns the whole event
            // to InputEvent.
            popupShowHeroAfterLevelUp.GetComponent<HeroLevelUpcompletePopup>().RefreshPopupUpgradeComplete(id);
            _eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupShowHeroAfterLevelUp.transform.rectTransform(),
                true, true));
            // The back handler hides the popup by sending the same cover event with false.
            ApplicationHandler.AddBackPressListenner(() =>
            {
                EventDispatcherPortal.Dispatch(
                    new ShowUIWithCoverEvent(popupShowHeroAfterLevelUp.transform.rectTransform(), false, true));
            }, popupShowHeroAfterLevelUp);
        }

        void CloseAllPopup(CloseAllPopupEvent @event)
        {
        }

        private void OnSkillItemClicked(HeroSkillIconClickedEvent @event)
        {
            // The first click spawns the popup, caches its HeroSkillPopUp, makes it interactable
            // and centers it in popupContainer.
            if (_goPopupShowSkillDetail == null)
            {
                _goPopupShowSkillDetail = TrashMan.spawn(popupSkillDetailPath);
                _heroSkillPopUp = _goPopupShowSkillDetail.GetComponent<HeroSkillPopUp>();
                _heroSkillPopUp.Interactable = true;

                _goPopupShowSkillDetail.transform.rectTransform().SetAnchor(AnchorPresets.MiddleCenter);
                _goPopupShowSkillDetail.transform.rectTransform().SetParentAndResetTransform(popupContainer);
            }
            // The cover is shown before the popup activates and refreshes with the clicked hero,
            // skill and level.
            _eventDispatcher.Dispatch(new ShowUIWithCoverEvent(
                _goPopupShowSkillDetail.transform.rectTransform(),
                true, true));

            _goPopupShowSkillDetail.SetActive(true);
            _heroSkillPopUp.RefreshUi(@event.HeroId, @event.SkillId, @event.SkillLevel);

            ApplicationHandler.AddBackPressListenner(() =>
            {
                EventDispatcherPortal.Dispatch(
                    new ShowUIWithCoverEvent(_goPopupShowSkillDetail.transform.rectTransform(), false, true));
            }, _goPopupShowSkillDetail);
        }

        void OnSkillUpgrade(HeroSkillUpgradedEvent @event)
        {
            // Refreshes with the new level only while the popup is visible; a hidden popup gets
            // fresh data on the next icon click.
            if (_goPopupShowSkillDetail.activeSelf)
            {
                _heroSkillPopUp.RefreshUi(@event.HeroId, @event.SkillId, @event.SkillNewLevel);
            }
        }


        private void OnItemClick(ItemClickEvent @event)
        {
            // Ignored in any state other than Normal, such as the LevelUp state set by
            // OpenLevelupPanel.
            if (_currentState != StorageState.Normal)
                return;

            OpenItemDetailPopup(@event);
        }

        void OpenItemDetailPopup(ItemClickEvent @event)
        {
            // Equipped items open the left panel and others the right; each panel gets a back
            // handler that hides its cover and calls Hide.
            if (@event.Item.IsEquiped)
            {
                _goPanelLeft.SetActive(true);

                ApplicationHandler.AddBackPressListenner(() =>
                {
                    EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(_goPanelLeft.transform.rectTransform(),
                        false, true));
                    _goPanelLeft.GetComponent<ItemDetailPopup>().Hide();
                }, _goPanelLeft);
            }


            if (!@event.Item.IsEquiped)
            {
                _goPanelRight.SetActive(true);

                ApplicationHandler.AddBackPressListenner(() =>
                {
                    EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(_goPanelRight.transform.rectTransform(),
                        false, true));
                    _goPanelRight.GetComponent<ItemDetailPopup>().Hide();
                }, _goPanelRight);
            }

            // Only the left panel, for equipped items, receives a slot id.
            if (@event.Item.IsEquiped)
            {
                _goPanelLeft.GetComponent<ItemDetailPopup>().Item = @event.Item;
                _goPanelLeft.GetComponent<ItemDetailPopup>().SlotId = @event.SlotId;

                // The flag tells listeners which panel opened: true for the equipped left panel,
                // false for the right.
                _eventDispatcher.Dispatch(new PanelItemDetailOpenedEvent(true));
            }
            else
            {
                _goPanelRight.GetComponent<ItemDetailPopup>().Item = @event.Item;

                _eventDispatcher.Dispatch(new PanelItemDetailOpenedEvent(false));
            }
        }

        private void OnHeroLevelUpConplete1(OpenPopupHeroLevelUpComplete @event)
        {
            // Same first-use spawn as ShowPopupPowerUpComplete, so both handlers work whichever
            // runs first.
            if (popupShowHeroAfterLevelUp == null)
            {
                popupShowHeroAfterLevelUp = TrashMan.spawn(popupShowHeroAttributePath);
                popupShowHeroAfterLevelUp.transform.rectTransform().SetAnchor(AnchorPresets.MiddleCenter);
                popupShowHeroAfterLevelUp.transform.rectTransform().SetParentAndResetTransform(popupContainer);
            }

            _eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupShowHeroAfterLevelUp.transform.rectTransform(),
                true, true));
            popupShowHeroAfterLevelUp.SetActive(true);
            // The popup receives the whole event rather than a hero id.
            popupShowHeroAfterLevelUp.GetComponent<HeroLevelUpcompletePopup>().InputEvent = @event;

            ApplicationHandler.AddBackPressListenner(() =>
            {
                EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(popupShowHeroAfterLevelUp.transform.rectTransform(),
                    false, true));
            }, popupShowHeroAfterLevelUp);
        }

        private void OnSellItems(RequestSellItemListEvent @event)
        {
            // Spawned and centered in popupContainer only on the first sell request.
            if (_goSellItemsPopup == null)
            {
                _goSellItemsPopup = TrashMan.spawn(popupSellItemPath);

                _goSellItemsPopup.transform.rectTransform().SetAnchor(AnchorPresets.MiddleCenter);
                _goSellItemsPopup.transform.rectTransform().SetParentAndResetTransform(popupContainer);
            }

            _eventDispatcher.Dispatch(new ShowUIWithCoverEvent(_goSellItemsPopup.transform.rectTransform(), true,
                true));
            _goSellItemsPopup.SetActive(true);
            // Hands the request event to the popup's SellItemEvent each time, so a reused popup
            // shows the latest request.
            _goSellItemsPopup.GetComponent<SellItemPopup>().SellItemEvent = @event;
            ApplicationHandler.AddBackPressListenner(() =>
            {
                EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(_goSellItemsPopup.transform.rectTransform(),
                    false, true));
            }, _goSellItemsPopup);
        }

        #region Ui event handle

        /// <summary>
        /// Exit storage
        /// </summary>
        public void OnBtnBackPressed()
        {
            // Shows a loading screen of type LoadScene and passes HideStoragePanel as the
            // delegate, so the shared storage panel is closed through PanelHolderManager.
            _eventDispatcher.Dispatch(
                new LoadingScreenEvent(LoadingType.LoadScene, HideStoragePanel));
        }

        void HideStoragePanel()
        {
            PanelHolderManager.Instance.ClosePanel(GamePanel.Storage);
        }

        void OnToggleShowItemChange(bool isSelected)
        {
            if (isSelected)
            {
                _goPanelHeroInfo.SetActive(false);
                PanelHolderManager.Instance.PanelStorage.gameObject.SetActive(true);

                // Resets StorageUi to Normal; OpenLevelupPanel depends on dispatching LevelUp
                // after this runs.
                StorageUi.Instance.CurrentState = StorageState.Normal;
            }
        }

        void OnToggleShowHeroInfoChange(bool isSelected)
        {
            if (isSelected)
            {
                _goPanelHeroInfo.SetActive(true);
                PanelHolderManager.Instance.PanelStorage.gameObject.SetActive(false);

                var hero = HeroUiManager.Instance.CurrentHeroSelected;
                // Reloads the hero's item list from InventoryManager before binding, so the info
                // panel shows the hero's current items.
                hero.HeroItems = Singleton<InventoryManager>.Instance.GetHeroItems(hero.HeroId).Values.ToList();

                _goPanelHeroInfo.GetComponent<HeroInfoUi>().Hero = hero;
                _goPanelHeroInfo.GetComponent<HeroInfoUi>().RefreshUi();
            }
        }

        #endregion
    }
}
