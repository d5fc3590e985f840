using Hero.Data;
using GameEvent.Contracts;

namespace GameEvent.Events.Hero
{
    public class HeroLevelUpCompleteEvent : IGameEvent
    {
        public HeroId HeroId;

        public HeroLevelUpCompleteEvent(HeroId heroId)
        {
            HeroId = heroId;
        }
    }
}
