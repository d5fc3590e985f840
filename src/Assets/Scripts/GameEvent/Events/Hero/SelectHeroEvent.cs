using GameEvent.Contracts;
using Hero.Models;

namespace Assets.Scripts.GameEvent.Events.Hero
{
    public class SelectHeroEvent : IGameEvent
    {
        public BaseHero HeroSelected;
    }
}
