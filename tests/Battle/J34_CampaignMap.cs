using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.MapSystem.UI_Controler.ChestReward;
using Common.Utilities;
using Database;
using GameEvent.Events;
using Gameplay;
using MapSystem.LogicManager;
using MapSystem.UI_Controler;
using MapSystem.UI_Controler.ChestReward;
using PlayerData;
using UnityEngine;
using UnityEngine.SceneManagement;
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

        [Fact]
        public void StageShowsItsMapsAndChestAndThePanelStartsTheBattle()
        {
            // The stage screen: one map icon a position, and the stage's chest.
            var scroll = new GameObject("StageScroll").AddComponent<RectTransform>();
            var stageGo = BattleScene.Part<RectTransform>(scroll.gameObject, "Stage").gameObject;
            stageGo.SetActive(false);
            var stage = stageGo.AddComponent<StageUiControler>();
            var icon = EngineHost.CreatePrefab("MapIcon");
            icon.AddComponent<RectTransform>();
            icon.AddComponent<MapItemUI>();
            var chest = BattleScene.Part<ChestRewardUi>(stageGo, "Chest");
            EngineHost.Set(stage, "mapIconPrefab", icon);
            EngineHost.Set(stage, "mapPosition", Enumerable.Range(0, 3).Select(i => BattleScene.Part<RectTransform>(stageGo, "Spot" + i)).ToList());
            EngineHost.Set(stage, "chestRewardUi", chest);
            stageGo.SetActive(true);
            EngineHost.Step();

            var icons = Object.FindObjectsOfType<MapItemUI>().OrderBy(m => m.MapId).ToList();
            Assert.Equal(new[] { 0, 1, 2 }, icons.Select(m => m.MapId));
            Assert.All(icons, m => Assert.Equal(m.MapId, m.MapItem.MapId));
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

            // The prepare panel on map 2-1 (map 3) starts the campaign battle with that map's parameters.
            var parameters = ScriptableObject.CreateInstance<GameplayParameters>();
            var panel = BattleScene.PreparePanel(parameters, ScriptableObject.CreateInstance<PartyDataGameplay>(), ScriptableObject.CreateInstance<PartyDataGameplay>());
            panel.CurrentMapId = 3;
            panel.RefreshUi();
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
