using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Utilities;
using GameEvent;
using GameEvent.Events.Common;
using GameEvent.Events.Notification;
using GameNotification;
using Hero.Data;
using Hero.Manager;
using MainMenu;
using Services;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    public class J46_RateAdsBadges : ServicesTest
    {
        readonly string remoteSettings;

        public J46_RateAdsBadges()
        {
            remoteSettings = Path.Combine(DataPath, "remote.json");
            File.WriteAllText(remoteSettings, "{\"show_rate\": true, \"show_rate_playtime\": 2, \"show_rate_mapid\": 3}");
            Environment.SetEnvironmentVariable("GAME_REMOTE_SETTINGS", remoteSettings);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_REMOTE_SETTINGS", null);
            base.Dispose();
        }

        [Fact]
        public void RatePopupOpensAfterTheCountedGamesUntilRated()
        {
            SceneBuilder.Build<GameMainCanvas>("Main Canvas");
            var panel = SceneBuilder.Prefab(typeof(RatePopupManager), "Rate Panel");
            panel.AddComponent<RectTransform>();
            panel.GetComponent<RatePopupManager>().points = new GameObject[0];
            EngineHost.RegisterPrefab("Prefabs/Rate Panel", panel);
            var rateObject = new GameObject("Rate");
            rateObject.SetActive(false);
            EngineHost.Set(rateObject.AddComponent<RateManager>(), "ratePanelPath", "Prefabs/Rate Panel");
            rateObject.SetActive(true);
            var dispatcher = Singleton<EventDispatcher>.Instance;
            Func<RatePopupManager> popup = () => UnityEngine.Object.FindObjectOfType<RatePopupManager>();

            dispatcher.Dispatch(new FinishAGameEvent(1, false));
            dispatcher.Dispatch(new FinishAGameEvent(5, true));
            EngineHost.Run(1);
            Assert.Null(popup());

            dispatcher.Dispatch(new FinishAGameEvent(5, false));
            EngineHost.Run(1);
            Assert.NotNull(popup());

            popup().RateGame(5);
            popup().SubmitResult();
            EngineHost.Run(1);
            Assert.Contains(EngineHost.OpenedUrls, url => url.Contains("play.google.com"));
            dispatcher.Dispatch(new FinishAGameEvent(5, false));
            dispatcher.Dispatch(new FinishAGameEvent(5, false));
            EngineHost.Run(1);
            Assert.Null(popup());
        }

        [Fact]
        public void RewardedVideoDoublesTheFreeMagicShopItem()
        {
            var magicShop = Game.MagicShopManager;
            var shop = SceneBuilder.Build<MagicShopController>("Magic Shop");
            var rewards = new List<int>();
            using (MessageBroker.Default.Receive<OpenPopupShowRewardV1Event>().Subscribe(e => rewards.AddRange(e.ItemDatalist.Select(i => i.ItemValue))))
            {
                var free = magicShop.GetItemState(0);
                shop.SelectFreeItem();
                shop.ShowRewardAds();
                Settle();
                Assert.Equal(new[] { free.item.itemCount, free.item.itemCount }, rewards);
                Assert.True(magicShop.GetItemState(0).isSold);
            }
        }

        [Fact]
        public void InventoryBadgeCountsNewHeroesUntilRefreshed()
        {
            var badges = Game.GameNotificationManager;
            var heroes = Singleton<HeroManager>.Instance;
            var newHeroes = Enum.GetValues(typeof(HeroId)).Cast<HeroId>().Where(id => id != HeroId.None && !heroes.IsContainHero(id)).Take(2).ToList();
            heroes.AddHero(newHeroes);
            Assert.Equal(2, badges.GetValue(NotiCategory.Inventory));
            MessageBroker.Default.Publish(new RefreshNotifi(NotiCategory.Inventory));
            Assert.Equal(0, badges.GetValue(NotiCategory.Inventory));
        }
    }
}
