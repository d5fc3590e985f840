/*
 * Event reporting progress for one quest type; Archive is the amount to add, which star chapter
 * quests ignore in favour of the chapter's total stars.
 */
using GameEvent.Contracts;
using QuestSystem;

public class ReportQuestDataEvent : IGameEvent
{
    private EQuestType questType;
    private int archive;

    public ReportQuestDataEvent(EQuestType quest, int archive)
    {
        questType = quest;
        this.archive = archive;
    }

    public EQuestType QuestType { get => questType; }
    public int Archive { get => archive; }
}
