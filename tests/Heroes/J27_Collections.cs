using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using Database;
using Hero.Data;
using Hero.Manager;
using MainMenu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Heroes
{
    public class J27_Collections : GameTest
    {
        static T Get<T>(object owner, string field) =>
            (T) owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);

        static string Stats(CollectionDetailPanelManager detail) =>
            string.Join("|", Get<List<AttributeShower>>(detail, "listAttributeElement").Select(row => Get<Text>(row, "attributeStat").text));

        [Fact]
        public void J27_Collections_HeroesOwnedAndNotAndStatsByStarAndLevel()
        {
            HeroesScene.GameSingleton();
            var heroes = Singleton<HeroManager>.Instance;
            heroes.Warmup();
            EngineHost.Step();
            var catalogue = Singleton<DatabaseManager>.Instance.HeroDatabaseManager.AllHero;

            var buttonPrefab = EngineHost.CreatePrefab("Collection Button");
            buttonPrefab.AddComponent<RectTransform>();
            var button = buttonPrefab.AddComponent<CollectionElementButton>();
            EngineHost.Set(button, "myRect", buttonPrefab.GetComponent<RectTransform>());
            EngineHost.Set(button, "imageAvatar", buttonPrefab.AddComponent<Image>());
            var detail = SceneBuilder.Build<CollectionDetailPanelManager>("Detail", d =>
            {
                var rows = new List<AttributeShower>();
                for (int i = 0; i < 14; i++) rows.Add(SceneBuilder.Build<AttributeShower>("Stat" + i, null, d.transform));
                EngineHost.Set(d, "listAttributeElement", rows);
            });
            var panel = SceneBuilder.Build<CollectionPanelManager>("Collection", p =>
            {
                EngineHost.Set(p, "buttonPrefab", button);
                EngineHost.Set(p, "detailRectTransform", detail.GetComponent<RectTransform>());
            });
            EngineHost.Step();
            var owned = Get<List<CollectionElementButton>>(panel, "ownedButtons");
            var notOwned = Get<List<CollectionElementButton>>(panel, "notOwnedButtons");
            Assert.Equal(new[] {HeroId.Jug}, owned.Select(b => b.HeroID));
            Assert.Equal(catalogue.Count - 1, notOwned.Count);

            heroes.AddHero(HeroId.Drow);
            Assert.Equal(new[] {HeroId.Jug, HeroId.Drow}, owned.Select(b => b.HeroID));
            Assert.DoesNotContain(notOwned, b => b.HeroID == HeroId.Drow);

            panel.OpenHeroPanelWithTag(1); // strength heroes only
            Assert.All(owned.Concat(notOwned), b => Assert.Equal(b.IsHeroType(Hero.Models.HeroType.Strength), b.gameObject.activeSelf));

            owned[1].ShowDetailHeroInfo();
            Assert.Equal("Drow Name", Get<Text>(detail, "heroName").text);
            var firstStar = Stats(detail);
            detail.MinusStar(); // already the lowest star
            Assert.Equal("1/6", Get<Text>(detail, "textCurrentStar").text);
            detail.PlusStar();
            Assert.Equal("2/6", Get<Text>(detail, "textCurrentStar").text);
            Assert.NotEqual(firstStar, Stats(detail));
            detail.PlusLevel();
            detail.PointerUpPlusLevel();
            Assert.Equal("2/30", Get<Text>(detail, "textCurrentLevel").text);

            // Data re-initialised: the buttons are built anew and each hero is shown once.
            Singleton<GameEvent.EventDispatcher>.Instance.Dispatch(new ReInitDataEvent());
            EngineHost.Step();
            Assert.Equal(owned.Count, Get<RectTransform>(panel, "ownedGroupLayout").childCount);
            Assert.Equal(notOwned.Count, Get<RectTransform>(panel, "notOwnedGroupLayout").childCount);
        }
    }
}
