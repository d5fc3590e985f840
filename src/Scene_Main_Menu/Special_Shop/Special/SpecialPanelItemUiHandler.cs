/*
 * One row in the detail popup, showing an item's reward icon, the name passed in by the caller,
 * and its value as text.
 */
namespace Scene_Main_Menu.Special_Shop.Special
{
    using UnityEngine;
    using UnityEngine.UI;
    using Inventory.UIControler;
    public class SpecialPanelItemUiHandler : MonoBehaviour
    {
        [SerializeField]
        private IconVisualForReward icon;
        [SerializeField]
        private Text itemName;
        [SerializeField]
        private Text itemValue;
        public void Refresh(Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue item, string name)
        {
            icon.ShowIcon(item.ItemId, item.ItemValue);
            itemName.text = name;
            itemValue.text = item.ItemValue + string.Empty;
        }
    }
}
