/*
 * Boss categories; WorldBoss is zero, so unset fields default to it.
 */
namespace BossSystem.Data
{
    public enum BossType
    {
        WorldBoss,
        DailyBoss,
        ChapterBoss,
        Event
    }
}
