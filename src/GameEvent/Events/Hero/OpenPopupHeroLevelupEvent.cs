using GameEvent.Contracts;

namespace GameEvent.Events.Hero
{
    public class OpenPopupHeroLevelupEvent : IGameEvent
    {
        public int ExpItemId;
    }
}
