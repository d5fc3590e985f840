/*
 * One storage grid cell that holds a BaseItem and forwards it, its slot id and mark calls to the
 * ItemInStorageUi on its first child.
 */
using Inventory.Models;
using UnityEngine;

namespace Inventory.UIControler
{
    public class StorageSlotUi : MonoBehaviour
    {
        [SerializeField]
        private BaseItem item;
        public GameObject ItemGameObject;
        [SerializeField]
        private ItemInStorageUi _itemInStorageUi;
       
        private int _slotId;

        public ItemInStorageUi ItemInStorageUi { get => _itemInStorageUi; set => _itemInStorageUi = value; }
        public int SlotId
        {
            get => _slotId;
            // Also copies the id to the child view, so the view must already be assigned, by
            // serialization or by Awake.
            set { _slotId = value; _itemInStorageUi.SlotId = _slotId; }
        }

        private void Awake()
        {
            // Always the first child; a slot without children throws here.
            _itemInStorageUi = transform.GetChild(0).GetComponent<ItemInStorageUi>();
           ItemGameObject = transform.GetChild(0).gameObject;
        }

        public void ClearMark()
        {
            _itemInStorageUi.ClearMark();
        }

        public void ShowMark()
        {
            _itemInStorageUi.ShowMark();
        }

        private void Start()
        {
            // Pushes the serialized item to the view once both exist.
            _itemInStorageUi.Item = item;
        }

        public BaseItem Item
        {
            get { return item; }
            set
            {
                item = value;
                // Forwards only after Awake has set ItemGameObject; before that, only the stored
                // field changes.
                if (ItemGameObject != null)
                {
                    _itemInStorageUi.Item = item;
                }
            }
        }


        public void UpdateItemValue(int newValue)
        {
            // Changes the item itself, then reassigns it so the view redraws; a null Item throws.
            Item.ItemValue = newValue;
            _itemInStorageUi.Item = Item;
        }
    }
}
