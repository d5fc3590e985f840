using Inventory.Models;
using Inventory.UIControler;
using UnityEngine;
using UnityEngine.UI;

namespace LuckySummon.Ui
{
    // Shows an item that was just received, with its amount.
    public class PopupShowItem : MonoBehaviour
    {
        [SerializeField] private IconVisualForReward itemIcon;
        [SerializeField] private Text textItemName;

        private BaseItem _item;
        private int _count;

        public BaseItem Item
        {
            get => _item;
            set
            {
                _item = value;
                Refresh();
            }
        }

        public int Count
        {
            get => _count;
            set
            {
                _count = value;
                Refresh();
            }
        }

        private void Refresh()
        {
            if (_item == null) return;
            if (itemIcon != null) itemIcon.ShowIcon(_item.ItemId, _count);
            if (textItemName != null) textItemName.text = _item.GetDisplayName();
        }
    }
}
