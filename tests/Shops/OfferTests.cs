using System;
using System.Collections.Generic;
using Common.Utilities;
using DradaNo.SubEvents.HeroPackWithLimitTime.Ui;
using GameConfigs;
using GameEvent.Events;
using GameEvent.Events.Popup;
using Hero.Data;
using Hero.Manager;
using Inventory.UIControler;
using Managers.Inventory;
using PlayerData;
using StarterPackSystem;
using Subscription.Datas;
using Subscription.Logic;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shops
{
    [Collection("Engine")]
    public class J20_StarterPack : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        static StarterPackManager Start()
        {
            StarterPackManager.Instance.WarmUp(); // Home's warm-up; Start loads the packs
            ShopsScene.Settle();
            return StarterPackManager.Instance;
        }

        [Fact]
        public void ShownInItsWindowPricedByTimesShownAndBoughtOnce()
        {
            scene.Remote("{\"show_starterpack\":true}");
            var manager = Start();
            var button = ShopsScene.Build<StarterPackButton>();
            Assert.True(button.gameObject.activeSelf);
            Assert.Equal(StarerPackPrice.StarterPack1, manager.GetPriceId());
            int shown = 0;
            MessageBroker.Default.Receive<ShowStarterPackEvent>().Subscribe(e => shown++);
            button.OnClicked();
            Assert.Equal(1, shown);
            var panel = ShopsScene.Build<StarterPackPanel>("itemPrefab", ShopsScene.Build<IconVisualForReward>().gameObject);
            Assert.Equal(HeroId.WindRunner, panel.item.HeroData.id);

            // An expired window starts the next one a price tier up; the tier stops at the last price.
            var resources = Singleton<PlayerManager>.Instance.GetDatabase().PlayerResources;
            resources.starterPackDisplayTime = DateTime.Now.Ticks - 25 * TimeSpan.TicksPerHour;
            Assert.True(manager.IsAvaiable());
            Assert.Equal(StarerPackPrice.StarterPack2, manager.GetPriceId());
            resources.starterPackDisplayCount = 3;
            Assert.True(manager.IsAvaiable());
            Assert.Equal(StarerPackPrice.StarterPack3, manager.GetPriceId());

            StandInStore.Paid = true;
            panel.BuyPack();
            ShopsScene.Settle();
            Assert.True(Singleton<HeroManager>.Instance.IsContainHero(HeroId.WindRunner));

            // Bought, and saved so: after a new start the offer is gone.
            scene.Restart();
            Start();
            string message = null;
            MessageBroker.Default.Receive<OpenMessagePopupEvent>().Subscribe(e => message = e.MessageContent);
            button = ShopsScene.Build<StarterPackButton>();
            Assert.False(button.gameObject.activeSelf);
            button.OnClicked();
            Assert.Equal("No Package Available!", message);
        }

        [Fact]
        public void SwitchedOffTheOfferNeitherAgesNorListensWhileHidden()
        {
            var manager = Start();
            var button = ShopsScene.Build<StarterPackButton>();
            Assert.False(button.gameObject.activeSelf);
            Assert.Equal(StarerPackPrice.StarterPack1, manager.GetPriceId());

            MessageBroker.Default.Publish(new ShowStarterPackEvent());
            Assert.False(manager.IsDisplayed);
        }
    }

    [Collection("Engine")]
    public class J21_Subscription : IDisposable
    {
        sealed class Order : IAPOrder
        {
            public readonly List<int> Results = new List<int>();
            public void ReceiveResult(int resultCode) => Results.Add(resultCode);
        }

        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void PackagesAreListedAndBoughtThroughTheStore()
        {
            SubscriptionManager.Instance.WarmUp();
            var packages = Resources.Load<SubscriptionDatabase>("Assets/SubscriptionDatabase").SubPackData;
            Assert.Equal(new[] { SubscriptionType.GemSubscription7, SubscriptionType.GoldSubscription7 }, packages.ConvertAll(p => p.Type));
            Assert.All(packages, p => Assert.Equal(7, p.Data.Count));

            var store = scene.Singleton.InappPurchaseManager;
            Assert.Equal("$0.99", store.GetLocalizePriceString(packages[0].Type));
            var order = new Order();
            store.BuyConsumable(packages[0].Type, order);
            ShopsScene.Settle();
            Assert.Equal(new[] { 1 }, order.Results); // the store answers unpaid

            store.BuyConsumable(SubscriptionType.None, order); // no such product: nothing goes to the store
            ShopsScene.Settle();
            Assert.Single(order.Results);
        }
    }

    [Collection("Engine")]
    public class J22_TimeLimitedHeroPack : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void ShownWhileSwitchedOnAndBoughtOnlyInsideItsTime()
        {
            scene.Remote("{\"" + Singleton<GameConfigManager>.Instance.Config.IS_SHOW_NOEL_HERO_PACK + "\":true}");
            var manager = Singleton<HeroPackTimeLimitManager>.Instance;
            manager.WarmUp();
            ShopsScene.Settle();
            var button = ShopsScene.Build<ButtonOpenPackTimeLimit>();
            Assert.True(button.gameObject.activeSelf);
            int opened = 0;
            MessageBroker.Default.Receive<OpenHeroPackTimeLimitPanelEvent>().Subscribe(e => opened++);
            button.OpenHeroPackTimeLimit();
            Assert.Equal(1, opened);
            Assert.True(Singleton<PlayerManager>.Instance.GetDatabase().PlayerResources.isClickHeroPackageIcon);

            var pack = manager.GetHeroComboData()[0];
            pack.LifeTime.StarTime = DateTime.Now.Ticks - TimeSpan.TicksPerHour;
            pack.LifeTime.EndTime = DateTime.Now.Ticks + TimeSpan.TicksPerHour;
            var panel = ShopsScene.Build<HeroPackTimeLimitPanel>("itemBonusPrefab", ShopsScene.Build<IconVisualForReward>().gameObject);
            ShopsScene.Settle();
            Assert.True(SceneBuilder.Field<Button>(panel, "btnBuy").interactable);

            // Past its end the pack is not sold.
            StandInStore.Paid = true;
            long end = pack.LifeTime.EndTime;
            pack.LifeTime.EndTime = DateTime.Now.Ticks - 1;
            panel.Buypackage();
            ShopsScene.Settle();
            Assert.False(Singleton<HeroManager>.Instance.IsContainHero(HeroId.Santa));

            pack.LifeTime.EndTime = end;
            int gold = Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gold);
            panel.Buypackage();
            ShopsScene.Settle();
            Assert.True(Singleton<HeroManager>.Instance.IsContainHero(HeroId.Santa));
            Assert.Equal(gold + 50000, Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gold));
            Assert.Equal(10, Singleton<InventoryManager>.Instance.GetItem(206).ItemValue);
        }
    }
}
