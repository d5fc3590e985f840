/*
 * Shows one spell's icon, name and description in a panel that is hidden until asked;
 * SpellPanelManager passes a button's SpellVisual to ShowDescription and calls Hide to close it.
 */
using UnityEngine;
using UnityEngine.UI;
using Gameplay;


namespace MapSystem.UI_Controler.PrepareBattlePanel
{
    public class SpellDescriptionPanel : MonoBehaviour
    {

        [SerializeField]
        private Image imgSkillIcon;
        [SerializeField]
        private Text txtSkillName;
        [SerializeField]
        private Text txtSkillDesc;

        public void ShowDescription(SpellVisual spellInfo)
        {
            imgSkillIcon.sprite = spellInfo.icon;
            // Name and description are passed through GameSettingManager.GetString rather than
            // shown as stored.
            txtSkillName.text = GameSettingManager.GetString(spellInfo.spellName);
            txtSkillDesc.text = GameSettingManager.GetString(spellInfo.spellDesc);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
