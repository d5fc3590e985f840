/*
 * Panel handler whose open and instantiate overrides both do nothing.
 */
namespace MainMenu
{
    public class CraftPanelUIHandler : PanelUIHandler
    {
        public override void OpenPanel()
        {
        }

        protected override void InstantiatePanelWithPath()
        {
        }
    }
}
