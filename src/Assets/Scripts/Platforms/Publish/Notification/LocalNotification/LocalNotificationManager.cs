using Common.Utilities;

namespace Assets.Scripts.Platforms.Publish.Notification.LocalNotification
{
    // The local notifications; Home warms it up with the other managers.
    public class LocalNotificationManager : Singleton<LocalNotificationManager>
    {
        public void Warmup()
        {
        }
    }
}
