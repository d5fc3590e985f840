using Common.Utilities;
using GameEvent;
using GameEvent.Events.Inventory;
using Inventory.Models;
using Models.Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace Inventory.UIControler
{
    // Details of one item; from the storage an unequipped item can be put on the selected hero and
    // an equipped one (left panel) taken off.
    public class ItemDetailPopup : MonoBehaviour
    {
        [SerializeField] private IconVisualForReward itemIcon;
        [SerializeField] private Text textName;
        [SerializeField] private Text textDetail;
        [SerializeField] private Button btnEquip;
        [SerializeField] private Button btnUnequip;

        private BaseItem _item;

        public bool IsInInventory = true;
        public bool IsLeftPanel;
        public int SlotId;

        public BaseItem Item
        {
            get => _item;
            set
            {
                _item = value;
                Refresh();
            }
        }

        private void Awake()
        {
            if (btnEquip != null) btnEquip.onClick.AddListener(Equip);
            if (btnUnequip != null) btnUnequip.onClick.AddListener(Unequip);
        }

        private void Refresh()
        {
            if (_item == null) return;
            if (itemIcon != null) itemIcon.ShowIcon(_item.ItemId);
            if (textName != null) textName.text = _item.GetDisplayName();
            if (textDetail != null) textDetail.text = _item.GetDetailString();
            var equipable = _item is NormalItem normal && normal.Equipable;
            if (btnEquip != null) btnEquip.gameObject.SetActive(IsInInventory && equipable && !_item.IsEquiped);
            if (btnUnequip != null) btnUnequip.gameObject.SetActive(IsInInventory && _item.IsEquiped);
        }

        public void Equip()
        {
            HeroUiManager.Instance.EquipItemForHero(_item.ItemId);
            Hide();
        }

        public void Unequip()
        {
            HeroUiManager.Instance.UnEquipItemForHero(_item.ItemId, SlotId);
            Hide();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            Singleton<EventDispatcher>.Instance.Dispatch(new PanelItemDetailClosedEvent());
        }
    }
}
