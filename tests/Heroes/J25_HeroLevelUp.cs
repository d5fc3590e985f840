using System.Linq;
using Common.Utilities;
using CommonComponents.UiControler;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Inventory;
using Hero.Data;
using Hero.Manager;
using Hero.UI_Controler.Effects;
using Hero.UI_Controler.Popup;
using Inventory.Models;
using Inventory.UIControler;
using Managers.Inventory;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Heroes
{
    public class J25_HeroLevelUp : GameTest
    {
        const int SmallExpBottle = 501;
        static T Get<T>(object owner, string field) =>
            (T) owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);

        [Fact]
        public void J25_HeroLevelUp_ExpBottlesForGold()
        {
            var screen = HeroScreen.Build();
            var storage = SceneBuilder.Build<StorageUi>("Storage", s => s.gameObject.AddComponent<PickMultiItem>());
            SceneBuilder.Build<PanelHolderManager>("Panels");
            var levelUpType = typeof(HeroUiManager).Assembly.GetType("Hero.UI_Controler.LevelUpHeroUi");
            var levelUp = SceneBuilder.Build(levelUpType, "Level Up", c => c.gameObject.AddComponent<LevelupEffectManager>());
            levelUp.gameObject.SetActive(false);
            var complete = SceneBuilder.Prefab(typeof(HeroLevelUpcompletePopup), "Level Up Complete");
            var rows = Get<Transform>(complete.GetComponent<HeroLevelUpcompletePopup>(), "_attributeContainer");
            for (int i = 0; i < 4; i++) SceneBuilder.Build<TextAttributeUi>("Row" + i, null, rows);
            EngineHost.RegisterPrefab("Test/Level Up Complete", complete);
            SceneBuilder.Build<InventoryPopupManager>("Inventory", m =>
            {
                EngineHost.Set(m, "popupLevelup", levelUp.GetComponent<RectTransform>());
                EngineHost.Set(m, "popupShowHeroAttributePath", "Test/Level Up Complete");
                EngineHost.Set(m, "_goPanelHeroInfo", SceneBuilder.Build<HeroInfoUi>("Hero Info").gameObject);
            });
            var inventory = Singleton<InventoryManager>.Instance;
            var player = HeroesScene.Player;
            player.SetResourceValue(PlayerResourceType.Gold, 0);
            inventory.AddItem(SmallExpBottle, 2);
            HeroScreen.ClickHero(screen, HeroId.Jug);
            OpenPopupHeroLevelUpComplete completed = null;
            Singleton<EventDispatcher>.Instance.AddListener<OpenPopupHeroLevelUpComplete>(e => completed = e);

            SceneBuilder.Field<Button>(screen, "btnLevelUp").onClick.Invoke();
            Assert.True(levelUp.gameObject.activeSelf);
            EngineHost.Step();
            var bottle = inventory.GetItemListByType(ItemType.HeroExpItem).Single();
            bottle.ItemValue = 1;
            storage.PickMultiItem.AddItem(bottle);
            var btnLevelUp = Get<Button>(levelUp, "_btnLevelUp");
            Assert.False(btnLevelUp.interactable); // no gold for it

            player.SetResourceValue(PlayerResourceType.Gold, 1000);
            storage.PickMultiItem.AddItem(bottle);
            Assert.True(btnLevelUp.interactable);
            var goldLeft = 1000 - int.Parse(Get<Text>(levelUp, "_textGoldForLevelUp").text.Replace(",", ""));
            btnLevelUp.onClick.Invoke();
            var jug = Singleton<HeroManager>.Instance.GetHero(HeroId.Jug);
            var formula = Singleton<Database.DatabaseManager>.Instance.HeroDatabaseManager.LevelFormula;
            var expected = formula.LevelPredict(1, 1, 0, 2 * ((Models.Inventory.ExpItem) bottle).ExpValue);
            Assert.Equal(expected.LevelPredict, jug.HeroLevel);
            Assert.Equal(expected.ExpPredict, jug.HeroExp);
            Assert.True(jug.HeroLevel > 1);
            Assert.Null(inventory.GetItem(SmallExpBottle));
            Assert.Equal(goldLeft, player.GetValue(PlayerResourceType.Gold));

            EngineHost.Run(2f);
            Assert.NotNull(completed);
            Assert.Equal(jug.HeroLevel - 1, completed.GainLevel);
            var popup = UnityEngine.Object.FindObjectsOfType<HeroLevelUpcompletePopup>().Single(p => p.gameObject.activeInHierarchy);
            Assert.Same(completed, popup.InputEvent);
        }
    }
}
