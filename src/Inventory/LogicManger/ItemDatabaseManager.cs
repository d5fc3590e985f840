using System;
using System.Collections.Generic;
using System.Linq;
using Arena_System.Data;
using Common.Utilities;
using GameEvent.Events;
using Inventory.Datafile;
using Inventory.ItemCategoryScripts;
using Inventory.Models;
using Managers.Inventory;
using Models.Inventory;
using Newtonsoft.Json;
using Scene_Main_Menu.Collection_System.Scripts.ItemCollection;
using UnityEngine;

namespace Inventory.LogicManger
{
    // The item catalogue (from the "Item Visuals" asset and the OtherItemDB table: resources,
    // hero upgrade items, tower and chest items) and the player's saved inventory.
    public class ItemDatabaseManager
    {
        public static string storageFile = "/inventory.dat";
        private const string ItemVisualPath = "Data/ItemData/Item Visuals";
        private const string OtherItemPath = "Data/ItemData/OtherItemDB";
        private const string ItemCollectionPath = "Data/ItemData/Item Collection Data";
        private const string ItemSpritePath = "Data/ItemData/ItemSprite/";

        private readonly Dictionary<int, BaseItem> _items = new Dictionary<int, BaseItem>();
        private readonly Dictionary<int, PlayerResourceType> _resourceItems = new Dictionary<int, PlayerResourceType>();
        private readonly ItemVisualCategory _category;
        private InventoryData _playerInventory;

        public Dictionary<int, ItemVisual> AllItemVisual = new Dictionary<int, ItemVisual>();
        public Dictionary<int, List<BaseItem>> StarItemList = new Dictionary<int, List<BaseItem>>();
        public List<BaseItem> ListItem = new List<BaseItem>();
        public List<BaseItem> ListHerofragItems = new List<BaseItem>();
        public List<BaseItem> ListExpItems = new List<BaseItem>();
        public List<BaseItem> ListFragmentItems = new List<BaseItem>();
        public ItemCollectionDatabase ItemCollectionDatabase;

        public ItemDatabaseManager()
        {
            _category = Resources.Load<ItemVisualCategory>(ItemVisualPath);
            if (_category == null)
            {
                Debug.LogError("Item database not found: " + ItemVisualPath);
                _category = ScriptableObject.CreateInstance<ItemVisualCategory>();
            }
            AddAll(_category.NormalItemList, ListItem);
            AddAll(_category.ExpItemList, ListExpItems);
            AddAll(_category.FragmentList, ListFragmentItems);
            AddAll(_category.HeroFragmentList, ListHerofragItems);
            AddAll(_category.EventItems, null);
            AddAll(_category.ArenaBuffItems, null);
            LoadOtherItems();

            for (var star = 1; star <= 6; star++)
                StarItemList[star] = ListItem.Where(item => item.ItemStar == star).ToList();

            foreach (var visual in _category.ItemVisualList.Concat(_category.ExpItemVisualList)
                         .Concat(_category.HeroFragmentItemVisualList))
                AllItemVisual[visual.ItemId] = visual;
            foreach (var id in _items.Keys)
                if (!AllItemVisual.ContainsKey(id))
                    AllItemVisual[id] = new ItemVisual {ItemId = id, Icon = Resources.Load<Sprite>(ItemSpritePath + id)};

            ItemCollectionDatabase = Resources.Load<ItemCollectionDatabase>(ItemCollectionPath);
            if (ItemCollectionDatabase == null)
            {
                ItemCollectionDatabase = ScriptableObject.CreateInstance<ItemCollectionDatabase>();
                ItemCollectionDatabase.ItemData = new List<ItemCollectionModel>();
            }

            _playerInventory = FileHelper.LoadPlayerResourceFromFile<InventoryData>(storageFile) ?? new InventoryData();
        }

        private void AddAll<T>(List<T> list, List<BaseItem> into) where T : BaseItem
        {
            if (list == null) return;
            foreach (var item in list)
            {
                _items[item.ItemId] = item;
                into?.Add(item);
            }
        }

        // Columns: Id, Name, Type (ItemType), Resource (PlayerResourceType, None for plain items),
        // Star, SellPrice.
        private void LoadOtherItems()
        {
            var grid = CSVReader.SplitCsvGrid(OtherItemPath);
            if (grid == null) return;
            for (var i = 1; i <= grid.GetUpperBound(1); i++)
            {
                if (string.IsNullOrEmpty(grid[0, i])) continue;
                var type = (ItemType) Enum.Parse(typeof(ItemType), grid[2, i]);
                var item = type == ItemType.HeroUpgardeItem ? new UpgradeHeroItem() : new BaseItem();
                item.ItemId = int.Parse(grid[0, i]);
                item.ItemName = grid[1, i];
                item.Type = type;
                item.ItemStar = int.Parse(grid[4, i]);
                item.SellPrice = int.Parse(grid[5, i]);
                _items[item.ItemId] = item;
                var resource = (PlayerResourceType) Enum.Parse(typeof(PlayerResourceType), grid[3, i]);
                if (resource != PlayerResourceType.None) _resourceItems[item.ItemId] = resource;
            }
        }

        public InventoryData PlayerInventory => _playerInventory;

        public string JsonDataFormat
        {
            get { return JsonConvert.SerializeObject(_playerInventory); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("Inventory json value IsNullOrEmpty");
                    return;
                }
                _playerInventory = JsonConvert.DeserializeObject<InventoryData>(value) ?? new InventoryData();
                SaveData();
                Singleton<InventoryManager>.Instance.LoadData();
            }
        }

        public void SaveData()
        {
            FileHelper.SaveDataToFile(_playerInventory, storageFile);
        }

        // A copy, so that callers may set its count.
        public BaseItem GetItemById(int id)
        {
            return _items.TryGetValue(id, out var item) ? item.GetCopy() : null;
        }

        public bool IsResourceItem(int id)
        {
            return _resourceItems.ContainsKey(id);
        }

        public PlayerResourceType GetResourceType(int itemId)
        {
            return _resourceItems.TryGetValue(itemId, out var type) ? type : PlayerResourceType.None;
        }

        public int GetResourceItemId(PlayerResourceType type)
        {
            foreach (var pair in _resourceItems)
                if (pair.Value == type) return pair.Key;
            return -1;
        }

        public ItemVisual GetItemVisual(int id)
        {
            if (!AllItemVisual.TryGetValue(id, out var visual))
                AllItemVisual[id] = visual = new ItemVisual {ItemId = id, Icon = Resources.Load<Sprite>(ItemSpritePath + id)};
            return visual;
        }

        public Sprite GetResourceSpr(PlayerResourceType type)
        {
            return GetItemVisual(GetResourceItemId(type)).Icon;
        }

        public List<BaseItem> GetItemList(int[] ids)
        {
            var result = new List<BaseItem>();
            if (ids == null) return result;
            foreach (var id in ids)
            {
                var item = GetItemById(id);
                if (item != null) result.Add(item);
            }
            return result;
        }

        public ArenaBuffItem GetItem(BuffType type)
        {
            return _category.ArenaBuffItems?.Find(item => item.BuffType == type);
        }

        public Sprite GetIconBuff(BuffType type)
        {
            var visual = _category.IconBuffVisuals?.Find(v => v.ItemId == (int) type);
            if (visual != null) return visual.Icon;
            var item = GetItem(type);
            return item == null ? null : GetItemVisual(item.ItemId).Icon;
        }

        // A random equipment id of that star, or -1 when there is none.
        public int GetItemByStar(int star)
        {
            if (!StarItemList.TryGetValue(star, out var list) || list.Count == 0) return -1;
            return list[UnityEngine.Random.Range(0, list.Count)].ItemId;
        }
    }
}
