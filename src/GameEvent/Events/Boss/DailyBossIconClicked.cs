using GameEvent.Contracts;

namespace GameEvent.Events.Boss
{
    public class DailyBossIconClicked : IGameEvent
    {
        public int Position;

        public DailyBossIconClicked(int position)
        {
            Position = position;
        }
    }
}
