/*
 * Opens the settings panel: it reuses PanelHolderManager's settings panel as handledPanel, applies
 * the standard view, shows it behind a cover and logs a Setting click.
 */
using UnityEngine;

namespace MainMenu
{
    public class SettingPanelUIHandler : PanelUIHandler
    {
        public override void OpenPanel()
        {
            InstantiatePanelWithPath();
            StandardPanelView();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(handledPanel, isShow: true, isAffectToMainMenu: true, 230f));
            AnalyticsManager.LogButtonClick(ButtonName.Setting);
        }

        protected override void InstantiatePanelWithPath()
        {
            if (handledPanel == null)
            {
                handledPanel = PanelHolderManager.Instance.PanelSetting;
            }
        }
    }
}
