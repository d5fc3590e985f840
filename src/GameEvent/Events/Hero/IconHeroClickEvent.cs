using Hero.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Hero
{
    public class IconHeroClickEvent : IGameEvent
    {
        public BaseHero Hero;

        public IconHeroClickEvent(BaseHero hero)
        {
            Hero = hero;
        }
    }
}
