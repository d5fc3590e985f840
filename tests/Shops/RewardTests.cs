using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.NewPlayerReward;
using Assets.Scripts.NewPlayerReward.Ui;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events;
using Inventory.UIControler;
using MainMenu;
using Managers.Inventory;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shops
{
    // The reward centre's sub-panels as the reward panel prefab holds them.
    static class Rewards
    {
        public static RewardData Data => Singleton<DatabaseManager>.Instance.PlayerDatabaseManager.RewardData;
        public static GameObject Sub(SubRewardPanelUI p) => SceneBuilder.Field<GameObject>(p, "subPanel");
        public static int Value(PlayerResourceType type) => Singleton<PlayerManager>.Instance.GetValue(type);

        public static DailyRewardSubPanelController Daily() => ShopsScene.Build<DailyRewardSubPanelController>(
            "database", Resources.Load<DailyRewardDatabase>("Assets/DailyRewardDatabase"),
            "dailyRewardBoard", Enumerable.Range(0, RewardData.DAILY_REWARD_DAYS).Select(_ => ShopsScene.Build<DailyRewardUI>("storageSlotUI", Slot())).ToArray(),
            "subPanelKeyName", "DailyReward", "coverAvailable", Hidden());

        static RectTransform Hidden()
        {
            var cover = ShopsScene.Box();
            cover.gameObject.SetActive(false);
            return cover;
        }

        // A storage slot takes the item view of its first child.
        static StorageSlotUi Slot()
        {
            var go = ShopsScene.Box(ShopsScene.Build<ItemInStorageUi>()).gameObject;
            go.SetActive(false);
            var slot = go.AddComponent<StorageSlotUi>();
            go.SetActive(true);
            return slot;
        }

        public static OnlineGiftDatabase Gifts(int firstHour)
        {
            var db = Resources.Load<OnlineGiftDatabase>("Assets/OnlineGiftDatabase");
            for (int i = 0; i < db.onlineGiftDatabase.Length; i++) db.onlineGiftDatabase[i].timeToGet = i == 0 ? firstHour : (firstHour + 3 + i) % 24;
            return db;
        }

        // The gift rows sit in the sub-panel, shown when it opens.
        public static OnlineGiftSubPanelController Online(OnlineGiftDatabase db)
        {
            var sub = new GameObject("subPanel");
            sub.SetActive(false);
            return ShopsScene.Build<OnlineGiftSubPanelController>("databaseOnlineGift", db, "subPanel", sub, "giftDetail", db.onlineGiftDatabase.Select(_ =>
            {
                var detail = ShopsScene.Build<OnlineGiftDetail>("slotsGift", ShopsScene.Many<OnlineGiftSlot>(2));
                detail.transform.SetParent(sub.transform);
                return detail;
            }).ToArray());
        }

        public static DiamondChestSubPanelController Diamond() => ShopsScene.Build<DiamondChestSubPanelController>(
            "diamondChestData", Resources.Load<DiamondChestDatabase>("Assets/DiamondChestDatabase"),
            "chestsBox", ShopsScene.Many<DiamondChestBoxUI>(5));
    }

    [Collection("Engine")]
    public class J08_RewardCentre : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void OpensTheFirstAvailableSubPanelAndClosesWithItsEvent()
        {
            var gifts = Rewards.Gifts((DateTime.Now.Hour + 3) % 24);
            var daily = Rewards.Daily();
            var diamond = Rewards.Diamond();
            var panel = ShopsScene.Build<RewardPanelController>("listSubPanel", new List<SubRewardPanelUI> { daily, Rewards.Online(gifts), diamond });
            ShopsScene.Build<PanelHolderManager>("panelReward", panel.GetComponent<RectTransform>());
            var button = ShopsScene.Build<RewardPanelUIHandler>("onlineGiftDatabase", gifts);
            int closed = 0;
            Singleton<EventDispatcher>.Instance.AddListener<CloseRewardPanelEvent>(e => closed++);

            button.OpenPanel();
            Assert.True(panel.gameObject.activeSelf);
            Assert.True(Rewards.Sub(daily).activeSelf);
            Assert.Equal(GameSettingManager.GetString("DailyReward"), SceneBuilder.Field<Text>(panel, "textSubPanelName").text);

            // Today's login reward taken: the centre opens on the diamond chest instead.
            daily.ClaimAvailableDayReward();
            panel.CloseRewardPanel();
            Assert.Equal(1, closed);
            Assert.False(panel.gameObject.activeSelf);
            button.OpenPanel();
            Assert.False(Rewards.Sub(daily).activeSelf);
            Assert.True(Rewards.Sub(diamond).activeSelf);
        }
    }

    [Collection("Engine")]
    public class J09_DailyRewardClaim : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void ClaimsTheDaysRewardOnceADay()
        {
            var daily = Rewards.Daily();
            int gold = Rewards.Value(PlayerResourceType.Gold);
            daily.OpenSubPanel();
            var cover = SceneBuilder.Field<RectTransform>(daily, "coverAvailable");
            Assert.True(cover.gameObject.activeSelf);

            daily.ClaimAvailableDayReward();
            Assert.Equal(gold + 1000, Rewards.Value(PlayerResourceType.Gold));
            Assert.Equal(1, Rewards.Data.currentDay);
            Assert.False(cover.gameObject.activeSelf);

            // Saved: a fresh start reads the claim back, and the same day offers no second claim.
            scene.Restart();
            Assert.Equal(1, Rewards.Data.currentDay);
            Assert.False(Rewards.Data.IsDailyRewardAvailable());
            daily = Rewards.Daily();
            daily.OpenSubPanel();
            Assert.False(SceneBuilder.Field<RectTransform>(daily, "coverAvailable").gameObject.activeSelf);
        }
    }

    [Collection("Engine")]
    public class J10_OnlineGifts : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void AGiftWhoseHourHasComeIsClaimedOnce()
        {
            var db = Rewards.Gifts(DateTime.Now.Hour);
            var online = Rewards.Online(db);
            online.OpenSubPanel();
            var details = SceneBuilder.Field<OnlineGiftDetail[]>(online, "giftDetail");
            Assert.True(SceneBuilder.Field<GameObject>(details[0], "buttonClaim").activeSelf);
            Assert.True(Rewards.Data.IsOnlineRewardAvailable(db));
            int gold = Rewards.Value(PlayerResourceType.Gold), stamina = Rewards.Value(PlayerResourceType.Stamina);

            online.ClaimAvailableGift();
            Assert.Equal(gold + 500, Rewards.Value(PlayerResourceType.Gold));
            Assert.Equal(stamina + 5, Rewards.Value(PlayerResourceType.Stamina));
            Assert.Contains(0, Rewards.Data.takenGiftIndex);

            // A second claim of the same gift is not offered.
            Assert.False(Rewards.Data.IsOnlineRewardAvailable(db));
            Assert.False(SceneBuilder.Field<GameObject>(details[0], "buttonClaim").activeSelf);
            Assert.True(SceneBuilder.Field<GameObject>(details[0], "checkAsClaimed").activeSelf);

            // The next gift's hour comes while the panel stays open: its claim pays that gift.
            db.onlineGiftDatabase[1].timeToGet = DateTime.Now.Hour;
            EngineHost.Run(1.5f);
            Assert.True(SceneBuilder.Field<GameObject>(details[1], "buttonClaim").activeSelf);
            gold = Rewards.Value(PlayerResourceType.Gold);
            online.ClaimAvailableGift();
            Assert.Equal(gold + 1000, Rewards.Value(PlayerResourceType.Gold));
            Assert.Equal(new[] {0, 1}, Rewards.Data.takenGiftIndex);
        }
    }

    [Collection("Engine")]
    public class J11_DiamondAndMagicChest : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void TheDaysChestPaysGemsOnceAndTheMagicChestOpens()
        {
            var diamond = Rewards.Diamond();
            int gem = Rewards.Value(PlayerResourceType.Gem);
            diamond.OpenSubPanel();
            var openAll = SceneBuilder.Field<GameObject>(diamond, "buttonOpenAllChest");
            Assert.True(openAll.activeSelf);

            diamond.ClaimAvailableChest();
            int paid = Rewards.Value(PlayerResourceType.Gem) - gem;
            Assert.InRange(paid, 5, 10);
            Assert.Equal(1, Rewards.Data.numberOfValidChestDay);

            // Reopened the same day: nothing more to open.
            scene.Restart();
            diamond = Rewards.Diamond();
            diamond.OpenSubPanel();
            Assert.False(SceneBuilder.Field<GameObject>(diamond, "buttonOpenAllChest").activeSelf);
            Assert.Equal(1, Rewards.Data.numberOfValidChestDay);

            var magic = ShopsScene.Build<MagicChestSubPanelController>();
            magic.OpenSubPanel();
            Assert.True(Rewards.Sub(magic).activeSelf);
        }
    }

    [Collection("Engine")]
    public class J12_AccountLevelRewards : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        [Fact]
        public void TheRewardPanelSwitchesToTheAccountLevelTab()
        {
            var daily = Rewards.Daily();
            var account = ShopsScene.Build<AccountLevelSubPanelController>("subPanelKeyName", "AccountLevel");
            var panel = ShopsScene.Build<RewardPanelController>("listSubPanel", new List<SubRewardPanelUI> { daily, account });
            panel.OpenSubRewardPanel(0);
            panel.OpenSubRewardPanel(1);
            Assert.True(Rewards.Sub(account).activeSelf);
            Assert.False(Rewards.Sub(daily).activeSelf);
            Assert.Same(account.GetItsButtonRect(), SceneBuilder.Field<RectTransform>(panel, "hightlightCircle").parent);
        }
    }

    [Collection("Engine")]
    public class J13_NewPlayerReward : IDisposable
    {
        readonly ShopsScene scene = new ShopsScene();
        public void Dispose() => scene.Dispose();

        // The card's class is internal to the game.
        static readonly Type Card = typeof(NPRewardPanelHandler).Assembly.GetType("Assets.Scripts.NewPlayerReward.Ui.NPRewardCardHandler");

        static NPRewardPanelHandler Panel()
        {
            var cards = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(Card));
            for (int i = 0; i < RewardData.NP_REWARD_DAYS; i++)
                cards.Add(ShopsScene.Build(Card, "itemListUi", ShopsScene.Many<Inventory.UIControler.IconVisualForReward>(3).ToList()));
            return ShopsScene.Build<NPRewardPanelHandler>("database", Resources.Load<NPDatabase>("Assets/NPDatabase"), "cardUiList", cards);
        }

        static void Claim(NPRewardPanelHandler panel, int day) =>
            SceneBuilder.Field<Button>(SceneBuilder.Field<System.Collections.IList>(panel, "cardUiList")[day], "claimButton").onClick.Invoke();

        [Fact]
        public void ClaimsTheDayOnceAndRefusesWhenTheInventoryIsFull()
        {
            var panel = Panel();
            panel.OpenSubPanel();
            Assert.True(panel.IsAvailableReward());
            int gold = Rewards.Value(PlayerResourceType.Gold);
            Claim(panel, 0);
            Assert.Equal(gold + 5000, Rewards.Value(PlayerResourceType.Gold));
            Assert.Equal(1, Singleton<PlayerManager>.Instance.GetNPRewardDay());
            Assert.False(panel.IsAvailableReward());

            // Day 3 gives a sword: with no free slot the claim is refused and the day stays.
            Rewards.Data.npRewardDay = 2;
            Rewards.Data.LastimeGetNpReward = 0;
            Singleton<PlayerManager>.Instance.SetResourceValue(PlayerResourceType.InventorySlot, 0);
            Claim(panel, 2);
            Assert.Equal(2, Singleton<PlayerManager>.Instance.GetNPRewardDay());
            Assert.Null(Singleton<InventoryManager>.Instance.GetItem(1));
        }
    }
}
