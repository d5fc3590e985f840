/*
 * Shows a settings panel with three toggles for auto-play stops and automatic reward pick-up. Each
 * toggle gets its current GameSettingManager flag and a handler that dispatches a
 * ToggleGameSettingEvent with its setting id, so this class never writes the flags itself. A back
 * press or CloseAutoPlaySettingPanel deactivates the panel.
 */
using GameEvent;
using UnityEngine;
using UnityEngine.Events;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
    public class PanelAutoPlaySettingController : MonoBehaviour
    {
        [SerializeField] private ToggleSettingHandler toggleBattleLost;
        [SerializeField] private ToggleSettingHandler toggleInventoryFull;
        [SerializeField] private ToggleSettingHandler toggleAutoPickReward;

        private void Awake()
        {
            // Flags are read once in Awake, so later changes made elsewhere are not shown when the
            // panel is enabled again.
            toggleBattleLost.SetToggleState(GameSettingManager.isStopOnBattleLost, ToggleBattleLost);
            toggleInventoryFull.SetToggleState(GameSettingManager.isStopOnInventoryFull, ToggleInventoryFull);
            toggleAutoPickReward.SetToggleState(GameSettingManager.isAutoPickReward, TogglePickReward);
        }

        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(CloseAutoPlaySettingPanel, gameObject);
        }

        private void ToggleBattleLost()
        {
            EventDispatcherPortal.Dispatch(new ToggleGameSettingEvent(ToggleSettingID.BattleLostAlert));
        }

        private void ToggleInventoryFull()
        {
            EventDispatcherPortal.Dispatch(new ToggleGameSettingEvent(ToggleSettingID.InventoryFullAlert));
        }

        private void TogglePickReward()
        {
            EventDispatcherPortal.Dispatch(new ToggleGameSettingEvent(ToggleSettingID.AutoPickReward));
        }

        public void CloseAutoPlaySettingPanel()
        {
            // Hides the panel directly instead of through a cover event.
            gameObject.SetActive(false);
        }
    }
}
