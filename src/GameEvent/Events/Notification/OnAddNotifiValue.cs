using GameEvent.Contracts;

namespace GameEvent.Events.Notification
{
    public class OnAddNotifiValue : IGameEvent
    {
        public GameNotification.NotiCategory Category;
        public int Value;

        public OnAddNotifiValue(GameNotification.NotiCategory category, int value)
        {
            Category = category;
            Value = value;
        }
    }
}
