using Common.Utilities;

namespace Assets.Scripts.Platforms.Publish.Notification.LocalNotification
{
    // Device notifications are not scheduled here (there is no device); Home warms it up with the other managers.
    public class LocalNotificationManager : Singleton<LocalNotificationManager>
    {
        public void Warmup()
        {
        }
    }
}
