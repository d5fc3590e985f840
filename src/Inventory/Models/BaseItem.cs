using System;

namespace Inventory.Models
{
    [Serializable]
    public class BaseItem
    {
        public int ItemId;
        public string ItemName;
        public int ItemValue;
        public ItemType Type;
        public int ItemStar;
        public int SellPrice;
        public bool IsEquiped;

        public BaseItem GetCopy()
        {
            return (BaseItem) MemberwiseClone();
        }

        public virtual string GetDisplayName()
        {
            return GameSettingManager.GetString(ItemName);
        }

        public virtual string GetDetailString()
        {
            return GameSettingManager.GetString(ItemName + " Desc");
        }

        public virtual string GetShopDetail()
        {
            return GetDetailString();
        }
    }
}
