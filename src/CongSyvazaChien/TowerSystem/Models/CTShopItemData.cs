using System;
using Scene_Main_Menu.Special_Shop.Data;

namespace CongSyvazaChien.TowerSystem.Models
{
    [Serializable]
    public class CTShopItemData
    {
        public PlayerResourceWithValue Price = new PlayerResourceWithValue();
        public ItemIdWithvalue Item = new ItemIdWithvalue();
    }
}
