using System.Collections.Generic;
using UnityEngine.Analytics;

namespace Services
{
    // Sends each analytics event to Unity Analytics as a custom event with its fields.
    public class UnityAnalyticsService : IAnalytics
    {
        private static void Send(string name, params (string key, object value)[] fields)
        {
            var data = new Dictionary<string, object>();
            foreach (var f in fields) data[f.key] = f.value;
            Analytics.CustomEvent(name, data);
        }

        public void LogEvent(string analyticsEvent) => Send(analyticsEvent);
        public void LogEvent(string analyticsEvent, string label, int value) => Send(analyticsEvent, (label, value));
        public void LogIAPEvent(string analyticsEvent, string packName) => Send(analyticsEvent, ("pack", packName));
        public void LogMapCompleteEvent(string analyticsEvent, int mapID, int result, int gameTime, int playCount) =>
            Send(analyticsEvent, ("map", mapID), ("result", result), ("time", gameTime), ("count", playCount));
        public void LogDarkTowerCompleteEvent(string analyticsEvent, int floorID, int result, int gameTime, int playCount) =>
            Send(analyticsEvent, ("floor", floorID), ("result", result), ("time", gameTime), ("count", playCount));
        public void LogDailyBossEvent(string analyticsEvent, int bossID, int star, int result, int playCount) =>
            Send(analyticsEvent, ("boss", bossID), ("star", star), ("result", result), ("count", playCount));
        public void LogWorldBossEvent(string analyticsEvent, long point, int gameLast, int playCount) =>
            Send(analyticsEvent, ("point", point), ("time", gameLast), ("count", playCount));
        public void LogSelectSpellEvent(string analyticsEvent, int spellID) => Send(analyticsEvent, ("spell", spellID));
        public void LogCompleteTutorialEvent(string tutorial, int passCount) => Send("CompleteTutorial", ("tutorial", tutorial), ("count", passCount));
        public void LogButtonClick(string analyticsEvent, string buttonName) => Send(analyticsEvent, ("button", buttonName));
        public void LogUnlockHero(string analyticsEvent, string heroName, int unlockCount) => Send(analyticsEvent, ("hero", heroName), ("count", unlockCount));
        public void LogUseItemEvent(string analyticsEvent, string itemName, int useCount) => Send(analyticsEvent, ("item", itemName), ("count", useCount));
        public void LogCurrency(string analyticsEvent, int mapID, int earnedGold, int earnedGem, int earnedMeat, int earnedShoe, int spentGold, int spentGem, int spentMeat, int spentShoe) =>
            Send(analyticsEvent, ("map", mapID), ("earned_gold", earnedGold), ("earned_gem", earnedGem), ("earned_stamina", earnedMeat), ("earned_power", earnedShoe),
                ("spent_gold", spentGold), ("spent_gem", spentGem), ("spent_stamina", spentMeat), ("spent_power", spentShoe));
        public void LogEventBossEvent(string analyticsEvent, int star) => Send(analyticsEvent, ("star", star));
        public void LogExchangeEventRewardEvent(string analyticsEvent, int rewardId) => Send(analyticsEvent, ("reward", rewardId));
        public void LogHeroStarUpgradeEvent(string analyticsEvent, string heroId, int starBefore, int starAfter) =>
            Send(analyticsEvent, ("hero", heroId), ("from", starBefore), ("to", starAfter));
        public void LogHeroSkillUpgradeEvent(string analyticsEvent, string heroId, int currentStar, int skillId, int currentLevel, int targetLevel) =>
            Send(analyticsEvent, ("hero", heroId), ("star", currentStar), ("skill", skillId), ("from", currentLevel), ("to", targetLevel));
        public void LogHeroLevelUpgradeEvent(string analyticsEvent, string heroId, int star, int levelBefore, int levelAfter) =>
            Send(analyticsEvent, ("hero", heroId), ("star", star), ("from", levelBefore), ("to", levelAfter));
        public void LogMainQuestEvent(string analyticsEvent, string questId) => Send(analyticsEvent, ("quest", questId));
        public void LogCheckOutIAPPackage(string analyticsEvent, string iapId, string currency, string value) =>
            Send(analyticsEvent, ("iap", iapId), ("currency", currency), ("value", value));
        public void LogViewSpecialIAPPackage(string analyticsEvent, string iapId) => Send(analyticsEvent, ("iap", iapId));
        public void LogViewSpecialTabEvent(string analyticsEvent, string tabName) => Send(analyticsEvent, ("tab", tabName));
        public void LogViewHeroShopTabEvent(string analyticsEvent, string heroShopTabName) => Send(analyticsEvent, ("tab", heroShopTabName));
        public void LogPassCampaignChapter(string mapId, string heroId) => Send(mapId, ("hero", heroId));
        public void LogCheckOutIAPEvent(string analyticsEvent, string packName, string currency, decimal value) =>
            Send(analyticsEvent, ("pack", packName), ("currency", currency), ("value", value));
    }
}
