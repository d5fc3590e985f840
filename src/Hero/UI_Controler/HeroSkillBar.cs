using System.Collections.Generic;
using Common.Utilities;
using Database;
using GameEvent.Events.Hero;
using Hero.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Hero.UI_Controler
{
    // The four skill icons of a hero with their levels; a click asks for the skill's details.
    public class HeroSkillBar : MonoBehaviour
    {
        [SerializeField] private List<Image> skillIcons = new List<Image>();
        [SerializeField] private List<Text> skillLevelTexts = new List<Text>();

        private List<int> _skillLevels = new List<int>();

        public HeroId HeroId { get; set; }

        private void Awake()
        {
            for (int i = 0; i < skillIcons.Count; i++)
            {
                var skillId = i;
                var button = skillIcons[i].GetComponent<Button>();
                if (button != null) button.onClick.AddListener(() => OnSkillClicked(skillId));
            }
        }

        public void RefreshUi(List<int> skillLevels)
        {
            _skillLevels = skillLevels ?? new List<int>();
            var database = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            database.HeroSkillVisualCategory.TryGetValue(HeroId, out var visuals);
            for (int i = 0; i < skillIcons.Count; i++)
            {
                var visual = visuals == null ? null : visuals.Find(v => v.Id == i);
                skillIcons[i].sprite = visual == null ? null : visual.SkillIcon;
                if (i < skillLevelTexts.Count) skillLevelTexts[i].text = GetLevel(i).ToString();
            }
        }

        private int GetLevel(int skillId)
        {
            return skillId < _skillLevels.Count ? _skillLevels[skillId] : 1;
        }

        private void OnSkillClicked(int skillId)
        {
            MessageBroker.Default.Publish(new HeroSkillIconClickedEvent(HeroId, skillId, GetLevel(skillId)));
        }
    }
}
