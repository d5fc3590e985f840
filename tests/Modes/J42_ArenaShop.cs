using System.Collections.Generic;
using Arena_System.Data;
using Arena_System.Ui.BuffBar;
using Arena_System.Ui.Shop;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using Hero.Manager;
using Managers.Inventory;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Modes
{
    public class J42_ArenaShop : GameTest
    {
        private (string uid, List<string> messages, PvPManager pvp, ArenaManager arena) JoinArenaSeason()
        {
            BootHome();
            var (uid, messages) = ModesScene.SignIn(TeamId.Arena);
            var pvp = GameSingleton.Instance.PvpManager;
            pvp.JoinSeason();
            ModesScene.Settle();
            pvp.LoadPlayerSeasonInfo();
            ModesScene.Settle();
            var arena = ArenaManager.Instance;
            ModesScene.Settle(2);
            return (uid, messages, pvp, arena);
        }

        [Fact]
        public void J42_ArenaShop_BuyABuffAndAnItemWithMedals()
        {
            var (uid, messages, pvp, arena) = JoinArenaSeason();

            var shop = ModesScene.Screen<ArenaShopPanelManager>("ArenaShop");
            var bar = ModesScene.Screen<ArenaBuffBarUi>("BuffBar", b => EngineHost.Set(b, "iconPrefab", ModesScene.Prefab<IconBuffUi>("BuffIcon")));
            var confirm = ModesScene.Field<Button>(ModesScene.Field<PopupConfirmBuyItem>(shop, "popupConfirmBuyItem"), "btnConfirm");
            var slot = ModesScene.Screen<ArenaShopItemSlotUi>("Slot");
            slot.itemData = arena.ArenaShopDatabase.ListItemData.Find(i => i.ItemData.ItemId == 7001);

            // Not enough medals: the purchase is refused.
            slot.BuyItem();
            Assert.False(confirm.interactable);
            slot.itemData.RequestPurchaseItem();
            Assert.Contains("You need more Medal of Honor", messages);

            ModesScene.Node($"users/{uid}/pvp/medal").SetValueAsync(100L);
            ModesScene.Settle();
            Assert.True(pvp.IsEnoughMedal(80));
            slot.BuyItem();
            Assert.True(confirm.interactable);
            confirm.onClick.Invoke();
            ModesScene.Settle();
            Assert.Contains(BuffType.Damage, arena.GetListBuffActive());
            Assert.Equal(1, bar.GetComponentsInChildren<IconBuffUi>().Length);

            slot.itemData = arena.ArenaShopDatabase.ListItemData.Find(i => i.ItemData.ItemId == 201);
            var owned = Singleton<InventoryManager>.Instance.GetItem(201, false)?.ItemValue ?? 0;
            slot.BuyItem();
            Assert.True(confirm.interactable);
            confirm.onClick.Invoke();
            ModesScene.Settle();
            Assert.Equal(owned + 5, Singleton<InventoryManager>.Instance.GetItem(201, false).ItemValue);
            Assert.Equal(20L, ModesScene.Cloud($"users/{uid}/pvp/medal"));
        }

        [Fact]
        public void ABuffBoughtLongAfterItsLastOneEndedIsActive()
        {
            var (uid, _, pvp, arena) = JoinArenaSeason();
            // The damage buff bought last season ended ten days ago.
            pvp.PlayerSeasonInfo.buff.Add(new ArenaBuff { buff = BuffType.Damage, end = arena.CurrentServerTime - 10 * 86400 });
            pvp.PushBuffs();
            ModesScene.Node($"users/{uid}/pvp/medal").SetValueAsync(100L);
            ModesScene.Settle();
            Assert.DoesNotContain(BuffType.Damage, arena.GetListBuffActive());

            var shop = ModesScene.Screen<ArenaShopPanelManager>("ArenaShop");
            var slot = ModesScene.Screen<ArenaShopItemSlotUi>("Slot");
            slot.itemData = arena.ArenaShopDatabase.ListItemData.Find(i => i.ItemData.ItemId == 7001);
            slot.BuyItem();
            ModesScene.Field<Button>(ModesScene.Field<PopupConfirmBuyItem>(shop, "popupConfirmBuyItem"), "btnConfirm").onClick.Invoke();
            ModesScene.Settle();
            Assert.Contains(BuffType.Damage, arena.GetListBuffActive());
        }
    }
}
