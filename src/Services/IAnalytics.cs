/*
 * Defines the contract for recording analytics events. Each method logs one named event along with
 * the fields its game area needs, from campaign maps, bosses and hero upgrades to shop views and
 * IAP checkouts. Nearly every method takes the event name first; LogCompleteTutorialEvent and
 * LogPassCampaignChapter take none.
 */
namespace Services
{
    public interface IAnalytics
    {
        void LogEvent(string analyticsEvent);
        void LogEvent(string analyticsEvent, string label, int value);
        void LogIAPEvent(string analyticsEvent, string packName);
        /// <summary>
        /// LogMapCompleteEvent and LogDarkTowerCompleteEvent share one shape: an id, a result code,
        /// the game time and the play count.
        /// </summary>
        void LogMapCompleteEvent(string analyticsEvent, int mapID, int result, int gameTime, int playCount);
        void LogDarkTowerCompleteEvent(string analyticsEvent, int floorID, int result, int gameTime, int playCount);
        void LogDailyBossEvent(string analyticsEvent, int bossID, int star, int result, int playCount);
        /// <summary>
        /// point is a long, matching the long scores in ILeaderboard and ICloudDatabase.
        /// </summary>
        void LogWorldBossEvent(string analyticsEvent, long point, int gameLast, int playCount);
        void LogSelectSpellEvent(string analyticsEvent, int spellID);
        void LogCompleteTutorialEvent(string tutorial, int passCount);
        void LogButtonClick(string analyticsEvent, string buttonName);
        void LogUnlockHero(string analyticsEvent, string heroName, int unlockCount);
        void LogUseItemEvent(string analyticsEvent, string itemName, int useCount);
        /// <summary>
        /// Takes four earned amounts and then four spent amounts, each in gold, gem, meat, shoe
        /// order; since all are ints, a swapped pair still compiles.
        /// </summary>
        void LogCurrency(string analyticsEvent, int mapID, int earnedGold, int earnedGem, int earnedMeat, int earnedShoe, int spentGold, int spentGem, int spentMeat, int spentShoe);


        void LogEventBossEvent(string analyticsEvent, int star);
        void LogExchangeEventRewardEvent(string analyticsEvent, int rewardId);



        void LogHeroStarUpgradeEvent(string analyticsEvent, string heroId, int starBefore, int starAfter);
        void LogHeroSkillUpgradeEvent(string analyticsEvent, string heroId, int currentStar, int skillId, int currentLevel, int targetLevel);
        void LogHeroLevelUpgradeEvent(string analyticsEvent, string heroId, int star, int levelBefore, int levelAfter);

        void LogMainQuestEvent(string analyticsEvent, string questId);



        /// <summary>
        /// value is a string here but a decimal in LogCheckOutIAPEvent.
        /// </summary>
        void LogCheckOutIAPPackage(string analyticsEvent, string iapId, string currency, string value);
        void LogViewSpecialIAPPackage(string analyticsEvent, string iapId);
        void LogViewSpecialTabEvent(string analyticsEvent, string tabName);
        void LogViewHeroShopTabEvent(string analyticsEvent, string heroShopTabName);
        void LogPassCampaignChapter(string mapId, string heroId);



        void LogCheckOutIAPEvent(string analyticsEvent, string packName, string currency, decimal value);
    }
}
