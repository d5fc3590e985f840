/*
 * Panel controller that adds only a private path constant to the empty PanelController hooks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MainMenu
{
    public class DailyQuestPanelController : PanelController {
        private const string questPanelPath = "";
    }
}
