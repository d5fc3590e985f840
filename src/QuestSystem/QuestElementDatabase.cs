/*
 * An asset describing one quest type: its icon, its name and description keys, whether progress
 * carries across levels, and a list of per-level targets and rewards. Panels read it to fill their
 * items, and the managers use it to check targets and grant rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace QuestSystem
{
    [CreateAssetMenu()]
    public class QuestElementDatabase : ScriptableObject
    {
        [SerializeField]
        EQuestType questType;
        [SerializeField]
        Sprite questIcon;
        [SerializeField]
        string questName;
        [SerializeField]
        string description;
        [SerializeField]
        bool keepArchievement;
        [SerializeField]
        List<QuestTargetLevel> levelDatabase;

        public EQuestType QuestType { get => questType; }
        public Sprite QuestIcon { get => questIcon; }
        public string QuestName { get => questName; set => questName = value; }
        public string Description { get => description; set => description = value; }
        public List<QuestTargetLevel> LevelDatabase { get => levelDatabase; }
        public bool KeepArchievement { get => keepArchievement; }

        public QuestElementUI GetStructQuestUI(QuestElementUI elementUIStruct, int questLevel)
        {
            // The level is clamped to the last index so a finished quest shows its final reward,
            // for example 3 levels and level 3 give index 2.
            int index = Mathf.Clamp(questLevel, 0, GetNumberOfQuestLevel() - 1);
            RewardAndGiftStruct reward = LevelDatabase[index].questReward;

            elementUIStruct.questIcon = QuestIcon;
            // QuestName and Description are passed through GameSettingManager.GetString on every
            // call, so a redraw after a language change picks up the new text.
            elementUIStruct.questName = GameSettingManager.GetString(QuestName);
            elementUIStruct.description = GameSettingManager.GetString(Description);
            elementUIStruct.reward = reward;
            return elementUIStruct;
        }
        public int GetNumberOfQuestLevel()
        {
            return LevelDatabase.Count;
        }
        public int GetQuestTargetOfALevel(int level)
        {
            // No bounds check here; the panels call it only after checking that the level is below
            // GetNumberOfQuestLevel.
            return LevelDatabase[level].questTarget;
        }

        public RewardAndGiftStruct GetQuestReward(int questLevel)
        {
            // Levels past the end fall back to the last level's reward.
            if (questLevel < levelDatabase.Count)
                return levelDatabase[questLevel].questReward;
            return levelDatabase[levelDatabase.Count - 1].questReward;
        }
    }
}
