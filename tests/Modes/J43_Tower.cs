using System.Collections.Generic;
using Assets.Scripts.Tower.Data;
using Assets.Scripts.Tower.UiControlder.ClearFloorUi;
using Common.Utilities;
using GameEvent.Events;
using GameEvent.Events.Popup;
using Managers.Inventory;
using PlayerData;
using Tower.Logic;
using Tower.UiControlder;
using Tower.UiControlder.ClearFloorUi;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Modes
{
    public class J43_Tower : GameTest
    {
        const int ClearScroll = 210;

        [Fact]
        public void J43_Tower_SweepAClearedFloorForItsReward()
        {
            BootHome();
            var tower = TowerManager.Instance;
            var player = Singleton<PlayerManager>.Instance;
            var inventory = Singleton<InventoryManager>.Instance;
            var messages = new List<string>();
            MessageBroker.Default.Receive<OpenMessagePopupEvent>().Subscribe(e => messages.Add(e.MessageContent));
            Assert.Equal(3, tower.FloorDataList.Count);
            Assert.Equal(3, tower.GetAtkChance(0));

            MessageBroker.Default.Publish(new WinFloorEvent(0));
            player.SetResourceValue(PlayerResourceType.Power, 100);
            player.SetResourceValue(PlayerResourceType.Gold, 0);
            inventory.AddItem(ClearScroll, 4);

            var main = ModesScene.Screen<ButtonClearFloorMain>("ButtonClearFloorMain");
            var sweep3 = (ClearFloorButtonUiHanlder) typeof(ButtonClearFloorMain).GetField("clearBtn3",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(main);
            EngineHost.Set(sweep3, "clearCount", 3);
            MessageBroker.Default.Publish(new FloorClickEvent(null, 0));
            main.OnClick();
            Assert.True(sweep3.gameObject.activeSelf);
            sweep3.OnClick();

            Assert.Equal(0, tower.GetAtkChance(0));
            Assert.Equal(100 - 3 * 5, player.GetValue(PlayerResourceType.Power));
            Assert.Equal(1, inventory.GetItem(ClearScroll, false).ItemValue);
            Assert.True(player.GetValue(PlayerResourceType.Gold) >= 3 * 500);
            Assert.Equal(0, FileHelper.LoadPlayerResourceFromFile<TowerUserData>("/twData.dat").CurrentChanceEnterFloor[0]);

            // No attempts left on the floor: the sweep is refused and nothing is spent.
            sweep3.gameObject.SetActive(true);
            EngineHost.Set(sweep3, "clearCount", 1);
            sweep3.OnClick();
            Assert.Contains("No attempts left on this floor!", messages);
            Assert.Equal(85, player.GetValue(PlayerResourceType.Power));
            Assert.Equal(1, inventory.GetItem(ClearScroll, false).ItemValue);
        }

        [Fact]
        public void AttemptsComeBackTheNextDay()
        {
            var spent = new TowerUserData { CurrentFloorCleared = 0, LastTimeReset = System.DateTime.Today.AddDays(-1).Ticks };
            spent.CurrentChanceEnterFloor[0] = 0;
            FileHelper.SaveDataToFile(spent, "/twData.dat");
            BootHome();
            Assert.Equal(3, TowerManager.Instance.GetAtkChance(0));
            Assert.Equal(0, TowerManager.Instance.UserData.CurrentFloorCleared);
        }

        [Fact]
        public void RestoredTowerDataRefreshesEveryFloorRow()
        {
            BootHome();
            var tower = TowerManager.Instance;
            var floor = ModesScene.Prefab<FloorUiHandler>("Floor");
            EngineHost.Set(floor.GetComponent<FloorUiHandler>(), "statusColors", new List<Color> { Color.white, Color.red });
            var list = ModesScene.Screen<TowerUiManager>("TowerUiManager", ui =>
            {
                EngineHost.Set(ui, "floorPrefab", floor);
                ModesScene.Field<UIControlder.UpdateScrollSize>(ui, "updateScrollSize").gameObject.AddComponent<UnityEngine.UI.GridLayoutGroup>();
            });
            list.Refresh();
            EngineHost.Step();
            var rows = list.GetComponentsInChildren<FloorUiHandler>();
            Assert.Equal(3, rows.Length);

            var restored = new TowerUserData { CurrentFloorCleared = 1 };
            restored.CurrentChanceEnterFloor[2] = 1;
            tower.JsonTowerData = Newtonsoft.Json.JsonConvert.SerializeObject(restored);
            EngineHost.Step();

            var chance = (UnityEngine.UI.Text) typeof(FloorUiHandler).GetField("enterChanceText",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(rows[2]);
            Assert.Equal("1/3", chance.text);
        }
    }
}
