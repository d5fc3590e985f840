using Arena_System.Ui;
using Assets.Scripts.Arena_System.Logic;
using CommonComponents.Managers;
using Gameplay;
using Hero.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Modes
{
    public class J41_Arena : GameTest
    {
        readonly GameplayParameters parameters = ScriptableObject.CreateInstance<GameplayParameters>();

        // The arena screen as its scene holds it.
        ArenaSceneManager ArenaScreen() => ModesScene.Screen<ArenaSceneManager>("ArenaScreen", s =>
        {
            var preview = ModesScene.Field<ArenaPreviewTeamPanelUi>(s, "previewTeamPanelUi");
            EngineHost.Set(preview, "gameplayParameters", parameters);
            EngineHost.Set(preview, "partyAllyDataGameplay", ScriptableObject.CreateInstance<PartyDataGameplay>());
            EngineHost.Set(preview, "partyEnemyDataGameplay", ScriptableObject.CreateInstance<PartyDataGameplay>());
            EngineHost.Set(ModesScene.Field<ArenaRankUi>(s, "arenaRankUi"), "itemPrefab", ModesScene.Prefab<ArenaRankItemUi>("RankRow"));
        });

        [Fact]
        public void J41_Arena_JoinFindFightUntilNoFightsLeft()
        {
            ArenaSceneManager screen = null;
            EngineHost.RegisterScene("Main Menu", () => screen = ArenaScreen());
            BootHome();
            var (uid, messages) = ModesScene.SignIn(TeamId.Arena);
            ModesScene.AddRival("rival-uid");
            var pvp = GameSingleton.Instance.PvpManager;

            StackSceneManager.Instance.LoadScene("Main Menu", false);
            ModesScene.Settle();
            Assert.True(ModesScene.Field<RectTransform>(screen, "arenasRulesPanal").gameObject.activeSelf);

            screen.JoinSeason();
            ModesScene.Settle(20);
            Assert.True(pvp.IsJoinedSeason());
            Assert.Equal("3/3", ModesScene.Field<Text>(screen, "stamina").text);
            Assert.Equal(2, pvp.PvpRank.Count);

            screen.FindOpponent();
            ModesScene.Settle();
            Assert.Equal("Rival", pvp.OpponentSeasonInfo.name);
            Assert.True(ModesScene.Field<RectTransform>(screen, "previewTeamPanel").gameObject.activeSelf);

            new Tests.Battle.BattleScene().Load(ModesScene.Field<ArenaPreviewTeamPanelUi>(screen, "previewTeamPanelUi").OnStart);
            Assert.Equal(GameMode.Arena, parameters.GameMode);
            Assert.Equal(2L, ModesScene.Cloud($"users/{uid}/pvp/fightRemain"));

            // The arena result's button returns to the main menu.
            SceneBuilder.Build<ArenaResultPanelController>("ArenaResult").BackToArena();
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Main Menu", 5f));
            ModesScene.Settle(20);
            screen.Surrender();
            ModesScene.Settle();
            screen.Surrender();
            ModesScene.Settle();
            Assert.Equal("0/3", ModesScene.Field<Text>(screen, "stamina").text);

            // No fights left: no rival is looked for.
            screen.FindOpponent();
            ModesScene.Settle();
            Assert.Contains("Out of stamina!", messages);
            Assert.Equal(0, ArenaManager.Instance.FindCount);
        }
    }
}
