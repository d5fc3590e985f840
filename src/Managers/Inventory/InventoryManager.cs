using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameEvent.Events.Hero;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Inventory;
using GameEvent.Events.Popup;
using Hero.Data;
using Inventory.LogicManger;
using Inventory.Models;
using Models.Inventory;
using PlayerData;
using Scene_Main_Menu.Special_Shop.Data;
using UniRx;
using UnityEngine;

namespace Managers.Inventory
{
    // The player's storage (one stack per item id) and the heroes' equipment. Resource item ids
    // (gold, gem, stamina ...) are paid into the player's resources instead.
    public class InventoryManager : Singleton<InventoryManager>
    {
        public const int HERO_ITEM_SLOTS = 6;
        public const int HERO_FRAGMENT_ID = 6011;

        private List<BaseItem> _storage = new List<BaseItem>();
        private Dictionary<HeroId, Dictionary<int, BaseItem>> _heroItems = new Dictionary<HeroId, Dictionary<int, BaseItem>>();
        private bool _loaded;

        private ItemDatabaseManager ItemDatabase => Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
        private PlayerManager Player => Singleton<PlayerManager>.Instance;

        public List<BaseItem> Storage
        {
            get { EnsureLoaded(); return _storage; }
        }

        public void WarmUp()
        {
            EnsureLoaded();
        }

        private void EnsureLoaded()
        {
            if (!_loaded) LoadData();
        }

        public void LoadData()
        {
            _loaded = true;
            var data = ItemDatabase.PlayerInventory;
            _storage = new List<BaseItem>();
            foreach (var pair in data.Items)
            {
                var item = NewItem(pair.Key, pair.Value);
                if (item != null && item.ItemValue > 0) _storage.Add(item);
            }
            _heroItems = new Dictionary<HeroId, Dictionary<int, BaseItem>>();
            foreach (var hero in data.HeroItems)
            {
                var slots = GetHeroItems(hero.Key);
                foreach (var slot in hero.Value)
                {
                    var item = NewItem(slot.Value, 1);
                    if (item == null) continue;
                    item.IsEquiped = true;
                    slots[slot.Key] = item;
                }
            }
        }

        public void SaveData()
        {
            var data = ItemDatabase.PlayerInventory;
            data.Items = _storage.ToDictionary(item => item.ItemId, item => item.ItemValue);
            data.HeroItems = _heroItems.ToDictionary(hero => hero.Key,
                hero => hero.Value.ToDictionary(slot => slot.Key, slot => slot.Value.ItemId));
            ItemDatabase.SaveData();
        }

        private BaseItem NewItem(int itemId, int value)
        {
            var item = ItemDatabase.GetItemById(itemId);
            if (item == null)
            {
                Debug.LogWarning("Unknown item id " + itemId);
                return null;
            }
            item.ItemValue = value;
            item.IsEquiped = false;
            return item;
        }

        private BaseItem Find(int itemId)
        {
            return Storage.Find(item => item.ItemId == itemId);
        }

        // Items that are kept in storage (not a resource); only these need space.
        public bool IsItem(int itemId)
        {
            return ItemDatabase.GetItemById(itemId) != null && !ItemDatabase.IsResourceItem(itemId);
        }

        private static bool TakesSlot(BaseItem item)
        {
            return item.Type != ItemType.HeroFragmentItem && item.Type != ItemType.ClearFloorTower &&
                   item.Type != ItemType.EventProps;
        }

        public int UsedSlot()
        {
            return Storage.Where(TakesSlot).Sum(item => item.ItemValue);
        }

        public bool IsInventoryFull(int count, bool showPopup = false)
        {
            var full = UsedSlot() + count > Player.GetValue(PlayerResourceType.InventorySlot);
            if (full && showPopup) MessageBroker.Default.Publish(new OpenPopupExpandSlotEvent());
            return full;
        }

        public bool IsInventoryFull(int itemId, int count)
        {
            var template = ItemDatabase.GetItemById(itemId);
            return IsItem(itemId) && TakesSlot(template) && IsInventoryFull(count);
        }

        public void AddItem(int itemId, int value, bool showEffect = false, bool isFromSignIn = false)
        {
            if (value <= 0) return;
            if (ItemDatabase.IsResourceItem(itemId))
            {
                Player.ConsumeResourceValue(ItemDatabase.GetResourceType(itemId), value, true);
                return;
            }
            var item = Find(itemId);
            if (item != null)
            {
                item.ItemValue += value;
                Singleton<EventDispatcher>.Instance.Dispatch(new ItemValueChangeEvent(item));
            }
            else
            {
                item = NewItem(itemId, value);
                if (item == null) return;
                _storage.Add(item);
                Singleton<EventDispatcher>.Instance.Dispatch(new ItemAddedEvent(item));
            }
            SaveData();
        }

        public void AddItemList(List<ItemIdWithvalue> items, bool showPopup = false)
        {
            if (items == null) return;
            foreach (var item in items) AddItem(item.ItemId, item.ItemValue);
        }

        // Adds a signed amount; a change that would leave less than zero is refused.
        public bool ChangeItemValue(int itemId, int delta, bool showPopup = false)
        {
            if (ItemDatabase.IsResourceItem(itemId))
                return Player.ConsumeResourceValue(ItemDatabase.GetResourceType(itemId), delta, showPopup);
            if (delta > 0)
            {
                AddItem(itemId, delta);
                return true;
            }
            var item = Find(itemId);
            if (item == null || item.ItemValue + delta < 0) return false;
            item.ItemValue += delta;
            if (item.ItemValue == 0) _storage.Remove(item);
            Singleton<EventDispatcher>.Instance.Dispatch(new ItemValueChangeEvent(item));
            SaveData();
            return true;
        }

        public bool IsItemValueVaild(int itemId, int value)
        {
            if (!IsItem(itemId)) return GetNoneItemValue(itemId) >= value;
            var item = Find(itemId);
            return item != null && item.ItemValue >= value;
        }

        public bool ConsumeItems(List<BaseItem> items)
        {
            return ConsumeItems(items.Select(item => new ItemIdWithvalue {ItemId = item.ItemId, ItemValue = item.ItemValue}).ToList());
        }

        // All or nothing: nothing is taken unless every amount is there.
        public bool ConsumeItems(List<ItemIdWithvalue> items)
        {
            var need = new Dictionary<int, int>();
            foreach (var item in items)
                need[item.ItemId] = (need.TryGetValue(item.ItemId, out var n) ? n : 0) + item.ItemValue;
            if (need.Any(pair => !IsItemValueVaild(pair.Key, pair.Value))) return false;
            foreach (var pair in need) ChangeItemValue(pair.Key, -pair.Value);
            return true;
        }

        // The value of a resource item id (gold, gem ...), 0 for anything else.
        public int GetNoneItemValue(int itemId)
        {
            var type = ItemDatabase.GetResourceType(itemId);
            return type == PlayerResourceType.None ? 0 : Player.GetValue(type);
        }

        public BaseItem GetItem(int itemId, bool copy = true)
        {
            var item = Find(itemId);
            return item == null || !copy ? item : item.GetCopy();
        }

        public List<BaseItem> GetItemListByType(ItemType type)
        {
            return Storage.Where(item => item.Type == type).Select(item => item.GetCopy()).ToList();
        }

        public List<BaseItem> SortItemByStar()
        {
            return Storage.OrderByDescending(item => item.ItemStar).ThenBy(item => item.ItemId).ToList();
        }

        // The hero fragment that pays for star-ups (other fragments are exchanged into it).
        public int GetHeroFragementValue()
        {
            var item = Find(HERO_FRAGMENT_ID);
            return item == null ? 0 : item.ItemValue;
        }

        public Dictionary<int, BaseItem> GetHeroItems(HeroId heroId)
        {
            EnsureLoaded();
            if (!_heroItems.TryGetValue(heroId, out var slots))
                _heroItems[heroId] = slots = new Dictionary<int, BaseItem>();
            return slots;
        }

        public List<int> GetHeroItemIdList(HeroId heroId)
        {
            return GetHeroItems(heroId).OrderBy(slot => slot.Key).Select(slot => slot.Value.ItemId).ToList();
        }

        // Equips one unit from storage into the first free slot; with all slots taken the last
        // slot's item goes back to storage.
        public void EquipItem(HeroId heroId, int itemId)
        {
            var stored = Find(itemId);
            if (stored == null || stored.ItemValue < 1 || (stored as NormalItem)?.Equipable != true) return;
            var slots = GetHeroItems(heroId);
            var slot = 0;
            while (slot < HERO_ITEM_SLOTS - 1 && slots.ContainsKey(slot)) slot++;
            BaseItem unequiped = null;
            if (slots.TryGetValue(slot, out var old))
            {
                slots.Remove(slot);
                unequiped = ReturnToStorage(old);
            }
            var equiped = stored.GetCopy();
            equiped.ItemValue = 1;
            equiped.IsEquiped = true;
            slots[slot] = equiped;
            stored.ItemValue--;
            if (stored.ItemValue == 0) _storage.Remove(stored);
            SaveData();
            Singleton<EventDispatcher>.Instance.Dispatch(new EquipItemEvent(stored, unequiped));
            Singleton<EventDispatcher>.Instance.Dispatch(new RefreshHeroInventory());
            Singleton<EventDispatcher>.Instance.Dispatch(new RefreshInventory());
        }

        public void UnequipItem(int slotId, HeroId heroId, int itemId)
        {
            var slots = GetHeroItems(heroId);
            if (!slots.TryGetValue(slotId, out var item) || item.ItemId != itemId) return;
            slots.Remove(slotId);
            var stored = ReturnToStorage(item);
            SaveData();
            Singleton<EventDispatcher>.Instance.Dispatch(new ItemUnequipedEvent(stored));
            Singleton<EventDispatcher>.Instance.Dispatch(new RefreshHeroInventory());
            Singleton<EventDispatcher>.Instance.Dispatch(new RefreshInventory());
        }

        public void RemoveAllHeroItems(HeroId heroId)
        {
            var slots = GetHeroItems(heroId);
            foreach (var slot in slots.Keys.ToList()) UnequipItem(slot, heroId, slots[slot].ItemId);
        }

        // Gives a hero these items as its equipment (a pack's hero comes with them).
        public void SetItemsForHero(HeroId heroId, List<int> itemIds)
        {
            var slots = GetHeroItems(heroId);
            foreach (var old in slots.Values) ReturnToStorage(old);
            slots.Clear();
            for (var i = 0; itemIds != null && i < itemIds.Count && i < HERO_ITEM_SLOTS; i++)
            {
                var item = NewItem(itemIds[i], 1);
                if (item == null) continue;
                item.IsEquiped = true;
                slots[i] = item;
            }
            SaveData();
            Singleton<EventDispatcher>.Instance.Dispatch(new RefreshInventory());
        }

        private BaseItem ReturnToStorage(BaseItem item)
        {
            var stored = Find(item.ItemId);
            if (stored == null)
            {
                stored = NewItem(item.ItemId, 0);
                _storage.Add(stored);
            }
            stored.ItemValue++;
            return stored;
        }
    }
}
