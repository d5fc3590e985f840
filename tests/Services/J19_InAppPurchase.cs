using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using GameEvent.Events;
using PlayerData;
using Services;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests.Services
{
    public class J19_InAppPurchase : ServicesTest
    {
        sealed class Order : IAPOrder
        {
            public readonly List<int> Results = new List<int>();
            public void ReceiveResult(int resultCode) => Results.Add(resultCode);
        }

        readonly InappPurchaseManager store;
        readonly ResourceShopItem gemPack = new ResourceShopItem { Id = InappPurchaseManager.packGem1, Type = PlayerResourceType.Gem, Value = 100 };
        int backups;

        public J19_InAppPurchase()
        {
            store = Game.InappPurchaseManager;
            Singleton<EventDispatcher>.Instance.AddListener<CloudDataBackupEvent>(e => { if (e.isSuccess) backups++; });
            Home.Home.SignInWithGoogle();
            Settle();
            backups = 0;
        }

        public override void Dispose()
        {
            StandInStore.Paid = false;
            base.Dispose();
        }

        static int Gem => Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gem);

        [Fact]
        public void UnpaidGrantsNothingPaidGrantsThePackAndBacksUp()
        {
            Assert.Equal("$0.99", store.GetLocalizePriceString(InappPurchaseManager.packGem1));
            int gem = Gem;
            var order = new Order();

            store.BuyConsumable(gemPack.Id, order, gemPack);
            Settle();
            Assert.Equal(gem, Gem);
            Assert.Equal(new[] { 1 }, order.Results);
            Assert.Equal(0, backups);

            StandInStore.Paid = true;
            store.BuyConsumable(gemPack.Id, null, gemPack);
            Settle(10);
            Assert.Equal(gem + 100, Gem);
            Assert.True(backups > 0);
        }
    }
}
