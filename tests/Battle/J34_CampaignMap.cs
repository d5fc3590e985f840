using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.MapSystem.UI_Controler.ChestReward;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Map;
using Gameplay;
using MapSystem.LogicManager;
using MapSystem.UI_Controler;
using MapSystem.UI_Controler.ChestReward;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Battle
{
    [Collection("Engine")]
    public class J34_CampaignMap : GameTest
    {
        readonly MapDatabaseManager maps;
        readonly PlayerManager player;

        public J34_CampaignMap()
        {
            BootHome();
            maps = Singleton<DatabaseManager>.Instance.MapDatabaseManager;
            player = Singleton<PlayerManager>.Instance;
        }

        // A stage screen under the map scroll: one map icon a position, and the stage's chest.
        static StageUiControler Stage(RectTransform scroll, int id, GameObject icon)
        {
            var stageGo = BattleScene.Part<RectTransform>(scroll.gameObject, "Stage" + id).gameObject;
            stageGo.SetActive(false);
            var stage = stageGo.AddComponent<StageUiControler>();
            EngineHost.Set(stage, "stageId", id);
            EngineHost.Set(stage, "mapIconPrefab", icon);
            EngineHost.Set(stage, "mapPosition", Enumerable.Range(0, 3).Select(i => BattleScene.Part<RectTransform>(stageGo, "Spot" + i)).ToList());
            EngineHost.Set(stage, "chestRewardUi", BattleScene.Part<ChestRewardUi>(stageGo, "Chest"));
            return stage;
        }

        [Fact]
        public void StageShowsItsMapsAndChestAndAMapIconStartsTheBattle()
        {
            // The map screen: stage 1 shown, stage 2 hidden; each map icon shows three stars.
            var starOn = Resources.Load<Sprite>("Star/On");
            var icon = EngineHost.CreatePrefab("MapIcon");
            icon.AddComponent<RectTransform>();
            icon.AddComponent<MapItemUI>();
            for (int i = 0; i < 3; i++)
            {
                var star = BattleScene.Part<StarOfMapItem>(icon, "Star" + i);
                EngineHost.Set(star, "_starIcon", star.gameObject.AddComponent<Image>());
                EngineHost.Set(star, "_spriteComplete", starOn);
            }
            var mapScreen = new GameObject("MapScreen");
            mapScreen.SetActive(false);
            var screen = mapScreen.AddComponent<MapSceneUiControler>();
            var scroll = BattleScene.Part<RectTransform>(mapScreen, "StageScroll");
            var stage = Stage(scroll, 0, icon);
            var stage2 = Stage(scroll, 1, icon);
            var chest = SceneBuilder.Field<ChestRewardUi>(stage, "chestRewardUi");
            var parameters = ScriptableObject.CreateInstance<GameplayParameters>();
            var panel = BattleScene.PreparePanel(parameters, ScriptableObject.CreateInstance<PartyDataGameplay>(), ScriptableObject.CreateInstance<PartyDataGameplay>());
            panel.gameObject.SetActive(false);
            EngineHost.Set(screen, "stages", new List<StageUiControler> { stage, stage2 });
            EngineHost.Set(screen, "panelPrepareBattle", panel);
            maps.SetStar(0, 2);
            stage.gameObject.SetActive(true);
            mapScreen.SetActive(true);
            EngineHost.Step();

            var icons = Object.FindObjectsOfType<MapItemUI>().OrderBy(m => m.MapId).ToList();
            Assert.Equal(new[] { 0, 1, 2 }, icons.Select(m => m.MapId));
            Assert.All(icons, m => Assert.Equal(m.MapId, m.MapItem.MapId));
            Assert.Equal(new[] { true, true, false }, icons[0].GetComponentsInChildren<StarOfMapItem>().Select(st => SceneBuilder.Field<Image>(st, "_starIcon").sprite == starOn));
            Assert.True(chest.gameObject.activeSelf);

            // The chest opens once its map has the stars it asks for; claiming grants it once and hides it.
            var popupGo = new GameObject("ChestPopup");
            popupGo.SetActive(false);
            var popup = popupGo.AddComponent<ChestRewardPreviewPanelUi>();
            EngineHost.Set(popup, "rewardContainer", BattleScene.Part<RectTransform>(popupGo, "Rewards"));
            EngineHost.Set(popup, "btnConfirm", BattleScene.Part<Button>(popupGo, "Confirm"));
            popupGo.SetActive(true);
            popup.chestData = chest.chestData;
            Assert.False(maps.IsPassMap(chest.chestData.MapId, chest.chestData.MinimumStar));
            maps.SetStar(0, 3);
            maps.SetStar(1, 1);
            maps.SetStar(2, 1);
            int gems = player.GetValue(PlayerResourceType.Gem);
            popup.OnClaimReward();
            popup.OnClaimReward();
            Assert.Equal(gems + 50, player.GetValue(PlayerResourceType.Gem));
            Assert.False(chest.gameObject.activeSelf);
            Assert.Equal(5, maps.GetTotalStar(0));

            // Stage 2's indicator shows stage 2; its first map icon opens the prepare panel on map 2-1 (map 3).
            EventDispatcherPortal.Dispatch(new MapIndicatorClickEvent(1));
            Assert.True(stage2.gameObject.activeSelf);
            Assert.False(stage.gameObject.activeSelf);
            EngineHost.Step();
            Object.FindObjectsOfType<MapItemUI>().Single(m => m.MapId == 3).OnMapClicked();
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("2-1", SceneBuilder.Field<Text>(panel, "_textMap").text);
            Assert.True(SceneBuilder.Field<Button>(panel, "_btnPreMap").interactable);
            Assert.False(SceneBuilder.Field<Button>(panel, "_btnNextMap").interactable);

            int stamina = player.GetValue(PlayerResourceType.Stamina);
            bool loaded = false;
            EngineHost.RegisterScene("Gameplay", () => loaded = true);
            panel.OnBtnStartClicked();
            Assert.True(EngineHost.RunUntil(() => loaded, 5f));
            EngineHost.Step();

            Assert.Equal(GameMode.Campaign, parameters.GameMode);
            Assert.Equal(3, parameters.MapID);
            Assert.Equal(0, parameters.StarLevel);
            Assert.Equal(maps.GetBackground(1), parameters.gameplayBackground);
            Assert.Equal(3, parameters.ListStarReward.Count);
            Assert.Equal(3, parameters.ListCardReward.Count);
            Assert.Equal(195, parameters.ListWinReward.Single().rewardID);
            Assert.Equal(197, parameters.ListLoseReward.Single().rewardID);
            Assert.True(player.GetValue(PlayerResourceType.Stamina) < stamina);
        }
    }
}
