/*
 * Fills the shop's price labels once, in Awake. Each ShopItemVisualPrice slot takes the pack name
 * from the ShopItemVisual at the same index. That item's value is set to "+" plus the configured
 * value at that index. The slot then shows the store's localized price, or the item's own cost if
 * there is none. listShopItemVisual must be at least as long as visualPrice.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Common.Utilities;
using Gameplay;
using Services;
namespace GameSetting
{
    public class PanelShopVisualConfig : MonoBehaviour
    {
        [SerializeField]
        private SingleValueConfig valueData;
        private InappPurchaseManager iapManager;
        public ShopItemVisualPrice[] visualPrice;
        public ShopItemVisual[] listShopItemVisual;

        private void Awake()
        {
            // The manager must be fetched before ShowLocalizePriceString runs, because that method
            // queries it for every pack.
            iapManager = GameSingleton.Instance.InappPurchaseManager;
            ShowLocalizePriceString();
        }

        [ContextMenu("Set Visual Price")]
        public void SetVisualPrice()
        {
        }

        private void ShowLocalizePriceString()
        {
            for(int i = 0; i < visualPrice.Length; i++)
            {
                string packName = listShopItemVisual[i].packName;
                // For example, if valueData returns 50 at index 2, the item's value becomes "+50"
                // and is passed to the label below.
                listShopItemVisual[i].value = "+" + valueData.GetIndexValue(i);
                // A null or empty localized price falls back to listShopItemVisual[i].cost.
                // Otherwise the store's string is shown as returned.
                visualPrice[i].SetPrice(packName, string.IsNullOrEmpty(iapManager.GetLocalizePriceString(packName)) ? listShopItemVisual[i].cost: iapManager.GetLocalizePriceString(packName), listShopItemVisual[i].value);
            }
        }
    }

    public class ShopItemVisualPrice : MonoBehaviour
    {
        [SerializeField]
        private string packName;
        [SerializeField]
        private Text costText;
        [SerializeField]
        private Text valueText;
        public void SetPrice(string packName, string cost, string value)
        {
            this.packName = packName;
            costText.text = cost;
            valueText.text = value;
        }
    }
}
