/*
 * Explicit consecutive IDs keep each notification's number fixed even if members are reordered or
 * inserted.
 */
namespace Assets.Scripts.Platforms.Publish.Notification.LocalNotification
{
    public enum LocalNotificationId
    {
        DailyBossReset = 21323,
        WBossReset = 21324,
        FreeChestSummon = 21325,
        FullStamina = 21326,
        FullPower = 21327,
        DailyWakeup = 21328
    }
}
