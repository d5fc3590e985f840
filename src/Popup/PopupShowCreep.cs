using Common.Utilities;
using CreepSystem.Models;
using Database;
using UnityEngine;
using UnityEngine.UI;

namespace Popup
{
    // Shows a creep the player has just unlocked.
    public class PopupShowCreep : MonoBehaviour
    {
        [SerializeField] private Image creepIcon;
        [SerializeField] private Text textCreepName;

        public void Refresh(CreepId creepId)
        {
            var creepDatabase = Singleton<DatabaseManager>.Instance.CreepDatabaseManager;
            var visual = creepDatabase.GetCreepVisual(creepId);
            if (creepIcon != null && visual != null) creepIcon.sprite = visual.Icon;
            if (textCreepName != null) textCreepName.text = GameSettingManager.GetString(creepDatabase.GetCreep(creepId).CreepName);
        }
    }
}
