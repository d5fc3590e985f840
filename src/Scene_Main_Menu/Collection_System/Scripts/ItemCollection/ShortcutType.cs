/*
 * Lists the kinds of shortcut target: a map, a scene or a popup.
 */
namespace Scene_Main_Menu.Collection_System.Scripts.ItemCollection
{
    public enum ShortcutType
    {
        Map,
        Scene,
        Popup
    }
}
