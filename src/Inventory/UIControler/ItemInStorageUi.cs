using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Inventory;
using Inventory.Models;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Inventory.UIControler
{
    // The item shown in one storage slot. A click reports the item; SetSelected toggles its pick
    // mark and reports the change as a MultipickItemEvent.
    public class ItemInStorageUi : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Text textValue;
        [SerializeField] private GameObject mark;
        [SerializeField] private Button button;

        private BaseItem _item;
        private bool _isSelected;
        private bool _clickable = true;

        public int SlotId { get; set; }

        public bool IsSelected => _isSelected;

        public bool Clickable
        {
            set
            {
                _clickable = value;
                if (button != null) button.interactable = value;
            }
        }

        public BaseItem Item
        {
            get => _item;
            set
            {
                _item = value;
                gameObject.SetActive(_item != null);
                if (_item == null) return;
                var visual = Singleton<DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(_item.ItemId);
                if (icon != null) icon.sprite = visual == null ? null : visual.Icon;
                if (textValue != null) textValue.text = _item.ItemValue > 1 ? _item.ItemValue.ToString() : string.Empty;
            }
        }

        private void Awake()
        {
            if (button == null) button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            if (!_clickable || _item == null) return;
            var @event = new ItemClickEvent {Item = _item, ItemId = _item.ItemId, SlotId = SlotId};
            Singleton<EventDispatcher>.Instance.Dispatch(@event);
            MessageBroker.Default.Publish(@event);
        }

        public void SetSelected(bool fireEvent)
        {
            _isSelected = !_isSelected;
            if (mark != null) mark.SetActive(_isSelected);
            if (fireEvent)
            {
                MessageBroker.Default.Publish(new MultipickItemEvent(_isSelected, _item, SlotId));
            }
        }

        public void ShowMark()
        {
            _isSelected = true;
            if (mark != null) mark.SetActive(true);
        }

        public void ClearMark()
        {
            _isSelected = false;
            if (mark != null) mark.SetActive(false);
        }
    }
}
