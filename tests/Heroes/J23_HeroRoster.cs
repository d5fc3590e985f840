using System.Linq;
using Common.Utilities;
using Database;
using Hero.Data;
using Hero.Manager;
using UnityEngine;
using Xunit;

namespace Tests.Heroes
{
    public class J23_HeroRoster : GameTest
    {
        static HeroManager StartHeroManager()
        {
            var heroes = Singleton<HeroManager>.Instance;
            EngineHost.Step();
            return heroes;
        }

        [Fact]
        public void J23_HeroRoster_AddSaveLoadAndTeam()
        {
            var heroes = StartHeroManager();
            var database = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            Assert.True(database.AllHero.ContainsKey(HeroId.Drow));
            Assert.Equal(new[] {HeroId.Jug}, heroes.ListHero.Keys.ToArray());
            Assert.Equal(HeroId.Jug, heroes.ListHeroInTeam[0]);
            var newPlayerJson = database.JsonDataFormat;

            heroes.AddHero(HeroId.Drow);
            Assert.Equal(Models.Hero.HeroDataSerializable.SKILL_COUNT, heroes.GetHero(HeroId.Drow).SkillLevel.Count);
            heroes.SetLevel(HeroId.Drow, 5);
            heroes.AddHero(HeroId.Drow); // already owned: the roster keeps the levelled hero
            Assert.Equal(5, heroes.GetHero(HeroId.Drow).HeroLevel);
            database.AssignHeroToTeam(HeroId.Drow);
            Assert.True(database.IsHeroInTeam(HeroId.Drow));

            HeroesScene.Restart();
            heroes = StartHeroManager();
            database = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            Assert.Equal(5, heroes.GetHero(HeroId.Drow).HeroLevel);
            Assert.Equal(HeroId.Drow, heroes.ListHeroInTeam[0]);

            database.JsonDataFormat = newPlayerJson;
            Assert.Equal(new[] {HeroId.Jug}, database.ListHero.Keys.ToArray());
            HeroesScene.Restart();
            Assert.Equal(new[] {HeroId.Jug}, StartHeroManager().ListHero.Keys.ToArray());
        }
    }
}
