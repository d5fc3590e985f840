/*
 * Sub-panel that only activates its panel object when opened; refreshing its visuals does nothing.
 */
using UnityEngine;

namespace MainMenu
{
    public class AccountLevelSubPanelController : SubRewardPanelUI
    {
        public override void OpenSubPanel()
        {
            subPanel.gameObject.SetActive(true);
        }

        public override void UpdateVisual()
        {
            
        }
    }
}
