/*
 * Drives the hero screen: a filtered, scrollable hero list; the selected hero's showcase; and the
 * assign, remove, upgrade, level-up and shop buttons. Icon clicks, select, upgrade and list events
 * arrive through EventDispatcher and all end in ShowHero or RefreshScrollList. ShowHero stores the
 * selection, passes it to HeroShowupManager and recomputes which buttons are usable from
 * ownership, team membership, level and star limits. The list is built in Start and rebuilt on
 * later enables. Disabling the screen publishes an inventory notification refresh and pushes the
 * arena team. Instance exposes the latest awakened screen until it is destroyed.
 */
using Assets.Scripts.Arena_System.Logic;
using Assets.Scripts.GameEvent.Events.Hero;
using Common.UI;
using Common.UI.Popup;
using Common.Utilities;
using CommonComponents.Managers;
using Database;
using Facebook.Unity;
using GameConfigs;
using GameEvent;
using GameEvent.Events.Hero;
using GameEvent.Events.Inventory;
using GameEvent.Events.Notification;
using GameEvent.Events.Popup;
using Hero.Data;
using Hero.Manager;
using Hero.Models;
using Hero.UI_Controler;
using Inventory.Models;
using Inventory.UIControler;
using Managers.Inventory;
using Scene_Main_Menu.Special_Shop.Data;
using Spine.Unity;
using System;
using System.Linq;
using Tutorial;
using UI;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HeroUiManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null whenever no hero screen exists.
    /// </summary>
    private static HeroUiManager _instance;
    public static HeroUiManager Instance => _instance;
    
    [SerializeField] private HeroShowupManager _heroShowupManager;
    [SerializeField] private HeroScrollList _scrollList;
    [SerializeField] private GameObject _heroItemShowUp;
    [SerializeField] private GameObject _goPanelHeroInfo;
    
    [SerializeField] private TabManager _heroTabManager;

    [Space(10)]
    [SerializeField] private InventoryMenuButton inventoryMenuButton;
    [SerializeField] private GameObject _goBtnAssignHero;
    [SerializeField] private GameObject _goBtnRemoveHero;

    [SerializeField] private Button btnUpgrade;
    [SerializeField] private Button btnLevelUp;
    [SerializeField] private Button btnGoShop;
    [SerializeField] private RectTransform popupUpgrade;

    private Button _btnAssignHero;
    private Button _btnRemoveHero;

    private EventDispatcher _eventDispatcher;

    private CompositeDisposable disposable = new CompositeDisposable();

    [Space(10)] [SerializeField] private BaseHero _currentHeroSelected;

    [Space(10)] [SerializeField] private ShopHeroData dataShopHero;

    [SerializeField] private GameObject testTools;

    public BaseHero CurrentHeroSelected
    {
        get => _currentHeroSelected;
        set => _currentHeroSelected = value;
    }

    private HeroManager _heroManager;
    private HeroDatabaseManager _heroDatabaseManager;

    private HeroFilterType _heroFilter = HeroFilterType.AllHero;
    
    private void Awake()
    {
        _instance = this;
        
        _eventDispatcher = Singleton<EventDispatcher>.Instance;
        _heroManager = Singleton<HeroManager>.Instance;
        _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;

        // Registers the hero icon and attribute text prefabs with the TrashMan pool before any
        // list is drawn.
        InitPool();
        ButtonListener();
        
        // Tab 0 is the all-heroes tab, matching the default _heroFilter.
        _heroTabManager.SetTabActive(0);
        
        testTools.SetActive(GameSingleton.Instance.EnableTestTools);
    }

    private void ButtonListener()
    {
        _btnAssignHero = _goBtnAssignHero.GetComponent<Button>();
        _btnRemoveHero = _goBtnRemoveHero.GetComponent<Button>();
        
        _btnAssignHero.onClick.AddListener(AssignHeroToTeam);
        _btnRemoveHero.onClick.AddListener(RemoveHeroFromTeam);
        btnUpgrade.onClick.AddListener(OpenPopupUpgrade);
        // The level-up button only dispatches an event. While enabled, this class receives it
        // itself in ShowLevelUpPanel.
        btnLevelUp.onClick.AddListener(() => _eventDispatcher.Dispatch(new OpenPopupHeroLevelupEvent()));
        // The remove button starts hidden, and nothing else here shows it again.
        _goBtnRemoveHero.SetActive(false);

        // Tab indexes map to filters: 0 all, 1 agility, 2 intelligence, 3 strength.
        _heroTabManager.SetCallBack(0, OnBtnAllHeroClicked);
        _heroTabManager.SetCallBack(1, OnBtnAgiHeroClicked);
        _heroTabManager.SetCallBack(2, OnBtnIntellHeroClicked);
        _heroTabManager.SetCallBack(3, OnBtnStrenghtHeroClicked);
    }

    private void InitPool()
    {
        GameObject prefab;

        prefab = Resources.Load("Prefaps/Hero Icon") as GameObject;
        TrashMan.instance.AddPrototype(prefab, 1);

        prefab = Resources.Load("Prefaps/TextAttributePrefap") as GameObject;
        TrashMan.instance.AddPrototype(prefab, 1);
    }

    /// <summary>
    /// On first activation OnEnable runs before Start. This flag lets Start do the first list
    /// build, and OnEnable rebuild only on later activations.
    /// </summary>
    private bool isReady;

    private void Start()
    {
        RefreshScrollList();
        isReady = true;
    }

    private void OnDestroy()
    {
        if (_instance != null)
        {
            _instance = null;
        }
    }

    private void OnEnable()
    {
        _eventDispatcher.AddListener<RefreshHeroInventory>(OnRefreshHeroInventory);
        _eventDispatcher.AddListener<HeroDataLoadedEvent>(OnHeroDataLoaded);
        _eventDispatcher.AddListener<ItemUnequipedEvent>(OnItemUnequiped);
        _eventDispatcher.AddListener<EquipItemEvent>(OnItemEquiped);
        _eventDispatcher.AddListener<IconHeroClickEvent>(OnIconHeroClicked);
        _eventDispatcher.AddListener<AddHeroEvent>(OnHeroAdd);
        _eventDispatcher.AddListener<RefreshHeroListEvent>(OnHeroListRefresh);
        _eventDispatcher.AddListener<OpenPopupHeroLevelupEvent>(ShowLevelUpPanel);
        _eventDispatcher.AddListener<SelectHeroEvent>(HandlerSelectHero);
        _eventDispatcher.AddListener<HeroUpgradeEvent>(OnHeroUpgraded);
        
        if (isReady)
        {
            RefreshScrollList();
        }
    }

    private void OnHeroUpgraded(HeroUpgradeEvent @event)
    {
        // Redraws only the upgraded hero's icon. It then reloads that hero from the manager and
        // makes it the selection so the showcase and info panel show the new stars.
        _scrollList.RefreshHero(@event.Id);

        _currentHeroSelected = _heroManager.GetHero(@event.Id);
        Refresh();
    }
    
    private void OnDisable()
    {
        if (_eventDispatcher != null)
        {
            _eventDispatcher.RemoveListener<ItemUnequipedEvent>(OnItemUnequiped);
            _eventDispatcher.RemoveListener<EquipItemEvent>(OnItemEquiped);
            _eventDispatcher.RemoveListener<RefreshHeroInventory>(OnRefreshHeroInventory);
            _eventDispatcher.RemoveListener<HeroDataLoadedEvent>(OnHeroDataLoaded);
            _eventDispatcher.RemoveListener<IconHeroClickEvent>(OnIconHeroClicked);
            _eventDispatcher.RemoveListener<AddHeroEvent>(OnHeroAdd);
            _eventDispatcher.RemoveListener<RefreshHeroListEvent>(OnHeroListRefresh);
            _eventDispatcher.RemoveListener<OpenPopupHeroLevelupEvent>(ShowLevelUpPanel);
            _eventDispatcher.RemoveListener<SelectHeroEvent>(HandlerSelectHero);
            _eventDispatcher.RemoveListener<HeroUpgradeEvent>(OnHeroUpgraded);

            // Runs only when the dispatcher exists. It asks the inventory notification category to
            // recompute through UniRx's MessageBroker.
            MessageBroker.Default.Publish(new RefreshNotifi(GameNotification.NotiCategory.Inventory));
        }

        var playerArenaTeam = Singleton<ArenaManager>.Instance;
        if (playerArenaTeam != null)
        {
            // Each time the screen is disabled, the arena team is pushed if an ArenaManager
            // instance exists.
            playerArenaTeam.PushTeamArena();
        }
    }

    private void HandlerSelectHero(SelectHeroEvent @event)
    {
        ShowHero(@event.HeroSelected);
    }

    public void OnBtnMyTeamClicked()
    {
        _heroFilter = HeroFilterType.Team;
        RefreshScrollList();
    }

    public void OnBtnAllHeroClicked()
    {
        _heroFilter = HeroFilterType.AllHero;
        RefreshScrollList();
    }

    public void OnBtnAgiHeroClicked()
    {
        _heroFilter = HeroFilterType.Agi;
        RefreshScrollList();
    }

    public void OnBtnIntellHeroClicked()
    {
        _heroFilter = HeroFilterType.Intel;
        RefreshScrollList();
    }

    public void OnBtnStrenghtHeroClicked()
    {
        _heroFilter = HeroFilterType.Str;
        RefreshScrollList();
    }

    private void OnHeroListRefresh(RefreshHeroListEvent @event)
    {
        RefreshScrollList();
    }

    private void OnHeroAdd(AddHeroEvent @event)
    {
        RefreshScrollList();
    }

    private void OnIconHeroClicked(IconHeroClickEvent @event)
    {
        // The clicked hero becomes the selection before ShowHero, and the info panel is updated
        // only while it is active in the hierarchy.
        _currentHeroSelected = @event.Hero;
        ShowHero(_currentHeroSelected);

        if (_goPanelHeroInfo.activeInHierarchy)
        {
            _goPanelHeroInfo.GetComponent<HeroInfoUi>().Hero = _currentHeroSelected;
            _goPanelHeroInfo.GetComponent<HeroInfoUi>().RefreshUi();
        }
    }

    private void Refresh()
    {
        ShowHero(_currentHeroSelected);

        if (_goPanelHeroInfo.activeInHierarchy)
        {
            _goPanelHeroInfo.GetComponent<HeroInfoUi>().Hero = _currentHeroSelected;
            _goPanelHeroInfo.GetComponent<HeroInfoUi>().RefreshUi();
        }
    }

    private void OnHeroDataLoaded(HeroDataLoadedEvent @event)
    {
        RefreshScrollList();
    }

    private void OnRefreshHeroInventory(RefreshHeroInventory @event)
    {
        _heroShowupManager.RefreshItems();
    }

    public void OnItemEquiped(EquipItemEvent @event)
    {
    }

    public void OnItemUnequiped(ItemUnequipedEvent @event)
    {
    }

    public void ShowHero(BaseHero _hero)
    {
        // ShowHero is the single place where the selection reaches HeroShowupManager.
        // RefreshButton right after it relies on _currentHeroSelected being non-null.
        _currentHeroSelected = _hero;
        _heroShowupManager.CurrentHero = _hero;

        RefreshButton();
    }

    public void RefreshButton()
    {
        // Ownership controls the inventory button and is part of every button rule below.
        var ownHero = _heroManager.IsContainHero(_currentHeroSelected.HeroId);
        
        inventoryMenuButton.SetEnable(ownHero);
       
        if (_heroDatabaseManager.IsHeroInTeam(_currentHeroSelected.HeroId))
        {
            _btnAssignHero.interactable = false;
        }
        else
        {
            // Assign is usable only for an owned hero that is not already in the team.
            _btnAssignHero.interactable = true && ownHero;
        }

        // Upgrade needs an owned hero at exactly HERO_LEVEL_MAX and below HERO_STAR_MAX. Level-up
        // needs an owned hero below max level. So at max level, upgrade can turn on while level-up
        // turns off, and the reverse below max.
        btnUpgrade.interactable = _currentHeroSelected.HeroLevel  == Singleton<GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX && _currentHeroSelected.HeroStar < Singleton<GameConfigManager>.Instance.GetValue().HERO_STAR_MAX && ownHero;
        btnLevelUp.interactable = _currentHeroSelected.HeroLevel < Singleton<GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX && ownHero;

        var listHero = dataShopHero.HeroItemList;
        bool isExist = listHero.Exists(item => item.id == _currentHeroSelected.HeroId);
        // The shop button appears only for heroes the player does not own that are listed in the
        // shop data.
        btnGoShop.gameObject.SetActive(isExist && !ownHero);
    }

    public void AssignHeroToTeam()
    {
        // The team check is repeated here because the method is public and can be called with the
        // button still interactable.
        if (_heroDatabaseManager.IsHeroInTeam(_currentHeroSelected.HeroId)) return;
        if (_heroDatabaseManager.AssignHeroToTeam(_currentHeroSelected.HeroId))
        {
            RefreshButton();
            // Only a successful assignment redraws the buttons and clears the new-hero tutorial
            // steps.
            _eventDispatcher.Dispatch(new TutorialClearStepsEvent(TutorialType.NewHero));
        }
    }

    public void RemoveHeroFromTeam()
    {
        if (!_heroDatabaseManager.IsHeroInTeam(_currentHeroSelected.HeroId)) return;
        if (_heroDatabaseManager.RemoveHeroFromTeam(_currentHeroSelected.HeroId))
        {
            RefreshButton();
        }
    }

    private void OpenPopupUpgrade()
    {
        // The popup is shown through the cover event first, then refreshed with the selected
        // hero's id.
        _eventDispatcher.Dispatch<ShowUIWithCoverEvent>(new ShowUIWithCoverEvent(popupUpgrade, true, true, 230));
        var popup = popupUpgrade.GetComponent<PopupHeroPowerUp>();
        popup.Refresh(_currentHeroSelected.HeroId);
    }
    
    public void RefreshScrollList()
    {
        var heroList = _heroManager.ListHero;

        if (_heroFilter == HeroFilterType.AllHero)
        {
            // The all-heroes list is topped up to eight entries. For example, 5 heroes in the list
            // request GetExtraHero(3).
            if (heroList.Count < 8)
            {
                var hero = _heroManager.GetExtraHero(8 - heroList.Count);

                foreach (var keyValue in hero)
                {
                    heroList.Add(keyValue.Key, keyValue.Value);
                }
            }
        }
        else if (_heroFilter == HeroFilterType.Team)
        {
            heroList = _heroManager.GetTeam();
        }
        else
        {
            // Only the agility, intelligence and strength filters reach this branch. Any other
            // value would query HeroType.None.
            var heroType = HeroType.None;

            switch (_heroFilter)
            {
                case HeroFilterType.Agi:
                    heroType = HeroType.Agility;
                    break;
                case HeroFilterType.Intel:
                    heroType = HeroType.Intelligent;
                    break;
                case HeroFilterType.Str:
                    heroType = HeroType.Strength;
                    break;
            }

            heroList = _heroManager.GetListHeroByType(heroType);
        }

        _scrollList.HeroList = heroList;

        // RefreshUi waits one frame after the new list is assigned. The subscription is added to
        // disposable.
        Observable.TimerFrame(1).Subscribe(l =>
        {
            _scrollList.RefreshUi();
        }).AddTo(disposable);
    }

    public void EquipItemForHero(int itemId)
    {
        Singleton<InventoryManager>.Instance.EquipItem(_currentHeroSelected.HeroId, itemId);
    }

    public void UnEquipItemForHero(int itemId, int slotId)
    {
        // UnequipItem takes the slot first, then the hero, then the item, unlike the order of this
        // method's parameters.
        Singleton<InventoryManager>.Instance.UnequipItem(slotId, _currentHeroSelected.HeroId,
            itemId);
    }

    public void HeroUseItem(int itemId)
    {
    }

    public void ShowLevelUpPanel(OpenPopupHeroLevelupEvent @event)
    {
        // Closes every open popup and hides the item showcase before the level-up view is used.
        _eventDispatcher.Dispatch(new CloseAllPopupEvent());
        _heroItemShowUp.SetActive(false);
    }

    public void ShowUpGradePanel()
    {
        _heroItemShowUp.SetActive(false);
    }

    public void ShowMainPanel()
    {
        _heroItemShowUp.SetActive(true);
    }

    public void RemoveAllItemOfHero()
    {
        if (_currentHeroSelected != null)
        {
            Singleton<InventoryManager>.Instance.RemoveAllHeroItems(_currentHeroSelected.HeroId);
        }
    }

    private void OnToggleShowItemChange(bool isSelected)
    {
        // Only the selecting toggle acts. Deselection leaves the panels as they are.
        if (isSelected)
        {
            _goPanelHeroInfo.SetActive(false);
            PanelHolderManager.Instance.PanelStorage.gameObject.SetActive(true);

            StorageUi.Instance.CurrentState = StorageState.Normal;
        }
    }

    private void OnToggleShowHeroInfoChange(bool isSelected)
    {
        if (isSelected)
        {
            _goPanelHeroInfo.SetActive(true);
            PanelHolderManager.Instance.PanelStorage.gameObject.SetActive(false);
            
            // The hero's item list is reloaded from InventoryManager before the info panel reads
            // it, so it matches the current equipment.
            _currentHeroSelected.HeroItems = Singleton<InventoryManager>.Instance.GetHeroItems(_currentHeroSelected.HeroId).Values.ToList();
            _goPanelHeroInfo.GetComponent<HeroInfoUi>().Hero = _currentHeroSelected;
            _goPanelHeroInfo.GetComponent<HeroInfoUi>().RefreshUi();
        }
    }

    /// <summary>
    /// Delegates to the scroll list for the icon position of the given hero id.
    /// </summary>
    public int GetHeroScrollIndex(HeroId id)
    {
        return _scrollList.GetHeroIndexIcon(id);
    }
}
