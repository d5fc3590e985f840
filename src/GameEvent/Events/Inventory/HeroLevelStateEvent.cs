using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class HeroLevelStateEvent : IGameEvent
    {
        public HeroLevelState LevelState;
        public bool LockAllItem;

        public HeroLevelStateEvent(HeroLevelState levelState, bool lockAllItem = false)
        {
            LevelState = levelState;
            LockAllItem = lockAllItem;
        }
    }
}
