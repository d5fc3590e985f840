using System.Linq;
using Common.Utilities;
using Hero.Data;
using Hero.Manager;
using Managers.Inventory;
using UnityEngine;
using Xunit;

namespace Tests.Heroes
{
    public class J24_HeroScreen : GameTest
    {
        [Fact]
        public void J24_HeroScreen_ListFilterAssignAndEquip()
        {
            var screen = HeroScreen.Build();
            var heroes = Singleton<HeroManager>.Instance;
            heroes.AddHero(HeroId.Drow);
            EngineHost.Step();
            EngineHost.Step();
            var shown = HeroScreen.Shown(screen);
            Assert.Equal(8, shown.Count); // owned heroes, filled up with heroes still to get
            Assert.Contains(HeroId.Drow, shown);

            HeroScreen.ClickHero(screen, HeroId.Drow);
            Assert.Equal(HeroId.Drow, screen.CurrentHeroSelected.HeroId);
            var assign = HeroScreen.Field(screen, "_goBtnAssignHero");
            Assert.True(assign.interactable);
            assign.onClick.Invoke();
            Assert.Equal(HeroId.Drow, heroes.ListHeroInTeam[0]);
            Assert.False(assign.interactable);

            // A hero not owned yet cannot join the team.
            HeroScreen.ClickHero(screen, shown.First(id => !heroes.IsContainHero(id)));
            Assert.False(assign.interactable);

            screen.OnBtnIntellHeroClicked();
            EngineHost.Step();
            EngineHost.Step();
            Assert.Empty(HeroScreen.Shown(screen)); // Jug and Drow are agility heroes
            screen.OnBtnAgiHeroClicked();
            EngineHost.Step();
            EngineHost.Step();
            Assert.Equal(new[] {HeroId.Drow, HeroId.Jug}, HeroScreen.Shown(screen).OrderBy(id => id.ToString()));

            Singleton<InventoryManager>.Instance.AddItem(1, 1);
            HeroScreen.ClickHero(screen, HeroId.Drow);
            screen.EquipItemForHero(1);
            Assert.Equal(new[] {1}, Singleton<InventoryManager>.Instance.GetHeroItemIdList(HeroId.Drow));
        }
    }
}
