using System.Linq;
using Common.Utilities;
using CraftSystem.Ui_Controler;
using GameEvent.Events;
using Inventory.UIControler;
using Managers.Inventory;
using UIControlder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Heroes
{
    public class J29_FragmentExchange : GameTest
    {
        const int DrowFragment = 6005;
        // A storage slot as the icon prefab holds it: the slot, and its item view as first child.
        static GameObject SlotPrefab()
        {
            var slot = EngineHost.CreatePrefab("Fragment Slot");
            slot.AddComponent<StorageSlotUi>();
            var item = EngineHost.CreatePrefab("Item");
            item.AddComponent<Button>();
            item.AddComponent<ItemInStorageUi>();
            item.transform.SetParent(slot.transform);
            return slot;
        }

        static RectTransform Container(string name)
        {
            var container = new GameObject(name).AddComponent<RectTransform>();
            container.gameObject.AddComponent<GridLayoutGroup>();
            container.gameObject.AddComponent<UpdateScrollSize>();
            return container;
        }

        [Fact]
        public void J29_FragmentExchange_TenFragmentsMakeOne()
        {
            var inventory = Singleton<InventoryManager>.Instance;
            var player = HeroesScene.Player;
            player.SetResourceValue(PlayerResourceType.Gold, 1000);
            inventory.AddItem(DrowFragment, 10);

            var popup = SceneBuilder.Build<ExchangeFragmentPopup>("Exchange Fragment", p =>
            {
                p.FragmentId = InventoryManager.HERO_FRAGMENT_ID;
                EngineHost.Set(p, "iconPrefab", SlotPrefab());
                EngineHost.Set(p, "iconSelectedPrefab", EngineHost.CreatePrefab("Selected").AddComponent<IconVisualForReward>().gameObject);
                EngineHost.Set(p, "fragmentContainer", Container("Fragments"));
                EngineHost.Set(p, "fragmentSelectedContainer", Container("Selected Fragments"));
            });
            EngineHost.Step();
            EngineHost.Step();
            popup.gameObject.SetActive(false); // closed and opened again
            popup.gameObject.SetActive(true);
            EngineHost.Step();

            var slots = ((RectTransform) typeof(ExchangeFragmentPopup).GetField("fragmentContainer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(popup)).GetComponentsInChildren<ItemInStorageUi>().Where(ui => ui.Item != null).ToList();
            Assert.Equal(10, slots.Count);
            var exchange = (Button) typeof(ExchangeFragmentPopup).GetField("btnExchange", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(popup);

            foreach (var slot in slots.Take(9)) slot.GetComponent<Button>().onClick.Invoke();
            EngineHost.Step();
            Assert.False(exchange.interactable); // nine fragments are not enough for one
            Assert.Equal("9", SceneBuilder.Field<Text>(popup, "fragSelectedvalueText").text);

            slots[9].GetComponent<Button>().onClick.Invoke();
            EngineHost.Step();
            Assert.True(exchange.interactable);
            popup.Exchange();
            EngineHost.Step();
            Assert.Null(inventory.GetItem(DrowFragment));
            Assert.Equal(1, inventory.GetHeroFragementValue());
            Assert.Equal(900, player.GetValue(PlayerResourceType.Gold));
        }
    }
}
