using Hero.Data;
using GameEvent.Contracts;

namespace GameEvent.Events.Hero
{
    public class DeleteHeroEvent : IGameEvent
    {
        public HeroId HeroId;

        public DeleteHeroEvent(HeroId heroId)
        {
            HeroId = heroId;
        }
    }
}
