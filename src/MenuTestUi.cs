/*
 * Debug panel that wires buttons and a toggle to test actions on heroes, player resources and the
 * inventory. Start caches the HeroManager singleton and then registers every listener in
 * ButtonSetup. Level and star buttons act on whichever hero HeroUiManager reports as selected. The
 * item helpers pick a random entry from one of the ItemDatabaseManager lists and hand it to
 * InventoryManager.AddItem with a fixed amount.
 */
using Common.Utilities;
using Database;
using GameEvent.Events;
using Hero.Manager;
using Hero.Models;
using PlayerData;
using System;
using GameEvent.Events.Popup;
using Inventory.LogicManger;
using Inventory.Models;
using Managers.Inventory;
using Models.Inventory;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuTestUi : MonoBehaviour
{
    [SerializeField] private Toggle toggleTestPanel;
    [SerializeField] private GameObject objPanelTest;

    [Space(10)]
    [SerializeField]
    private HeroUiManager uiManager;

    [SerializeField] private Button btnPlusLevel;
    [SerializeField] private Button btnMinusLevel;
    [SerializeField] private Button btnPlusStar;
    [SerializeField] private Button btnMinusStar;
    [SerializeField] private Button btnResource;

    [Space(10)]
    [SerializeField]
    private Button btnAddItem;

    [SerializeField] private InputField itemIdField;

    [Space(10)]
    [SerializeField]
    private Button btnAddAllHero;

    [SerializeField] private Button btnAddRandomItem;

    private HeroManager heroManager;
    private ItemDatabaseManager itemDatabaseManager;

    // Use this for initialization
    private void Start ()
    {
        // Cached before ButtonSetup so the level and star handlers can use it; the other handlers
        // fetch their singletons on each click.
        heroManager = Singleton<HeroManager>.Instance;
        ButtonSetup();
    }

    private void ButtonSetup()
    {
        btnPlusLevel.onClick.AddListener(PlusLevel);
        btnMinusLevel.onClick.AddListener(MinusLevel);
        btnPlusStar.onClick.AddListener(() => SetStar(true));
        btnMinusStar.onClick.AddListener(() => SetStar(false));

        // Passes these fixed amounts to ConsumeResourceValue for six resource types in a single
        // click.
        btnResource.onClick.AddListener(() =>
        {
            Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.Gem, 10000);
            Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.Gold, 99999999);
            Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.Power, 1000);
            Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.Stamina, 1000);
            Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.ArenaMedal, 1000000);
            Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.CTCoin, 10000);
        });

        btnAddAllHero.onClick.AddListener(AddFullHero);
        btnAddRandomItem.onClick.AddListener(AddRandomItem);

        // The toggle's checked state directly shows or hides the test panel object.
        toggleTestPanel.onValueChanged.AddListener((bool check) =>
        {
            objPanelTest.SetActive(check);
        });

        btnAddItem.onClick.AddListener(() =>
        {
            int itemId;
            // Empty or non-numeric text is ignored, so no item is added.
            if (!int.TryParse(itemIdField.text, out itemId)) return;
            AddItem(itemId);
        });
    }


    private void PlusLevel()
    {
        // The new level comes from the selected hero's current level, e.g. level 5 gives
        // SetLevel(id, 6).
        var CurrentHeroSelected = uiManager.CurrentHeroSelected;
        heroManager.SetLevel(CurrentHeroSelected.HeroId, CurrentHeroSelected.HeroLevel + 1);
    }

    private void MinusLevel()
    {
        var CurrentHeroSelected = uiManager.CurrentHeroSelected;
        heroManager.SetLevel(CurrentHeroSelected.HeroId, CurrentHeroSelected.HeroLevel - 1);
    }

    private void SetStar(bool up)
    {
        // The direction becomes a ±1 step on the current star count, e.g. 3 stars and up gives
        // SetStar(id, 4).
        int valueChange = up ? 1 : -1;
        var CurrentHeroSelected = uiManager.CurrentHeroSelected;
        heroManager.SetStar(CurrentHeroSelected.HeroId, CurrentHeroSelected.HeroStar + valueChange);
    }

    public void AddRandomItem()
    {
        var inventoryManager = Singleton<InventoryManager>.Instance;
        var allItems = Singleton<DatabaseManager>.Instance.ItemDatabaseManager.ListItem;
        // A new System.Random is created on each call; Next(0, total) picks an index from 0 to
        // total - 1. On an empty list Next returns 0 and the indexing throws.
        System.Random rand = new System.Random();
        var total = allItems.Count;
        var randomIndex = rand.Next(0, total);

        // Adds 2 of the picked item.
        inventoryManager.AddItem(allItems[randomIndex].ItemId, 2);
    }

    public void AddItem(int itemId)
    {
        var inventoryManager = Singleton<InventoryManager>.Instance;
        inventoryManager.AddItem(itemId, 1);
    }

    public void AddRandomHeroFragment()
    {
        var inventoryManager = Singleton<InventoryManager>.Instance;
        var allItems = Singleton<DatabaseManager>.Instance.ItemDatabaseManager.ListHerofragItems;
        System.Random rand = new System.Random();
        var total = allItems.Count;
        var randomIndex = rand.Next(0, total);

        // Adds 2 of a random hero-fragment item.
        inventoryManager.AddItem(allItems[randomIndex].ItemId, 2);
    }

    public void AddExpItems()
    {
        var inventoryManager = Singleton<InventoryManager>.Instance;
        var itemDbMgr = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
        var allItems = itemDbMgr.ListExpItems;
        System.Random rand = new System.Random();
        var total = allItems.Count;
        var randomIndex = rand.Next(0, total);

        // Adds 10 of a random experience item.
        inventoryManager.AddItem(allItems[randomIndex].ItemId, 10);
    }

    public void AddFragment()
    {
        var itemDbMgr = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
        var inventoryManager = Singleton<InventoryManager>.Instance;
        var allItems = itemDbMgr.ListFragmentItems;
        System.Random rand = new System.Random();
        var total = allItems.Count;
        var randomIndex = rand.Next(0, total);

        // Adds 1 of a random fragment item.
        inventoryManager.AddItem(allItems[randomIndex].ItemId, 1);
    }

    #region ADD HERO

    public void AddFullHero()
    {
        Singleton<HeroManager>.Instance.AddAllHero();
    }

    public void AddRandomHero()
    {
        Singleton<HeroManager>.Instance.AddRandomHero();
    }

    #endregion
}
