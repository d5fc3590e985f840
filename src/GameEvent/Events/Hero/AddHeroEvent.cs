using Hero.Data;
using GameEvent.Contracts;

namespace GameEvent.Events.Hero
{
    public class AddHeroEvent : IGameEvent
    {
        public HeroId HeroId;

        public AddHeroEvent(HeroId heroId)
        {
            HeroId = heroId;
        }
    }
}
