/*
 * An implementer reacts here once a purchase of its shop item has completed.
 */
namespace Scene_Main_Menu.Special_Shop
{
    public interface IShopItem
    {
        void OnPurchaseCompleted();
    }
}
