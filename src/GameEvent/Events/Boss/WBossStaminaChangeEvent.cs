using GameEvent.Contracts;

namespace GameEvent.Events.Boss
{
    public class WBossStaminaChangeEvent : IGameEvent
    {
        public int Value;

        public WBossStaminaChangeEvent(int value)
        {
            Value = value;
        }
    }
}
