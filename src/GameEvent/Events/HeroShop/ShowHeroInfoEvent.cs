using GameEvent.Contracts;
using Hero.Models;

namespace GameEvent.Events.HeroShop
{
    public class ShowHeroInfoEvent : IGameEvent
    {
        public BaseHero hero;

        public ShowHeroInfoEvent(BaseHero hero)
        {
            this.hero = hero;
        }
    }
}
