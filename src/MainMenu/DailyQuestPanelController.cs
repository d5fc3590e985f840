/*
 * Panel controller that adds only a private path constant to the empty PanelController hooks.
 */

namespace MainMenu
{
    public class DailyQuestPanelController : PanelController {
        private const string questPanelPath = "";
    }
}
