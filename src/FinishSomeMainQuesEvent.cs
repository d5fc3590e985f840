/*
 * Two events, for daily and main quests, each carrying the type of a quest that was finished so
 * panels and entry buttons can refresh.
 */
using GameEvent.Contracts;
using QuestSystem;

public class FinishSomeDailyQuesEvent : IGameEvent
{
    public EQuestType questType;
    public FinishSomeDailyQuesEvent(EQuestType quest)
    {
        questType = quest;
    }
}
public class FinishSomeMainQuesEvent: IGameEvent
{
    public EQuestType questType;
    public FinishSomeMainQuesEvent(EQuestType quest)
    {
        questType = quest;
    }
}
