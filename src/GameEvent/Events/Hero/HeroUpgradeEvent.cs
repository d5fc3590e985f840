using Hero.Data;
using GameEvent.Contracts;

namespace GameEvent.Events.Hero
{
    public class HeroUpgradeEvent : IGameEvent
    {
        public HeroId Id;

        public HeroUpgradeEvent(HeroId id)
        {
            Id = id;
        }
    }
}
