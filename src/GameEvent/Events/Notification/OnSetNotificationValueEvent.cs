using GameEvent.Contracts;

namespace GameEvent.Events.Notification
{
    public class OnSetNotificationValueEvent : IGameEvent
    {
        public GameNotification.NotiCategory Category;
        public int Value;

        public OnSetNotificationValueEvent(GameNotification.NotiCategory category, int value)
        {
            Category = category;
            Value = value;
        }
    }
}
