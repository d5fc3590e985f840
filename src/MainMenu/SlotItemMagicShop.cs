using Common.Utilities;
using Database;
using Inventory.UIControler;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    // One offer slot of the magic shop: the item with its count, the price and the cover of a sold slot.
    public class SlotItemMagicShop : MonoBehaviour
    {
        [SerializeField] private IconVisualForReward itemVisual;
        [SerializeField] private Image imgPriceType;
        [SerializeField] private Text textPrice;
        [SerializeField] private GameObject soldCover;
        [SerializeField] private Button btnSelect;

        public void PresentSlotItem(int itemId, int count, int priceId, int price, bool isSold)
        {
            itemVisual.ShowIcon(itemId, count);
            imgPriceType.sprite = Singleton<DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(priceId).Icon;
            textPrice.text = price.NumberToString();
            soldCover.SetActive(isSold);
            btnSelect.interactable = !isSold;
        }

        public void MarkThisSlotAsSold()
        {
            soldCover.SetActive(true);
            btnSelect.interactable = false;
        }
    }
}
