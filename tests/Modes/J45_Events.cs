using System;
using Assets.Scripts.DradaNo.Base.GameEvents;
using Common.Utilities;
using DradaNo.Base;
using DradaNo.Base.Ui;
using DradaNo.ColleciIteamEvent;
using DradaNo.ColleciIteamEvent.Data;
using DradaNo.IAPEvent.Data;
using DradaNo.IAPEvent.Logics;
using GameEvent.Events;
using Managers.Inventory;
using PlayerData;
using UniRx;
using Xunit;

namespace Tests.Modes
{
    public class J45_Events : GameTest
    {
        const int Material = 214, GiftBox = 215;

        [Fact]
        public void J45_Events_ExchangeMaterialsAndRecordMissions()
        {
            BootHome();
            Assert.True(BRITERENEventManager.Instance.IsEventActive(GameEventId.Cristmas));
            var exchange = CollectItemEventManager.Instance;
            var inventory = Singleton<InventoryManager>.Instance;
            var player = Singleton<PlayerManager>.Instance;
            var giftBox = exchange.GetExchangeRewardReceipts().Find(r => r.Id == 1);
            player.SetResourceValue(PlayerResourceType.Gold, 1500);
            inventory.AddItem(Material, 3);

            // Too few materials: nothing is exchanged.
            exchange.ClaimReward(giftBox);
            Assert.Equal(3, inventory.GetItem(Material, false).ItemValue);
            Assert.Equal(0, exchange.GetCurrentClaimCount(giftBox));

            inventory.AddItem(Material, 2);
            var button = ModesScene.Screen<ButtonOpenEventPanel>("ButtonOpenEventPanel");
            Assert.True(button.gameObject.activeSelf);
            Assert.True(ModesScene.Field<UnityEngine.GameObject>(button, "iconNotification").activeSelf);
            exchange.ClaimReward(giftBox);
            Assert.False(inventory.IsItemValueVaild(Material, 1));
            Assert.Equal(1, inventory.GetItem(GiftBox, false).ItemValue);
            Assert.Equal(500, player.GetValue(PlayerResourceType.Gold));
            Assert.Equal(1, FileHelper.LoadPlayerResourceFromFile<CollectItemEventUserData>("/collectitem.dat").exchangeRewardClaimCount[1]);

            // A cut-off cloud copy is not restored: the exchange progress stays as it was.
            exchange.JsonDataFormat = "{\"exchangeRewardClaimCount\": {\"1\": ";
            Assert.Equal(1, exchange.GetCurrentClaimCount(giftBox));
            Assert.Equal(1, FileHelper.LoadPlayerResourceFromFile<CollectItemEventUserData>("/collectitem.dat").exchangeRewardClaimCount[1]);

            Assert.False(IAPEventManager.Instance.RewardAvailable());
            MessageBroker.Default.Publish(new RecordIAPMissionProgressEvent(IAPMissionType.PurchaseCombo, 1));
            Assert.True(IAPEventManager.Instance.RewardAvailable());
            Assert.Equal(1, FileHelper.LoadPlayerResourceFromFile<IAPEventUserData>("/iapevent.dat").iapProgressData[IAPMissonId.Mission1].Progress);
        }

        [Fact]
        public void ANewEventIdFromTheServerStartsTheExchangeAfresh()
        {
            var settings = System.IO.Path.Combine(DataPath, "remote.json");
            System.IO.File.WriteAllText(settings, "{\"event_id\": \"noel_2\"}");
            Environment.SetEnvironmentVariable("GAME_REMOTE_SETTINGS", settings);
            try
            {
                var old = new CollectItemEventUserData();
                old.exchangeRewardClaimCount[1] = 5;
                FileHelper.SaveDataToFile(old, "/collectitem.dat");
                BootHome();

                var exchange = CollectItemEventManager.Instance;
                Assert.Equal(0, exchange.GetCurrentClaimCount(exchange.GetExchangeRewardReceipts().Find(r => r.Id == 1)));
                Assert.Equal("noel_2", FileHelper.LoadPlayerResourceFromFile<CollectItemEventUserData>("/collectitem.dat").eventId);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_REMOTE_SETTINGS", null);
            }
        }
    }
}
