/*
 * Reward sub-panel whose opening only activates subPanel; its visual update does nothing.
 */
using Facebook.Unity;
using MainMenu;
using UnityEngine;

public class FbPanelManager : SubRewardPanelUI
{
    public override void OpenSubPanel () {
        subPanel.SetActive (true);
    }

    public override void UpdateVisual () {
        
    }

}
