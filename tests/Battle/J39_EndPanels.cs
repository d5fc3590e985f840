using System.Linq;
using Common.Utilities;
using Database;
using GameEvent.Events;
using Gameplay;
using Hero.Data;
using Hero.Manager;
using Hero.UI_Controler;
using Inventory.UIControler;
using PlayerData;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Battle
{
    [Collection("Engine")]
    public class J39_EndPanels : GameTest
    {
        readonly BattleScene scene;

        public J39_EndPanels()
        {
            BootHome();
            scene = new BattleScene();
            scene.Parameters.ExpCampainBonus = 150;
            scene.Parameters.AddWinReward(new RewardAndGiftStruct { rewardID = 195, rewardValue = 500 });
            scene.Parameters.AddLoseReward(new RewardAndGiftStruct { rewardID = 197, rewardValue = 5 });
            scene.Parameters.ListCardReward.Add(new CardReward { rewardID = 196, rewardCount = 3, rate = 100 });
            RegisterPanels();
        }

        static Text Label(GameObject parent, string name) => BattleScene.Part<Text>(parent, name);

        static GameObject Hidden(GameObject parent, string name)
        {
            var go = BattleScene.Part<RectTransform>(parent, name).gameObject;
            go.SetActive(false);
            return go;
        }

        static IconVisualForReward Icon(GameObject parent, string name)
        {
            var icon = BattleScene.Part<IconVisualForReward>(parent, name);
            EngineHost.Set(icon, "icon", BattleScene.Part<Image>(icon.gameObject, "Icon"));
            EngineHost.Set(icon, "textValue", Label(icon.gameObject, "Value"));
            icon.gameObject.SetActive(false);
            return icon;
        }

        // The end-of-battle panels as their prefabs under Resources hold them.
        void RegisterPanels()
        {
            var exp = EngineHost.CreatePrefab("ExpBonus");
            exp.AddComponent<RectTransform>();
            var expPanel = exp.AddComponent<ExpBonusPanelController>();
            var slot = BattleScene.Part<HeroExpBonusSlot>(exp, "Slot");
            EngineHost.Set(slot, "imgAvatar", BattleScene.Part<Image>(slot.gameObject, "Avatar"));
            EngineHost.Set(slot, "expBar", BattleScene.Part<Image>(slot.gameObject, "Bar"));
            EngineHost.Set(slot, "textLevel", Label(slot.gameObject, "Level"));
            EngineHost.Set(slot, "textLevelNotify", Label(slot.gameObject, "Notify"));
            EngineHost.Set(slot, "starShower", BattleScene.Part<HeroStarManager>(slot.gameObject, "Stars"));
            EngineHost.Set(expPanel, "heroSlots", new[] { slot });
            EngineHost.Set(expPanel, "groupSlots", BattleScene.Part<RectTransform>(exp, "Group"));
            EngineHost.RegisterPrefab("Panels/ExpBonus", exp);

            var cards = EngineHost.CreatePrefab("CardReward");
            cards.AddComponent<RectTransform>();
            var cardPanel = cards.AddComponent<OpenCardPanelController>();
            var cardSlot = BattleScene.Part<CardSlot>(cards, "Card");
            EngineHost.Set(cardSlot, "iconVisualForReward", Icon(cardSlot.gameObject, "Reward"));
            EngineHost.Set(cardSlot, "cardImage", BattleScene.Part<Image>(cardSlot.gameObject, "Image"));
            EngineHost.Set(cardSlot, "textRewardCount", Label(cardSlot.gameObject, "Count"));
            EngineHost.Set(cardSlot, "light", Hidden(cardSlot.gameObject, "Light"));
            EngineHost.Set(cardSlot, "flipAnim", cardSlot.gameObject.AddComponent<UnityEngine.Animation>());
            EngineHost.Set(cardPanel, "canvasGroup", cards.AddComponent<CanvasGroup>());
            EngineHost.Set(cardPanel, "textCountDown", Label(cards, "CountDown"));
            EngineHost.Set(cardPanel, "textAutoContent", Label(cards, "Auto"));
            EngineHost.Set(cardPanel, "cardSlots", new[] { cardSlot });
            EngineHost.Set(cardPanel, "buttonClosePanel", Hidden(cards, "Close"));
            EngineHost.Set(cardPanel, "buttonVideoAds", Hidden(cards, "Ads"));
            EngineHost.RegisterPrefab("Panels/CardReward", cards);

            EngineHost.RegisterPrefab("Panels/Win", GameOverPanel<WinPanelController>("Win", "buttonNextLevel"));
            EngineHost.RegisterPrefab("Panels/Lose", GameOverPanel<LosePanelController>("Lose", "buttonLastLevel"));
        }

        static GameObject GameOverPanel<T>(string name, string thirdButton) where T : GameOverPanelController
        {
            var go = EngineHost.CreatePrefab(name);
            go.AddComponent<RectTransform>();
            var panel = go.AddComponent<T>();
            EngineHost.Set(panel, "popUpAnim", go.AddComponent<SkeletonGraphic>());
            EngineHost.Set(panel, "rewardGroup", Hidden(go, "RewardGroup"));
            EngineHost.Set(panel, "gameReward", Hidden(go, "GameReward"));
            EngineHost.Set(panel, "audioGameOver", go.AddComponent<AudioSource>());
            var medals = Enumerable.Range(0, 3).Select(i =>
            {
                var medal = BattleScene.Part<MedalRewardUI>(go, "Medal" + i);
                EngineHost.Set(medal, "rewardIcon", BattleScene.Part<Image>(medal.gameObject, "Icon"));
                EngineHost.Set(medal, "rewardCount", Label(medal.gameObject, "Count"));
                EngineHost.Set(medal, "completedLevelSign", BattleScene.Part<CanvasGroup>(medal.gameObject, "Done").gameObject);
                return medal;
            }).ToArray();
            EngineHost.Set(panel, "medalRewards", medals);
            EngineHost.Set(panel, "rewards", Enumerable.Range(0, 4).Select(i => Icon(go, "Reward" + i)).ToList());
            foreach (var button in new[] { "buttonToMap", "buttonReplay", thirdButton })
            {
                var group = BattleScene.Part<CanvasGroup>(go, button);
                group.gameObject.SetActive(false);
                EngineHost.Set(panel, button, group);
            }
            return go;
        }

        void Load(int allyHealth, int enemyHealth)
        {
            scene.Allies.listHeroes.Add(BattleScene.Unit(HeroId.Jug, BattleScene.HeroPrefab("Jug", 60), BattleScene.Stats(allyHealth, 0)));
            scene.Enemies.listHeroes.Add(BattleScene.Unit(HeroId.Drow, BattleScene.HeroPrefab("Drow", 60), BattleScene.Stats(enemyHealth, 0)));
            scene.Load();
            EngineHost.Set(scene.PopUps, "bonusExpPanelPrefabPath", "Panels/ExpBonus");
            EngineHost.Set(scene.PopUps, "cardRewardPanelPrefabPath", "Panels/CardReward");
            EngineHost.Set(scene.PopUps, "winPanelPrefabPath", "Panels/Win");
            EngineHost.Set(scene.PopUps, "losePanelPrefabPath", "Panels/Lose");
        }

        static GameObject Child(Component root, string name) =>
            Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).gameObject).Single(g => g.name == name);

        static int Gems => Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gem);

        [Fact]
        public void WinShowsExpCardAndWinPanelsAndGrantsThem()
        {
            var jug = Singleton<HeroManager>.Instance.GetHero(HeroId.Jug);
            int level = jug.HeroLevel, exp = jug.HeroExp, gems = Gems;
            Load(3000, 200);
            Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<ExpBonusPanelController>().Any(), 60f));
            EngineHost.Run(0.5f);
            jug = Singleton<HeroManager>.Instance.GetHero(HeroId.Jug);
            Assert.True(jug.HeroLevel > level || jug.HeroExp > exp);
            Assert.Equal(gems + 7, Gems);

            // The card panel picks a card by itself after its count-down and grants it, then gives way to the win panel.
            Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<OpenCardPanelController>().Any(), 10f));
            Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<WinPanelController>().Any(), 30f));
            EngineHost.Run(1.5f);

            var win = Object.FindObjectsOfType<WinPanelController>().Single();
            Assert.Equal(1, Singleton<DatabaseManager>.Instance.MapDatabaseManager.GetStar(0));
            Assert.Equal(gems + 3 + 7, Gems);
            Assert.True(Child(win, "Reward0").activeSelf);
            Assert.True(Child(win, "buttonNextLevel").activeSelf);
        }

        [Fact]
        public void LoseShowsTheLosePanelWithItsReward()
        {
            var player = Singleton<PlayerManager>.Instance;
            int stamina = player.GetValue(PlayerResourceType.Stamina), gold = player.GetValue(PlayerResourceType.Gold);
            Load(200, 3000);
            Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<LosePanelController>().Any(), 60f));
            EngineHost.Run(1.5f);

            // The battle is lost once: the lose reward alone, once.
            var lose = Object.FindObjectsOfType<LosePanelController>().Single();
            Assert.Equal(new[] { EGameplayEvents.Start, EGameplayEvents.AllyLose }, scene.Events);
            Assert.Equal(stamina + 5, player.GetValue(PlayerResourceType.Stamina));
            Assert.Equal(gold, player.GetValue(PlayerResourceType.Gold));
            Assert.True(Child(lose, "buttonReplay").activeSelf);
            // Map 0 has no map before it: going back a level is switched off.
            Assert.False(Child(lose, "buttonLastLevel").GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.Equal(0, Singleton<DatabaseManager>.Instance.MapDatabaseManager.GetStar(0));
        }
    }
}
