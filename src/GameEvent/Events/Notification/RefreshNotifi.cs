using GameEvent.Contracts;

namespace GameEvent.Events.Notification
{
    public class RefreshNotifi : IGameEvent
    {
        public GameNotification.NotiCategory Category;

        public RefreshNotifi(GameNotification.NotiCategory category)
        {
            Category = category;
        }
    }
}
