using System;

namespace QuestSystem
{
    // The daily quests' progress and the day it belongs to.
    [Serializable]
    public class DailyQuestData : MainQuestData
    {
        public DateTime LastLogin;
    }
}
