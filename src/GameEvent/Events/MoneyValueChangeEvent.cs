using GameEvent.Contracts;

namespace GameEvent.Events
{
    public class MoneyValueChangeEvent : IGameEvent
    {
        public PlayerResourceType Type;

        public MoneyValueChangeEvent(PlayerResourceType type)
        {
            Type = type;
        }
    }
}
