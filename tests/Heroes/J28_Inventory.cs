using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Inventory;
using GameEvent.Events.Popup;
using Inventory.UIControler;
using Inventory.UIControler.StoragePanel;
using Managers.Inventory;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Heroes
{
    public class J28_Inventory : GameTest
    {
        const int Sword = 1;
        // The storage page as the inventory panel holds it: four slots, each with its item view.
        static (StorageUiPageControler, List<StorageSlotUi>, Text) StoragePage()
        {
            var container = new GameObject("Items").AddComponent<RectTransform>();
            var slots = new List<StorageSlotUi>();
            for (int i = 0; i < 4; i++)
            {
                var slot = new GameObject("Slot" + i);
                slot.transform.SetParent(container);
                var item = new GameObject("Item");
                item.transform.SetParent(slot.transform);
                item.AddComponent<Button>();
                item.AddComponent<ItemInStorageUi>();
                slots.Add(slot.AddComponent<StorageSlotUi>());
            }

            Text pageText = null;
            var page = SceneBuilder.Build<StorageUiPageControler>("Storage", p =>
            {
                p.gameObject.AddComponent<PickMultiItem>();
                EngineHost.Set(p, "itemContainer", container);
                pageText = (Text) typeof(StorageUiPageControler).GetField("textNumberSlot", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(p);
            });
            EngineHost.Step();
            return (page, slots, pageText);
        }

        [Fact]
        public void J28_Inventory_PagesPickSellAndExpand()
        {
            var player = HeroesScene.Player;
            var inventory = Singleton<InventoryManager>.Instance;
            player.SetResourceValue(PlayerResourceType.InventorySlot, 8);
            player.SetResourceValue(PlayerResourceType.Gold, 0);
            inventory.AddItem(Sword, 6);
            var (page, slots, pageText) = StoragePage();

            Assert.Equal("1/2", pageText.text);
            Assert.All(slots, s => Assert.Equal(Sword, s.Item.ItemId));
            page.NextPage();
            page.NextPage(); // past the last page: it stays on the last one
            Assert.Equal("2/2", pageText.text);
            Assert.Equal(2, slots.Count(s => s.Item != null));

            // Equip from the item's details onto the selected hero, then take it off again.
            var screen = HeroScreen.Build();
            var heroSlot = SceneBuilder.Build<ItemInStorageUi>("Hero Slot");
            SceneBuilder.Field<List<ItemInStorageUi>>(SceneBuilder.Field<Hero.UI_Controler.HeroShowupManager>(screen, "_heroShowupManager"), "itemSlots").Add(heroSlot);
            HeroScreen.ClickHero(screen, Hero.Data.HeroId.Jug);
            var details = SceneBuilder.Build<ItemDetailPopup>("Item Detail");
            details.Item = inventory.GetItem(Sword);
            SceneBuilder.Field<Button>(details, "btnEquip").onClick.Invoke();
            Assert.Equal(1, slots.Count(s => s.Item != null));
            Assert.Equal(Sword, heroSlot.Item.ItemId);
            details.Item = heroSlot.Item;
            SceneBuilder.Field<Button>(details, "btnUnequip").onClick.Invoke();
            Assert.Equal(2, slots.Count(s => s.Item != null));
            Assert.False(heroSlot.gameObject.activeSelf);

            Singleton<EventDispatcher>.Instance.Dispatch(new ChangeStorageStateEvent(StorageState.PickMultilItem));
            slots[0].ItemInStorageUi.GetComponent<Button>().onClick.Invoke();
            slots[1].ItemInStorageUi.GetComponent<Button>().onClick.Invoke();
            var picked = page.GetComponent<PickMultiItem>().SelectedItemList;
            Assert.Equal(2, picked.Count);
            Assert.True(slots[1].ItemInStorageUi.IsSelected);

            var sell = SceneBuilder.Build<SellItemPopup>("Sell");
            sell.SellItemEvent = new RequestSellItemListEvent(picked.ToList());
            sell.Sell();
            Assert.Equal(4, inventory.GetItem(Sword).ItemValue);
            Assert.Equal(2 * inventory.GetItem(Sword).SellPrice, player.GetValue(PlayerResourceType.Gold));

            var popups = new List<object>();
            MessageBroker.Default.Receive<OpenPopupExpandSlotEvent>().Subscribe(e => popups.Add(e));
            MessageBroker.Default.Receive<OpenMessagePopupEvent>().Subscribe(e => popups.Add(e));
            page.OnBtnExpandClicked();
            Assert.IsType<OpenPopupExpandSlotEvent>(popups.Single());
            // At the largest storage there is nothing more to buy.
            player.SetResourceValue(PlayerResourceType.InventorySlot, 200);
            page.gameObject.SetActive(false);
            page.gameObject.SetActive(true);
            page.OnBtnExpandClicked();
            Assert.IsType<OpenMessagePopupEvent>(popups.Last());
        }
    }
}
