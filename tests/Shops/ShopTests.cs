using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Utilities;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Popup;
using Hero.Data;
using Hero.Manager;
using Inventory.UIControler;
using MainMenu;
using Managers.Inventory;
using PlayerData;
using Scene_Main_Menu.Special_Shop;
using Scene_Main_Menu.Special_Shop.Combo;
using Scene_Main_Menu.Special_Shop.Data;
using Scene_Main_Menu.Special_Shop.Special;
using ShopHero2.Data;
using ShopHero2.Ui;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shops
{
    [Collection("Engine")]
    public class J15_MagicShop : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        static PlayerManager Player => Singleton<PlayerManager>.Instance;

        MagicShopController OpenShop()
        {
            EngineHost.Run(0.6f); // the manager fills or loads its offers 0.5 s after Start
            return ShopsScene.Build<MagicShopController>("listSlotItemUI", ShopsScene.Many<SlotItemMagicShop>(6));
        }

        [Fact]
        public void SixOffersBoughtWithGoldOrGemsAndSavedToItsFile()
        {
            var shop = OpenShop();
            var manager = scene.Singleton.MagicShopManager;
            Assert.Equal(6, manager.MagicShopData.ListSelectedItemIndex.Length);
            Assert.True(File.Exists(Path.Combine(scene.Folder, "Magic Shop.dat")));

            var offer = manager.GetItemState(3).item; // a 1-3 star item for gold
            Player.SetResourceValue(PlayerResourceType.Gold, offer.priceValue);
            shop.SelectItem(3);
            shop.BuySelectedItem();
            Assert.Equal(0, Player.GetValue(PlayerResourceType.Gold));
            Assert.NotNull(Singleton<InventoryManager>.Instance.GetItem(offer.itemID));
            Assert.True(manager.GetItemState(3).isSold);

            // Slot 4 costs gems the player lacks: refused, nothing sold.
            Player.SetResourceValue(PlayerResourceType.Gem, 0);
            shop.SelectItem(4);
            shop.BuySelectedItem();
            Assert.False(manager.GetItemState(4).isSold);

            // The file keeps the sold slot for the next start.
            scene.Restart();
            EngineHost.Run(0.6f);
            Assert.True(scene.Singleton.MagicShopManager.GetItemState(3).isSold);
        }

        [Fact]
        public void GemRefreshIsChargedAndTheCloudCopyKeepsTheOffers()
        {
            var shop = OpenShop();
            var manager = scene.Singleton.MagicShopManager;
            Player.SetResourceValue(PlayerResourceType.Gem, 15);
            shop.RefreshShopItem();
            Assert.Equal(5, Player.GetValue(PlayerResourceType.Gem));
            Assert.Equal(1, manager.GetRefreshedCounter());
            shop.RefreshShopItem(); // 5 gems left: refused
            Assert.Equal(1, manager.GetRefreshedCounter());

            manager.MarkAItemAsSold(2);
            var json = manager.JsonDataFormat;
            manager.RefreshDataByNewDay();
            manager.JsonDataFormat = json;
            Assert.Equal(6, manager.MagicShopData.ListSelectedItemIndex.Length);
            Assert.True(manager.GetItemState(2).isSold);
            Assert.Equal(1, manager.GetRefreshedCounter());
        }
    }

    [Collection("Engine")]
    public class J16_ResourceShop : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void GemsExchangeForGoldAndStaminaAndShortGemsAreRefused()
        {
            var player = Singleton<PlayerManager>.Instance;
            var shop = ShopsScene.Build<ShopPanelManager>("packGoldIcons", new Sprite[1]);
            player.SetResourceValue(PlayerResourceType.Gem, 60);
            int gold = player.GetValue(PlayerResourceType.Gold), stamina = player.GetValue(PlayerResourceType.Stamina);
            shop.ConvertGemToGold();
            shop.ConfirmGetGold();
            shop.GetStamina();
            shop.ConfirmGetGold();
            Assert.Equal(0, player.GetValue(PlayerResourceType.Gem));
            Assert.Equal(gold + 10000, player.GetValue(PlayerResourceType.Gold));
            Assert.Equal(stamina + 30, player.GetValue(PlayerResourceType.Stamina));

            string toast = null;
            Singleton<EventDispatcher>.Instance.AddListener<ShowToastEvent>(e => toast = e.Message);
            shop.ConvertGemToGold();
            shop.ConfirmGetGold();
            Assert.NotNull(toast);
            Assert.Equal(gold + 10000, player.GetValue(PlayerResourceType.Gold));
        }
    }

    [Collection("Engine")]
    public class J17_SpecialAndHeroShop : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void PacksAndHeroesAreListedWithStorePricesAndBoughtThroughTheStore()
        {
            var card = ShopsScene.Build<SpecialItemUiHandler>().gameObject;
            var scroll = ShopsScene.Scroll();
            var special = ShopsScene.Build<SpecialPanelUiHandler>("data", Resources.Load<SpecialItemData>("Assets/SpecialItemData"), "itemPrefab", card,
                "container", scroll.transform, "updateScrollSize", scroll);
            ShopsScene.Settle();
            var cards = SceneBuilder.Field<List<SpecialItemUiHandler>>(special, "itemUiList");
            Assert.Equal(2, cards.Count);
            Assert.StartsWith("USD", SceneBuilder.Field<Text>(cards[0], "priceText").text);

            // Unpaid in the store: the pack is not granted or counted.
            int exp = Singleton<InventoryManager>.Instance.GetItem(501)?.ItemValue ?? 0;
            SceneBuilder.Field<Button>(cards[0], "btnBuy").onClick.Invoke();
            ShopsScene.Settle();
            Assert.Equal(exp, Singleton<InventoryManager>.Instance.GetItem(501)?.ItemValue ?? 0);

            // The newbie pack sells once: bought out, its button goes off.
            var resources = Singleton<Database.DatabaseManager>.Instance.PlayerDatabaseManager.PlayerResources;
            resources.BuyOneMoreSpecialPack(SpecialPackage.PackNewbie);
            special.RefreshBuyCount();
            Assert.False(SceneBuilder.Field<Button>(cards[1], "btnBuy").interactable);

            // A container that already holds a card for each pack shows them all (each sale text in its badge).
            var filled = ShopsScene.Scroll();
            foreach (var held in ShopsScene.Many<SpecialItemUiHandler>(2))
            {
                held.transform.SetParent(filled.transform);
                ShopsScene.Box(SceneBuilder.Field<Text>(held, "saleValueText")).SetParent(held.transform);
            }
            var prefilled = ShopsScene.Build<SpecialPanelUiHandler>("data", Resources.Load<SpecialItemData>("Assets/SpecialItemData"), "itemPrefab", card,
                "container", filled.transform, "updateScrollSize", filled);
            ShopsScene.Settle();
            Assert.Equal(2, SceneBuilder.Field<List<SpecialItemUiHandler>>(prefilled, "itemUiList").Count(c => c.gameObject.activeSelf));

            // Single heroes: each slot shows its hero in the data's order.
            var container = ShopsScene.Box(ShopsScene.Build<SlotItemHeroShop>());
            var heroes = ShopsScene.Build<SubPanelShopHeroManager>("data", Resources.Load<ShopHeroData>("Assets/ShopHeroData"),
                "container", container, "itemPrefab", ShopsScene.Build<SlotItemHeroShop>().gameObject);
            Assert.Equal(new[] { HeroId.Skeleton, HeroId.DragonKnight, HeroId.PhantomAssassin },
                container.GetListComponent<SlotItemHeroShop>().Select(s => s.Hero.HeroId));

            // A hero above five stars leaves its slot empty; a newly owned hero's slot still turns off.
            var sixStars = ScriptableObject.CreateInstance<ShopHeroData>();
            JsonUtility.FromJsonOverwrite("{\"heroItemList\":[{\"id\":10,\"heroLevel\":1,\"heroStar\":6,\"skillLevel\":[1,1,1,1]},"
                + "{\"id\":7,\"heroLevel\":1,\"heroStar\":3,\"skillLevel\":[1,1,1,1]}]}", sixStars);
            var sixStarSlots = ShopsScene.Box(ShopsScene.Build<SlotItemHeroShop>());
            ShopsScene.Build<SubPanelShopHeroManager>("data", sixStars, "container", sixStarSlots, "itemPrefab", ShopsScene.Build<SlotItemHeroShop>().gameObject);
            Singleton<EventDispatcher>.Instance.Dispatch(new GameEvent.Events.Hero.AddHeroEvent(HeroId.DragonKnight));
            Assert.False(sixStarSlots.GetListComponent<SlotItemHeroShop>()[1].Active);

            // Combos: the first combo whose hero is not owned, priced by the store.
            var bonus = ShopsScene.Build<ComboBonusResourceHandler>("container", ShopsScene.Box(ShopsScene.Many<BonusItemUiHandler>(2)));
            var combo = ShopsScene.Build<ComboPanelUiHandler>("data", Resources.Load<ShopComboItemData>("Assets/ShopComboItemData"), "bonusUiHanlder", bonus);
            ShopsScene.Settle();
            Assert.Equal(HeroId.Lycan, SceneBuilder.Field<Hero.UI_Controler.HeroShowupManager>(combo, "heroShowup").CurrentHero.HeroId);
            Assert.StartsWith("USD", SceneBuilder.Field<Text>(combo, "newpriceText").text);
        }
    }

    [Collection("Engine")]
    public class J18_HeroShop2 : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void ThreePickedHeroesAreGrantedAfterAPaidPurchase()
        {
            var db = Resources.Load<HeroShop2Database>("Assets/HeroShop2Database");
            var scroll = ShopsScene.Scroll();
            var buy = ShopsScene.Build<HeroShop2BuyPanel>("database", db, "packId", HeroShop2PackId.RandomPack, "container", scroll.transform, "updateScrollSize", scroll,
                "slotPrefab", ShopsScene.Build<HeroShop2Slot>().gameObject, "heroIconSelectedList", ShopsScene.Many<IconVisualForReward>(3).ToList());
            var tiers = ShopsScene.Build<HeroShop2SpecialPanel>("database", db, "buyPanel", buy);
            var window = ShopsScene.Build<HeroShop2Panel>("buyHeroPanel", buy, "panelPackShop", tiers.gameObject);
            Assert.Equal(5, SceneBuilder.Field<List<HeroShop2Slot>>(buy, "slotUiList").Count(s => s.gameObject.activeSelf));

            window.OpenTab(1);
            tiers.OnOpenPack(HeroShop2PackId.Tire1Pack);
            Assert.True(buy.gameObject.activeSelf);
            string message = null;
            MessageBroker.Default.Receive<OpenMessagePopupEvent>().Subscribe(e => message = e.MessageContent);
            var picks = db.GetPack(HeroShop2PackId.Tire1Pack).heroList.Take(3).ToList();
            foreach (var hero in picks.Take(2)) MessageBroker.Default.Publish(new ShopHero2.HS2EventOnHeroCardSelected(true, hero));
            buy.Buy(); // two picks only
            Assert.Equal("Pick 3 Heroes!", message);

            MessageBroker.Default.Publish(new ShopHero2.HS2EventOnHeroCardSelected(true, picks[2]));
            StandInStore.Paid = true;
            buy.Buy();
            ShopsScene.Settle();
            var owned = Singleton<HeroManager>.Instance;
            Assert.All(picks, h => Assert.True(owned.IsContainHero(h.id)));
            Assert.Equal(1, Singleton<PlayerManager>.Instance.GetHeroShop2PackBuyCount(HeroShop2PackId.Tire1Pack));
            Assert.False(SceneBuilder.Field<Button>(buy, "btnBuy").interactable);
        }
    }
}
