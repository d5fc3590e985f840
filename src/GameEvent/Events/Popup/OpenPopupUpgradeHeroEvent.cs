using GameEvent.Contracts;
using Hero.Data;

namespace GameEvent.Events.Popup
{
    public class OpenPopupUpgradeHeroEvent : IGameEvent
    {
        public HeroId CurrentHeroId;
    }
}
