namespace Scene_Main_Menu.Special_Shop
{
    using MainMenu;
    using UnityEngine;

    /// <summary>
    /// Handles all actions in Special panel in tab shop.
    /// </summary>
    public class SpecialShopUIHandler : PanelUIHandler
    {
        public override void OpenPanel()
        { 
        }

        protected override void InstantiatePanelWithPath()
        {
        }
    }
}
