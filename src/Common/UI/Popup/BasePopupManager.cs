/*
 * Opens the game's popups and panels when asked. It listens for popup events on two channels: an
 * EventDispatcher singleton and the UniRx MessageBroker. Each handler spawns its prefab by path
 * through TrashMan on the first request, parents it under GameMainCanvas and keeps the instance in
 * a field, so later requests reuse the same object. The handler then fills the popup's component
 * with data from the event and requests display with a ShowUIWithCoverEvent whose show flag is
 * true. Most handlers also register a back-press closure that sends the same event with the flag
 * false. Awake must fetch the dispatcher and databases before OnEnable registers listeners, and
 * OnDisable undoes both kinds of registration.
 */
#region Library

using Arena_System.Logic;
using Arena_System.Ui;
using Assets.Scripts.DradaNo.Base.GameEvents;
using MapSystem.DataBase;
using Assets.Scripts.MapSystem.UI_Controler.ChestReward;
using Assets.Scripts.Platforms.Publish.Facebook;
using Common.Utilities;
using CreepSystem;
using CreepSystem.Manager;
using Database;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events.Common;
using GameEvent.Events.Hero;
using GameEvent.Events.Inventory;
using GameEvent.Events.Popup;
using GameEvent.Events.Reward;
using GameEvent.Events.Spell;
using DradaNo.Cristmas.Ui;
using DradaNo.SubEvents.HeroPackWithLimitTime.Ui;
using Hero;
using Hero.Manager;
using Inventory.LogicManger;
using Inventory.Models;
using LuckySummon.Ui;
using Popup;
using Scene_Main_Menu.Special_Shop.Combo;
using Services;
using Spell;
using Spell.Logic;
using StarterPackSystem;
using Subscription.Logic;
using System;
using UI;
using UniRx;
using UnityEngine;

#endregion

namespace Common.UI.Popup
{
    /// <summary>
    /// MonoBehaviour that owns every popup instance it spawns. Prefab paths come from the
    /// Inspector, and each path pairs with a private field that stays null until the first matching
    /// event arrives. A Unity object that has been destroyed compares equal to null, so a destroyed
    /// popup is spawned again on its next request.
    /// </summary>
    public class BasePopupManager : MonoBehaviour
    {
        /// <summary>
        /// Resource path passed to TrashMan.spawn the first time the out-of-resource popup is
        /// opened; the other path fields below are used the same way by their own handlers.
        /// </summary>
        [SerializeField] private string popupOutOfResourcePrefabPath;
        [SerializeField] private string popupExpandPrefabPath;
        [SerializeField] private string popupHeroUpgradePrefabPath;
        /// <summary>
        /// Path for the single toast instance used by OnShowToast.
        /// </summary>
        [SerializeField] private string toasPrefapPath;
        [SerializeField] private string popupPerparePanelPath;
        [SerializeField] private string popupCraftPath;
        
        /// <summary>
        /// Paths for the reward popups. Each one is spawned on the first reward event of its kind
        /// and reused after that.
        /// </summary>
        [Space(10f)]
        [Header("Popup Reward")]
        [SerializeField] private string popupItemRewardPath;
        [SerializeField] private string popupHeroRewardPath;
        [SerializeField] private string popupCreepRewardPath;
        [SerializeField] private string popupRewardV1path;
        [SerializeField] private string popupShowMultilItempath;
        
        [Space(10f)]
        [SerializeField] private string popupUnlockSpellPath;
        [SerializeField] private string popupMessagePath;
        [SerializeField] private string popupPopupFullInventoryPath;
        [SerializeField] private string popupPopupSupportPath;

        [Space(10f)]
        [SerializeField] private string popupFbFriendPath;
        /// <summary>
        /// Cached friend popup spawned from popupFbFriendPath by OnOpenFbPopup.
        /// </summary>
        private RectTransform popupFbFriend;
        private FacebookManager popupFbManager;

        [Space(10f)]
        [SerializeField] private string popupSaleHeroPath;
        
        [Space(10f)]
        [Header("Arena Popus")]
        [Space(4f)]
        [SerializeField] private string mathHistoryPopupPath;
        /// <summary>
        /// Both history events (offline and regular) reuse this one instance. They differ only in
        /// the showMode they write before showing it.
        /// </summary>
        private RectTransform mathHistoryPopupRectTransform;
        /// <summary>
        /// History panel component, fetched once at spawn time so that each request can set
        /// showMode on it.
        /// </summary>
        private ArenaHistoryPanelUi arenaHistoryPanelUi;
        [SerializeField] private string showArenaRankPopupPath;
        private RectTransform showArenaRankPopupRectTransform;
        private ArenaRankPopup arenaRankUi;
        [SerializeField] private string arenaSeasonRewardPopupPath;
        private RectTransform arenaSeasonRewardRectTransform;
        /// <summary>
        /// Season reward panel component, refreshed one frame after the panel is shown.
        /// </summary>
        private ArenaSeasonRewardPanel arenaSeasonRewardPanel;

        [Space(10f)]
        [SerializeField] private string chestPreviewRewardPopupPath;
        private RectTransform chestPreviewRewardRectTransform;
        /// <summary>
        /// Preview component. Its chestData is replaced on every request before the deferred
        /// refresh runs.
        /// </summary>
        private ChestRewardPreviewPanelUi chestRewardPreview;

        [Space(10f)]
        [SerializeField] private string cristmasEventPanelPath;
        private RectTransform cristmasEventPanelRectTransform;
        private EventPanelManager eventPanelManager;

        [Space(10f)]
        [SerializeField] private string subscriptionPanelPath;
        private RectTransform subscriptionRectTransform;

        private RectTransform popupSaleHeroRectTransform;
        /// <summary>
        /// Combo handler component, looked up once when the sale popup is first spawned.
        /// </summary>
        private ComboPanelUiHandler popupSaleCombo;
        
        private GameObject popupSupportObj;
        private RectTransform popupSupportRectTransform;
        
        /// <summary>
        /// The popups below are stored as GameObjects. Their RectTransform is fetched through
        /// rectTransform() each time it is needed rather than being cached.
        /// </summary>
        private GameObject popupMessage;
        private GameObject popupOutOfResourceObject;
        private GameObject popupExpandSlotObject;
        private GameObject popupUpgradeHeroObject;
        /// <summary>
        /// Single toast instance. Its Text children are overwritten on every toast, so only the
        /// newest message is visible.
        /// </summary>
        private GameObject toastObject;
        
        
        
        
        private GameObject popupUnlockSpell;
        private GameObject popupPrepareBattelePane;
        private RectTransform popUpCraftRect;
        private RectTransform popUpMessageRect;
        private RectTransform popUpFullInventoryRectTransform;

        private GameObject popupRewardItem;
        private GameObject popupRewardHero;

        private GameObject popupRewardCreep;
        private RectTransform popupRewardV1RectTransform;
        /// <summary>
        /// V1 reward component, cached at spawn so that each request can assign its item list and
        /// refresh it.
        /// </summary>
        private PopupShowItemV1 popupShowItemV1;
        private RectTransform popupShowMultiItemTransform;
        /// <summary>
        /// Multi-item reward component, cached at spawn so that each request can assign the list
        /// and start the reveal.
        /// </summary>
        private PopupShowMultilItem popupShowMultilItem;

        /// <summary>
        /// Set in Awake. OnEnable, OnDisable and most handlers dispatch or register through it.
        /// </summary>
        private EventDispatcher eventDispatcher;
        private ItemDatabaseManager itemDatabase;
        private HeroDatabaseManager heroDatabase;
        private CreepDatabaseManager creepDatabase;
        /// <summary>
        /// Holds every MessageBroker subscription made in OnEnable, plus the one-frame timers that
        /// are added to it. OnDisable clears it, which disposes them all at once.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable();

        //Limit Time PopUp
        [Space(10f)]
        [SerializeField] private string heroPackTimeLimitPanelPrefabPath;
        /// <summary>
        /// Cached time-limited hero pack panel, spawned on its first open event.
        /// </summary>
        private RectTransform packTimeLimitRectTransform;

        [Space(10f)]
        [SerializeField] private string starterPackPanelPath;
        /// <summary>
        /// Cached starter pack panel, spawned on its first show event.
        /// </summary>
        private RectTransform starterPackPanel;

        /// <summary>
        /// Unity runs Awake before the first OnEnable, so the dispatcher and database managers
        /// fetched here are ready when OnEnable subscribes and when handlers later look up items
        /// and heroes by id.
        /// </summary>
        private void Awake()
        {
            eventDispatcher = Singleton<EventDispatcher>.Instance;
            itemDatabase = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
            heroDatabase = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            heroDatabase = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
        }



        /// <summary>
        /// Registers the handlers on two channels. Dispatcher listeners are removed one by one in
        /// OnDisable, while broker subscriptions are collected in disposable.
        /// OpenMessagePopupEvent, OpenPopupOutOfResource and ShowPopupHero are received on both
        /// channels by the same method, so the popup opens whichever channel raises the event.
        /// </summary>
        private void OnEnable()
        {
            eventDispatcher.AddListener<OpenPopupOutOfResource>(OnOpenResourcePopup);
            eventDispatcher.AddListener<OpenPopupUpgradeHeroEvent>(OnOpenPopupUpgradeHero);
            eventDispatcher.AddListener<OpenPopupCraftEvent>(OnOpenPopupCraft);
            eventDispatcher.AddListener<OpenPopupCreepReward>(OpenPopupShowCreep);
            eventDispatcher.AddListener<ShowPopupHero>(OpenPopupShowHero);
            eventDispatcher.AddListener<OpenPopupUnlockSpellEvent>(HandlerEventOpenUnlockSpell);
            eventDispatcher.AddListener<OpenMessagePopupEvent>(OpenMessagePopup);
            eventDispatcher.AddListener<OpenPopupFullInventoryEvent>(HandlerPopupInventoryFull);
            eventDispatcher.AddListener<ShowToastEvent>(OnShowToast);

            // Broker subscriptions are matched by message type. AddTo puts each one in disposable
            // so that a single Clear ends all of them when the component is disabled.
            MessageBroker.Default.Receive<OpenPopupExpandSlotEvent>().Subscribe(OnOpenPopupExpandInventorySlot)
                .AddTo(disposable);
            MessageBroker.Default.Receive<OpenMessagePopupEvent>().Subscribe(OpenMessagePopup).AddTo(disposable);
            MessageBroker.Default.Receive<OpenPopupShowRewardV1Event>().Subscribe(OnShowItemRewardV1)
                .AddTo(disposable);
            MessageBroker.Default.Receive<OpenPopupMultilItem>().Subscribe(OnOpenPopupShowMultilItem)
                .AddTo(disposable);
            MessageBroker.Default.Receive<OpenPopupItemReward>().Subscribe(OpenPopupShowItem).AddTo(disposable);
            MessageBroker.Default.Receive<OpenPopupShowFCMId>().Subscribe(OnShowPopupSupport).AddTo(disposable);
            MessageBroker.Default.Receive<OpenFbPopupEvent>().Subscribe(OnOpenFbPopup).AddTo(disposable);
            MessageBroker.Default.Receive<ShowHeroSalePopupEvent>().Subscribe(OnOpenPopupSale).AddTo(disposable);
            MessageBroker.Default.Receive<OpenPopupOutOfResource>().Subscribe(OnOpenResourcePopup).AddTo(disposable);
            MessageBroker.Default.Receive<ArenaEvents>().Subscribe(OnGetArenaEvents).AddTo(disposable);
            MessageBroker.Default.Receive<OpenChestRewardPreviewPopup>().Subscribe(OnGetEventOpenPanelPreviewReward)
                .AddTo(disposable);
            MessageBroker.Default.Receive<ShowCristmasEventPanelEvent>().Subscribe(ShowCristmasEventPanel)
                .AddTo(disposable);
            MessageBroker.Default.Receive<ShowSubscriptionPanelEvent>().Subscribe(ShowSubscriptionPanel)
                .AddTo(disposable);
            MessageBroker.Default.Receive<ShowPopupHero>().Subscribe(OpenPopupShowHero).AddTo(disposable);
            MessageBroker.Default.Receive<OpenHeroPackTimeLimitPanelEvent>().Subscribe(OnGetEventOpenTimeLimitShop)
                .AddTo(disposable);
            MessageBroker.Default.Receive<ShowStarterPackEvent>().Subscribe(OnShowStarterPack).AddTo(disposable);
        }

        /// <summary>
        /// Mirrors OnEnable. Each RemoveListener passes the same method group given to AddListener,
        /// and two delegates built from the same method on the same instance compare equal, so the
        /// dispatcher can match and remove them. The null guard skips removal when no dispatcher
        /// was stored.
        /// </summary>
        private void OnDisable()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<OpenPopupOutOfResource>(OnOpenResourcePopup);
                eventDispatcher.RemoveListener<OpenPopupUpgradeHeroEvent>(OnOpenPopupUpgradeHero);
                eventDispatcher.RemoveListener<OpenPopupCraftEvent>(OnOpenPopupCraft);
                eventDispatcher.RemoveListener<OpenPopupCreepReward>(OpenPopupShowCreep);
                eventDispatcher.RemoveListener<ShowPopupHero>(OpenPopupShowHero);
                eventDispatcher.RemoveListener<OpenPopupUnlockSpellEvent>(HandlerEventOpenUnlockSpell);
                eventDispatcher.RemoveListener<OpenMessagePopupEvent>(OpenMessagePopup);
                eventDispatcher.RemoveListener<OpenPopupFullInventoryEvent>(HandlerPopupInventoryFull);
                eventDispatcher.RemoveListener<ShowToastEvent>(OnShowToast);
            }

            // UniRx's Clear disposes every subscription in the composite but leaves the composite
            // usable. The next OnEnable can therefore add new subscriptions to the same object,
            // which Dispose would not allow.
            disposable.Clear();
        }

        #region EventHandle

        /// <summary>
        /// Hero sale popup. It is spawned once and moved to a fixed local position instead of the
        /// canvas centre. It is then activated and shown on every call. The back-press closure
        /// hides it with the same cover event and the flag false.
        /// </summary>
        private void OnOpenPopupSale(ShowHeroSalePopupEvent showHeroSalePopupEvent)
        {
            if (popupSaleHeroRectTransform == null)
            {
                popupSaleHeroRectTransform = TrashMan.spawn(popupSaleHeroPath).GetComponent<RectTransform>();
                popupSaleHeroRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                // Set after SetParentAndResetTransform so that the position is applied relative to
                // the canvas parent and is not replaced by the parenting step.
                popupSaleHeroRectTransform.localPosition = new Vector3(0f, 39.23696f, 0f);
                popupSaleCombo = popupSaleHeroRectTransform.GetComponent<ComboPanelUiHandler>();
            }

            popupSaleHeroRectTransform.gameObject.SetActive(true);
            // The last three arguments are repeated unchanged in the closing call below; only the
            // first flag changes from true to false.
            EventDispatcherPortal.ShowUIWithCoverEvent(popupSaleHeroRectTransform, true, true, 230f);

            // The closure reads the field rather than a local copy, so it acts on whatever
            // instance the field holds when back is pressed.
            ApplicationHandler.AddBackPressListenner(() =>
            {
                EventDispatcherPortal.ShowUIWithCoverEvent(popupSaleHeroRectTransform, false, true, 230f);
            }, popupSaleHeroRectTransform.gameObject);
        }

        /// <summary>
        /// Chest preview popup. The event's chest data is assigned and the panel is shown at once.
        /// RefreshUi is deferred by one frame with TimerFrame(1) so that it runs after the show
        /// request. The timer goes into disposable, so disabling the manager before the next frame
        /// cancels the refresh.
        /// </summary>
        private void OnGetEventOpenPanelPreviewReward(OpenChestRewardPreviewPopup @event)
        {
            if (chestPreviewRewardRectTransform == null)
            {
                chestPreviewRewardRectTransform = TrashMan.spawn(chestPreviewRewardPopupPath).GetComponent<RectTransform>();
                chestPreviewRewardRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                chestPreviewRewardRectTransform.localPosition = new Vector3(0f, 0f, 0f);
                chestRewardPreview = chestPreviewRewardRectTransform.GetComponent<ChestRewardPreviewPanelUi>();
            }

            // Assigned before the deferred refresh. Because the instance is reused, the panel
            // keeps the previous chest until this line runs.
            chestRewardPreview.chestData = @event.chestData;
            EventDispatcherPortal.ShowUIWithCoverEvent(chestPreviewRewardRectTransform, true, true, 230f);
            Observable.TimerFrame(1).Subscribe((l) =>
            {
                chestRewardPreview.RefreshUi();
            }).AddTo(disposable);
            ApplicationHandler.AddBackPressListenner(() =>
            {
                EventDispatcherPortal.ShowUIWithCoverEvent(chestPreviewRewardRectTransform, false, true, 230f);
            }, chestPreviewRewardRectTransform.gameObject);
        }

        /// <summary>
        /// Time-limited hero pack panel. It is spawned once and shown with cover. The event carries
        /// no data used here, and no back-press closure is registered.
        /// </summary>
        private void OnGetEventOpenTimeLimitShop(OpenHeroPackTimeLimitPanelEvent @event)
        {
            if (packTimeLimitRectTransform == null)
            {
                packTimeLimitRectTransform = TrashMan.spawn(heroPackTimeLimitPanelPrefabPath).GetComponent<RectTransform>();
                packTimeLimitRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                packTimeLimitRectTransform.localPosition = new Vector3(0f, 0f, 0f);
            }
            EventDispatcherPortal.ShowUIWithCoverEvent(packTimeLimitRectTransform, true, true, 230f);

        }
        /// <summary>
        /// Starter pack panel, using the same spawn-once-and-show pattern. The event's contents are
        /// not read.
        /// </summary>
        private void OnShowStarterPack(ShowStarterPackEvent showStarterPackEvent)
        {
            if (starterPackPanel == null)
            {
                starterPackPanel = TrashMan.spawn(starterPackPanelPath).GetComponent<RectTransform>();
                starterPackPanel.SetParentAndResetTransform(GameMainCanvas.Instance);
                starterPackPanel.localPosition = new Vector3(0f, 0f, 0f);
            }
            EventDispatcherPortal.ShowUIWithCoverEvent(starterPackPanel, true, true, 230f);
        }

        /// <summary>
        /// Seasonal event panel. Its EventPanelManager component is looked up only at spawn time,
        /// and each request just shows the panel with cover.
        /// </summary>
        private void ShowCristmasEventPanel(ShowCristmasEventPanelEvent @event)
        {
            if (cristmasEventPanelRectTransform == null)
            {
                cristmasEventPanelRectTransform =
                    TrashMan.spawn(cristmasEventPanelPath).GetComponent<RectTransform>();
                cristmasEventPanelRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                cristmasEventPanelRectTransform.localPosition = new Vector3(0f, 0f, 0f);
                eventPanelManager = cristmasEventPanelRectTransform.GetComponent<EventPanelManager>();
            }

            EventDispatcherPortal.ShowUIWithCoverEvent(cristmasEventPanelRectTransform, true, true, 230f);
        }

        /// <summary>
        /// Subscription panel, using the same pattern with no event data and no back-press closure.
        /// </summary>
        private void ShowSubscriptionPanel(ShowSubscriptionPanelEvent @event)
        {
            if (subscriptionRectTransform == null)
            {
                subscriptionRectTransform = TrashMan.spawn(subscriptionPanelPath).GetComponent<RectTransform>();
                subscriptionRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                subscriptionRectTransform.localPosition = new Vector3(0f, 0f, 0f);
            }

            EventDispatcherPortal.ShowUIWithCoverEvent(subscriptionRectTransform, true, true, 230f);
        }

        /// <summary>
        /// Routes on arenaEvents.eventId. The three checks are separate ifs, but they compare one
        /// value, so at most one branch runs per event; other ids do nothing here.
        /// ShowOfflineHistory and ShowPopupHistory share the history panel and its spawn code, and
        /// set showMode to 1 and 0 respectively.
        /// </summary>
        private void OnGetArenaEvents(ArenaEvents arenaEvents)
        {
            if (arenaEvents.eventId == ArenaEvent.ShowOfflineHistory)
            {
                if (mathHistoryPopupRectTransform == null)
                {
                    mathHistoryPopupRectTransform =
                        TrashMan.spawn(mathHistoryPopupPath).GetComponent<RectTransform>();
                    mathHistoryPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                    mathHistoryPopupRectTransform.localPosition = new Vector3(0f, 0f, 0f);
                    arenaHistoryPanelUi = mathHistoryPopupRectTransform.GetComponent<ArenaHistoryPanelUi>();
                }

                // Because the panel is shared, each request must set the mode before showing.
                // Otherwise the panel would keep whichever mode the previous history request left
                // behind.
                arenaHistoryPanelUi.showMode = 1;
                EventDispatcherPortal.ShowUIWithCoverEvent(mathHistoryPopupRectTransform, true, true, 230f);
                ApplicationHandler.AddBackPressListenner(() =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(mathHistoryPopupRectTransform, false, true, 230f);
                }, mathHistoryPopupRectTransform.gameObject);
            }

            if (arenaEvents.eventId == ArenaEvent.ShowPopupHistory)
            {
                if (mathHistoryPopupRectTransform == null)
                {
                    mathHistoryPopupRectTransform =
                        TrashMan.spawn(mathHistoryPopupPath).GetComponent<RectTransform>();
                    mathHistoryPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                    mathHistoryPopupRectTransform.localPosition = new Vector3(0f, 0f, 0f);
                    arenaHistoryPanelUi = mathHistoryPopupRectTransform.GetComponent<ArenaHistoryPanelUi>();
                }

                // Mode 0 for the regular history request, set for the same reason as the offline
                // branch.
                arenaHistoryPanelUi.showMode = 0;
                EventDispatcherPortal.ShowUIWithCoverEvent(mathHistoryPopupRectTransform, true, true, 230f);
                ApplicationHandler.AddBackPressListenner(() =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(mathHistoryPopupRectTransform, false, true, 230f);
                }, mathHistoryPopupRectTransform.gameObject);
            }

            // Season reward panel. It is shown, and then its RefreshUi runs one frame later
            // through TimerFrame.
            if (arenaEvents.eventId == ArenaEvent.ShowRewardPanel)
            {
                if (arenaSeasonRewardRectTransform == null)
                {
                    arenaSeasonRewardRectTransform =
                        TrashMan.spawn(arenaSeasonRewardPopupPath).GetComponent<RectTransform>();
                    arenaSeasonRewardRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                    arenaSeasonRewardRectTransform.localPosition = new Vector3(0f, 0f, 0f);
                    arenaSeasonRewardPanel = arenaSeasonRewardRectTransform.GetComponent<ArenaSeasonRewardPanel>();
                }

                EventDispatcherPortal.ShowUIWithCoverEvent(arenaSeasonRewardRectTransform, true, true, 230f);
                Observable.TimerFrame(1).Subscribe((l) => { arenaSeasonRewardPanel.RefreshUi(); });
            }
        }

        /// <summary>
        /// Full-inventory popup. It is activated and shown by dispatching the two-argument
        /// ShowUIWithCoverEvent directly. Closing on back goes through EventDispatcherPortal with
        /// the four-argument form.
        /// </summary>
        private void HandlerPopupInventoryFull(OpenPopupFullInventoryEvent @event)
        {
            if (popUpFullInventoryRectTransform == null)
            {
                popUpFullInventoryRectTransform =
                    TrashMan.spawn(popupPopupFullInventoryPath).GetComponent<RectTransform>();
                popUpFullInventoryRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popUpFullInventoryRectTransform.gameObject.SetActive(true);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popUpFullInventoryRectTransform, true));
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(popUpFullInventoryRectTransform, false, true, 230f);
                }, popUpFullInventoryRectTransform.gameObject);
        }

        /// <summary>
        /// Toast. The single instance is spawned once, its text is replaced, and it is activated.
        /// CancelInvoke before Invoke restarts the 2-second timer rather than stacking a second
        /// one. For example, a toast at t=0 and another at t=1.5 both disappear at t=3.5, not at
        /// t=2.
        /// </summary>
        private void OnShowToast(ShowToastEvent @event)
        {
            if (toastObject == null)
            {
                toastObject = TrashMan.spawn(toasPrefapPath);
                toastObject.transform.rectTransform().SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            // The true argument includes inactive Text children, so every label under the toast
            // gets the message even if it is currently hidden.
            foreach (var text in toastObject.GetComponentsInChildren<UnityEngine.UI.Text>(true)) text.text = @event.Message;
            toastObject.SetActive(true);
            CancelInvoke(nameof(HideToast));
            Invoke(nameof(HideToast), 2f);
        }

        /// <summary>
        /// Reached only through the Invoke in OnShowToast. It deactivates the toast but keeps the
        /// instance for the next message.
        /// </summary>
        private void HideToast()
        {
            toastObject.SetActive(false);
        }

        /// <summary>
        /// Facebook friend popup. It is activated and shown with cover; no data is passed and no
        /// back-press closure is registered.
        /// </summary>
        private void OnOpenFbPopup(OpenFbPopupEvent openFbPopupEvent)
        {
            if (popupFbFriend == null)
            {
                popupFbFriend = TrashMan.spawn(popupFbFriendPath).GetComponent<RectTransform>();
                popupFbFriend.SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popupFbFriend.gameObject.SetActive(true);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupFbFriend, true));
        }

        /// <summary>
        /// Unlock-spell popup. It is anchored to the middle centre before parenting on the first
        /// spawn. It is then activated, shown, and refreshed with the event's spell.
        /// </summary>
        private void HandlerEventOpenUnlockSpell(OpenPopupUnlockSpellEvent @event)
        {
            if (popupUnlockSpell == null)
            {
                popupUnlockSpell = TrashMan.spawn(popupUnlockSpellPath);
                popupUnlockSpell.transform.rectTransform()
                    .SetAnchor(AnchorPresets.MiddleCenter, 0, 0);
                popupUnlockSpell.transform.rectTransform()
                    .SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popupUnlockSpell.SetActive(true);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupUnlockSpell.transform.rectTransform(), true));
            // Component is looked up on every call rather than cached, then given the spell to
            // display.
            var popupScript = popupUnlockSpell.GetComponent<PopupUnlockSpell>();
            popupScript.Refresh(@event.Spell);
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(popupUnlockSpell.transform.rectTransform(), false, true,
                        230f);
                }, popupUnlockSpell);
        }

        /// <summary>
        /// Item reward popup. The item is resolved by id from the item database, and the count is
        /// copied straight from the event. Both are written to the reused component on every call.
        /// </summary>
        private void OpenPopupShowItem(OpenPopupItemReward @event)
        {
            if (popupRewardItem == null)
            {
                popupRewardItem = TrashMan.spawn(popupItemRewardPath);
                popupRewardItem.transform.rectTransform()
                    .SetAnchor(AnchorPresets.MiddleCenter, 0, 0);
                popupRewardItem.transform.rectTransform()
                    .SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popupRewardItem.SetActive(true);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupRewardItem.transform.rectTransform(), true));
            var popupScript = popupRewardItem.GetComponent<LuckySummon.Ui.PopupShowItem>();
            // Resolved through the database manager fetched in Awake, using the id carried by the
            // event.
            popupScript.Item = itemDatabase.GetItemById(@event.ItemRewardId);
            popupScript.Count = @event.itemCount;
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(popupRewardItem.transform.rectTransform(), false, true,
                        230f);
                }, popupRewardItem);
        }

        /// <summary>
        /// Creep reward popup. Unlike the spell popup, Refresh runs before the cover event is
        /// dispatched, so the content is filled before the show request goes out.
        /// </summary>
        private void OpenPopupShowCreep(OpenPopupCreepReward @event)
        {
            if (popupRewardCreep == null)
            {
                popupRewardCreep = TrashMan.spawn(popupCreepRewardPath);
                popupRewardCreep.transform.rectTransform()
                    .SetAnchor(AnchorPresets.MiddleCenter, 0, 0);
                popupRewardCreep.transform.rectTransform()
                    .SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popupRewardCreep.SetActive(true);
            var popupScript = popupRewardCreep.GetComponent<PopupShowCreep>();
            popupScript.Refresh(@event.CreepRewardId);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupRewardCreep.transform.rectTransform(), true));
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(popupRewardCreep.transform.rectTransform(), false, true,
                        230f);
                }, popupRewardCreep);
        }

        /// <summary>
        /// Hero reward popup. The hero is built from the event's id, star and level, assigned to
        /// the component, and then Refresh is called, all before the show dispatch.
        /// </summary>
        private void OpenPopupShowHero(ShowPopupHero @event)
        {
            if (popupRewardHero == null)
            {
                popupRewardHero = TrashMan.spawn(popupHeroRewardPath);
                popupRewardHero.transform.rectTransform()
                    .SetAnchor(AnchorPresets.MiddleCenter, 0, 0);
                popupRewardHero.transform.rectTransform()
                    .SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popupRewardHero.SetActive(true);
            var popupScript = popupRewardHero.GetComponent<LuckySummon.Ui.PopupShowHero>();
            // The component's Hero is assigned before Refresh on the next line is called.
            popupScript.Hero = heroDatabase.GetHero(@event.HeroRewardId, @event.HeroStar, @event.HeroLevel);
            popupScript.Refresh();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupRewardHero.transform.rectTransform(), true));

            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(popupRewardHero.transform.rectTransform(), false, true,
                        230f);
                }, popupRewardHero);
        }

        /// <summary>
        /// Out-of-resource popup. The resource type, an empty title and the content text are
        /// written on every call, so a reused instance shows nothing left over from an earlier
        /// request.
        /// </summary>
        private void OnOpenResourcePopup(OpenPopupOutOfResource @event)
        {
            if (popupOutOfResourceObject == null)
            {
                popupOutOfResourceObject = TrashMan.spawn(popupOutOfResourcePrefabPath);
                popupOutOfResourceObject.transform.rectTransform()
                    .SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popupOutOfResourceObject.SetActive(true);

            var popupScript = popupOutOfResourceObject.GetComponent<PopupOutOfResource>();
            popupScript.SetType(@event.Type);
            popupScript.SetTitle(string.Empty);
            // Interpolates the event's Type. A Type that prints as Gem gives "You need more Gem",
            // then a line break, then "Purchase now?".
            popupScript.SetContent($"You need more {@event.Type}\nPurchase now?");
            eventDispatcher.Dispatch(
                new ShowUIWithCoverEvent(popupOutOfResourceObject.transform.rectTransform(), true));
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(popupOutOfResourceObject.transform.rectTransform(), false,
                        true,
                        230f);
                }, popupOutOfResourceObject);
        }

        /// <summary>
        /// Expand-inventory-slot popup. It is spawned once, activated and shown; no field of the
        /// event is read.
        /// </summary>
        private void OnOpenPopupExpandInventorySlot(OpenPopupExpandSlotEvent @event)
        {
            if (popupExpandSlotObject == null)
            {
                popupExpandSlotObject = TrashMan.spawn(popupExpandPrefabPath);
                popupExpandSlotObject.transform.rectTransform()
                    .SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popupExpandSlotObject.SetActive(true);
            eventDispatcher.Dispatch(
                new ShowUIWithCoverEvent(popupExpandSlotObject.transform.rectTransform(), true));
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(popupExpandSlotObject.transform.rectTransform(), false,
                        true,
                        230f);
                }, popupExpandSlotObject);
        }

        /// <summary>
        /// Hero upgrade popup. When the prefab path is null it logs an error and returns before
        /// spawning anything. Otherwise it refreshes the popup with the event's current hero id and
        /// then shows it.
        /// </summary>
        private void OnOpenPopupUpgradeHero(OpenPopupUpgradeHeroEvent @event)
        {
            if (popupHeroUpgradePrefabPath == null)
            {
                Debug.LogError("popupHeroUpgradePrefabPath is null");
                return;
            }

            if (popupUpgradeHeroObject == null)
            {
                popupUpgradeHeroObject = TrashMan.spawn(popupHeroUpgradePrefabPath);
                popupUpgradeHeroObject.transform.rectTransform()
                    .SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popupUpgradeHeroObject.SetActive(true);
            var popupScript = popupUpgradeHeroObject.GetComponent<PopupHeroPowerUp>();
            popupScript.Refresh(@event.CurrentHeroId);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupUpgradeHeroObject.transform.rectTransform(),
                true));
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(popupUpgradeHeroObject.transform.rectTransform(), false,
                        true,
                        230f);
                }, popupUpgradeHeroObject);
        }

        /// <summary>
        /// Craft popup. StretchAll anchors combined with zero offsets make the popup fill its
        /// parent canvas. The offsets are zeroed after parenting, so they are what remains in
        /// effect.
        /// </summary>
        private void OnOpenPopupCraft(OpenPopupCraftEvent @event)
        {
            if (popUpCraftRect == null)
            {
                popUpCraftRect = TrashMan.spawn(popupCraftPath).GetComponent<RectTransform>();
                popUpCraftRect.SetAnchor(AnchorPresets.StretchAll, 0, 0);
                popUpCraftRect.SetParentAndResetTransform(GameMainCanvas.Instance);
                popUpCraftRect.offsetMax = new Vector2(0, 0);
                popUpCraftRect.offsetMin = new Vector2(0, 0);
            }

            eventDispatcher.Dispatch(
                new ShowUIWithCoverEvent(popUpCraftRect, true));
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.ShowUIWithCoverEvent(popUpCraftRect, false, true,
                        230f);
                }, popUpCraftRect.gameObject);
        }

        /// <summary>
        /// Message popup. The content is set on every call. The close action is attached as a
        /// confirm-click event only when the event supplies one. Back press invokes the close
        /// button's onClick, so it behaves exactly like tapping the close button, including any
        /// listeners on that button.
        /// </summary>
        private void OpenMessagePopup(OpenMessagePopupEvent @event)
        {
            if (popUpMessageRect == null)
            {
                popUpMessageRect = TrashMan.spawn(popupMessagePath).GetComponent<RectTransform>();
                popUpMessageRect.SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popUpMessageRect.gameObject.SetActive(true);
            var popupScript = popUpMessageRect.GetComponent<BasePopupUi>();
            popupScript.SetContent(@event.MessageContent);
            // A null action is skipped, so the popup is shown with no extra confirm handler.
            if (@event.OnCloseAction != null)
            {
                popupScript.AddConfirmClickEvent(@event.OnCloseAction);
            }
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popUpMessageRect, true));
            
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    popupScript.BtnClose.onClick.Invoke();
                }, popUpMessageRect.gameObject);
        }

        /// <summary>
        /// Multi-item reward popup. The offsets are zeroed on every call, then the list is assigned
        /// and the items are hidden. ShowNextItem is called one frame later through TimerFrame, and
        /// that timer is kept in disposable.
        /// </summary>
        private void OnOpenPopupShowMultilItem(OpenPopupMultilItem @event)
        {
            if (popupShowMultiItemTransform == null)
            {
                popupShowMultiItemTransform = TrashMan.spawn(popupShowMultilItempath).transform.rectTransform();
                popupShowMultiItemTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                popupShowMultilItem = popupShowMultiItemTransform.GetComponent<PopupShowMultilItem>();
            }

            // Zero offsets on both corners make the popup match its anchors. This is reapplied on
            // each call, not only at spawn.
            popupShowMultiItemTransform.offsetMin = Vector2.zero;
            popupShowMultiItemTransform.offsetMax = Vector2.zero;
            popupShowMultiItemTransform.gameObject.SetActive(true);
            popupShowMultilItem.RewardItemList = @event.RewardItemList;
            // Hides the items at once; the deferred ShowNextItem call below runs one frame later.
            popupShowMultilItem.HideItems();
            Observable.TimerFrame(1).Subscribe((l) => { popupShowMultilItem.ShowNextItem(); }).AddTo(disposable);

            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupShowMultiItemTransform, true));
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.Dispatch(
                        new ShowUIWithCoverEvent(popupShowMultiItemTransform, false, true, 230f));
                }, popupShowMultiItemTransform.gameObject);
        }

        /// <summary>
        /// V1 reward popup. It is anchored to the middle centre at spawn. On each call the event's
        /// item list is assigned before Refresh, which receives the ads-bonus flag, and the popup
        /// is then shown.
        /// </summary>
        private void OnShowItemRewardV1(OpenPopupShowRewardV1Event @event)
        {
            if (popupRewardV1RectTransform == null)
            {
                popupRewardV1RectTransform = TrashMan.spawn(popupRewardV1path).transform.rectTransform();
                popupRewardV1RectTransform.SetAnchor(AnchorPresets.MiddleCenter, 0, 0);
                popupRewardV1RectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                popupShowItemV1 = popupRewardV1RectTransform.GetComponent<PopupShowItemV1>();
            }

            popupRewardV1RectTransform.gameObject.SetActive(true);
            popupShowItemV1.ItemIdList = @event.ItemDatalist;
            popupShowItemV1.Refresh(@event.IsEnableAdsBonus);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupRewardV1RectTransform, true));
            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.Dispatch(
                        new ShowUIWithCoverEvent(popupRewardV1RectTransform, false, true, 230f));
                }, popupRewardV1RectTransform.gameObject);
        }

        /// <summary>
        /// Support popup. It is spawned once, anchored to the middle centre, activated and shown
        /// with cover. No field of the event is read.
        /// </summary>
        private void OnShowPopupSupport(OpenPopupShowFCMId @event)
        {
            if (popupSupportRectTransform == null)
            {
                popupSupportRectTransform = TrashMan.spawn(popupPopupSupportPath).transform.rectTransform();
                popupSupportRectTransform.SetAnchor(AnchorPresets.MiddleCenter, 0, 0);
                popupSupportRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
            }

            popupSupportRectTransform.gameObject.SetActive(true);

            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popupSupportRectTransform, true));

            ApplicationHandler.AddBackPressListenner(
                () =>
                {
                    EventDispatcherPortal.Dispatch(
                        new ShowUIWithCoverEvent(popupSupportRectTransform, false, true, 230f));
                }, popupSupportRectTransform.gameObject);
        }

        #endregion
    }
}
