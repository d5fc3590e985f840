using Hero.Data;
using Services;
using Tutorial;

// The game's analytics calls, named by AnalyticsEvent, handed to the analytics service.
public static class AnalyticsManager
{
    private static readonly IAnalytics analytics = new UnityAnalyticsService();

    public static void LogEvent(AnalyticsEvent e, string label, int value) => analytics.LogEvent(e.ToString(), label, value);
    public static void LogButtonClick(ButtonName button) => analytics.LogButtonClick(AnalyticsEvent.ButtonClick.ToString(), button.ToString());
    public static void LogIAPEvent(string packName) => analytics.LogIAPEvent(AnalyticsEvent.IAP.ToString(), packName);
    public static void LogBeginCheckOutIAPEvent(string packName, string currency, decimal value) =>
        analytics.LogCheckOutIAPEvent(AnalyticsEvent.begin_checkout.ToString(), packName, currency, value);
    public static void LogCompleteTutorialEvent(TutorialType tutorial, int passCount) => analytics.LogCompleteTutorialEvent(tutorial.ToString(), passCount);
    public static void LogCurrency(int mapId, int goldEarned, int gemEarned, int stEarned, int powerEarned, int goldUsed, int gemUsed, int stUsed, int powerUsed) =>
        analytics.LogCurrency(AnalyticsEvent.Currency.ToString(), mapId, goldEarned, gemEarned, stEarned, powerEarned, goldUsed, gemUsed, stUsed, powerUsed);
    public static void LogMapCompleteEvent(int mapId, int result, int gameTime, int playCount) =>
        analytics.LogMapCompleteEvent(AnalyticsEvent.MapComplete.ToString(), mapId, result, gameTime, playCount);
    public static void LogDarkTowerCompleteEvent(int floorId, int result, int gameTime, int playCount) =>
        analytics.LogDarkTowerCompleteEvent(AnalyticsEvent.DarkTowerComplete.ToString(), floorId, result, gameTime, playCount);
    public static void LogDailyBossEvent(int bossId, int star, int result, int playCount) =>
        analytics.LogDailyBossEvent(AnalyticsEvent.DailyBoss.ToString(), bossId, star, result, playCount);
    public static void LogWorldBossEvent(long point, int gameLast, int playCount) =>
        analytics.LogWorldBossEvent(AnalyticsEvent.WorldBoss.ToString(), point, gameLast, playCount);
    public static void LogEventBossEvent(int star) => analytics.LogEventBossEvent(AnalyticsEvent.EventBoss.ToString(), star);
    public static void LogExchangeEventRewardEvent(int rewardId) => analytics.LogExchangeEventRewardEvent(AnalyticsEvent.ExchangeEventReward.ToString(), rewardId);
    public static void LogSelectSpellEvent(int spellId) => analytics.LogSelectSpellEvent(AnalyticsEvent.SelectSpell.ToString(), spellId);
    public static void LogUnlockHero(HeroId heroId, int unlockCount) => analytics.LogUnlockHero(AnalyticsEvent.UnlockHero.ToString(), heroId.ToString(), unlockCount);
    public static void LogHeroStarUpgradeEvent(string heroId, int starBefore, int starAfter) =>
        analytics.LogHeroStarUpgradeEvent(AnalyticsEvent.star_upgrade.ToString(), heroId, starBefore, starAfter);
    public static void LogHeroSkillUpgradeEvent(string heroId, int star, int skillId, int currentLevel, int targetLevel) =>
        analytics.LogHeroSkillUpgradeEvent(AnalyticsEvent.skill_upgrade.ToString(), heroId, star, skillId, currentLevel, targetLevel);
    public static void LogUnlockAchievementEvent(string questId) => analytics.LogMainQuestEvent(AnalyticsEvent.unlock_achievement.ToString(), questId);
    public static void LogViewSpecialIAPPackage(string iapId) => analytics.LogViewSpecialIAPPackage(AnalyticsEvent.view_package.ToString(), iapId);
    public static void LogViewTabEvent(string tabName) => analytics.LogViewSpecialTabEvent(AnalyticsEvent.view_package_list.ToString(), tabName);
    public static void LogPassCampaignChapter(string chapter, string heroId) => analytics.LogPassCampaignChapter(chapter, heroId);
}
