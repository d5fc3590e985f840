/*
 * Special bundle packs: each SpecialItem lists item ids with quantities, a name, an icon, a sale
 * value and a purchase limit. On purchase it adds every listed item to the inventory and opens a
 * success message. It can also report how many inventory slots its recognised items take.
 */
namespace Scene_Main_Menu.Special_Shop.Data
{
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ItemIdWithvalue
    {
        [SerializeField]
        public int ItemId;
        [SerializeField]
        public int ItemValue;
    }

    [System.Serializable]
    public class SpecialItem : IShopItem
    {
        [SerializeField]
        public SpecialPackage packId;
        [SerializeField]
        public string packname;
        [SerializeField]
        public Sprite packIcon;
        [SerializeField]
        private int saleValue;
        [SerializeField]
        public List<ItemIdWithvalue> itemList;
        /// <summary>
        /// -1 is the unlimited default. This class stores the limit but does not check it.
        /// </summary>
        [SerializeField]
        [Tooltip("Số lần được mua tối đa gói này. Unlimit = -1")]
        public int maxBuyCount = -1;
        public int SaleValue
        {
            get
            {
                return saleValue;
            }
        }

        public void OnPurchaseCompleted()
        {
            Debug.Log("Em mua roi, cong tien cho em anh oi; " + packname);
            // Each entry is added with its quantity through the inventory manager, in list order.
            for (int i = 0; i < itemList.Count; i++)
            {
                Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.AddItem(itemList[i].ItemId, itemList[i].ItemValue, true, true);
            }
            // The message joins the localized success text with the localized pack name.
            GameEvent.EventDispatcherPortal.Dispatch(
                   new GameEvent.Events.Popup.OpenMessagePopupEvent(GameSettingManager.GetString("Purchase successful") + GameSettingManager.GetString(packname))
               );
        }
        /// <summary>
        /// Sums quantities of recognised items: item 5 x3 plus item 9 x2, both recognised, needs 5
        /// slots.
        /// </summary>
        public int SpaceInInventory()
        {
            var mgr = Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance;
            var spaceInInventory = 0;
            for (var i = 0; i < itemList.Count; i++)
            {
                if (mgr.IsItem(itemList[i].ItemId)) spaceInInventory += itemList[i].ItemValue;
            }
            return spaceInInventory;
        }
    }
}
