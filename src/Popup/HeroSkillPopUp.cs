using Common.Utilities;
using Database;
using GameEvent;
using Hero.Data;
using Hero.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace Popup
{
    // A hero skill's icon, name, description and level; when interactable it upgrades the skill for gold.
    public class HeroSkillPopUp : MonoBehaviour
    {
        [SerializeField] private Image skillIcon;
        [SerializeField] private Text textSkillName;
        [SerializeField] private Text textSkillDesc;
        [SerializeField] private Text textSkillLevel;
        [SerializeField] private Text textUpgradeCost;
        [SerializeField] private Button btnUpgrade;

        private HeroId heroId;
        private int skillId;

        public bool Interactable { get; set; }

        public void RefreshUi(HeroId id, int skill, int level)
        {
            heroId = id;
            skillId = skill;
            var heroDatabase = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            if (heroDatabase.HeroSkillVisualCategory.TryGetValue(id, out var visuals) && skill < visuals.Count && skillIcon != null)
                skillIcon.sprite = visuals[skill].SkillIcon;
            var text = heroDatabase.GetSkillTextData(id, skill);
            if (textSkillName != null) textSkillName.text = GameSettingManager.GetString(text.Name);
            if (textSkillDesc != null) textSkillDesc.text = GameSettingManager.GetString(text.Desc);
            if (textSkillLevel != null) textSkillLevel.text = level.ToString();
            if (textUpgradeCost != null) textUpgradeCost.text = heroDatabase.GetGoldForSkillUpgrade(level).NumberToString();
            if (btnUpgrade != null) btnUpgrade.gameObject.SetActive(Interactable);
        }

        public void UpgradeSkill()
        {
            Singleton<HeroManager>.Instance.UpgradeSkill(heroId, skillId);
        }

        public void Close()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, true);
        }
    }
}
