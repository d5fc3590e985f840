/*
 * Declares an empty internal class with no members.
 */
namespace Scene_Main_Menu.Special_Shop.Combo
{
    using UnityEngine;
    using UnityEngine.UI;

    class ComboItemUiHandler
    {

    }
}
