/*
 * Shows the three tiered packs, each with its localized price and a button that stays clickable
 * only while the player's buy count for that pack is under the pack's BuyCount. Clicking a tier
 * puts the shared buy panel in pick mode for that pack and shows it through the cover event.
 * Availability and prices are read in Refresh, which runs on each enable.
 */
using PlayerData;
using ShopHero2.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ShopHero2.Ui
{
    public class HeroShop2SpecialPanel : MonoBehaviour
    {
        [SerializeField] private HeroShop2Database database;
        
        [Space(10)]
        [SerializeField] private Button btnTier1;
        [SerializeField] private Button btnTier2;
        [SerializeField] private Button btnTier3;
        
        [Space(10)]
        [SerializeField] private Text tier1PriceText;
        [SerializeField] private Text tier2PriceText;
        [SerializeField] private Text tier3PriceText;
        
        [Space(10)]
        [SerializeField] private HeroShop2BuyPanel buyPanel;

        private void Awake()
        {
            // Each button is bound once, in Awake, to its own pack id.
            btnTier1.onClick.AddListener(() =>
            {
                OnOpenPack(HeroShop2PackId.Tire1Pack);
            });
            
            btnTier2.onClick.AddListener(() =>
            {
                OnOpenPack(HeroShop2PackId.Tire2Pack);
            });
            
            btnTier3.onClick.AddListener(() =>
            {
                OnOpenPack(HeroShop2PackId.Tire3Pack);
            });
        }

        private void OnEnable()
        {
            Refresh();
        }

        public void Refresh()
        {
            var playerManager = PlayerManager.Instance;
            
            // Example: BuyCount 1 with one purchase recorded makes 1 < 1 false, so that tier's
            // button is disabled.
            btnTier1.interactable = playerManager.GetHeroShop2PackBuyCount(HeroShop2PackId.Tire1Pack) < database.GetPack(HeroShop2PackId.Tire1Pack).BuyCount;
            btnTier2.interactable = playerManager.GetHeroShop2PackBuyCount(HeroShop2PackId.Tire2Pack) < database.GetPack(HeroShop2PackId.Tire2Pack).BuyCount;
            btnTier3.interactable = playerManager.GetHeroShop2PackBuyCount(HeroShop2PackId.Tire3Pack) < database.GetPack(HeroShop2PackId.Tire3Pack).BuyCount;

            var buyText = GameSingleton.Instance.InappPurchaseManager.GetLocalizePriceString(HeroShop2PackId.Tire1Pack);
            // Falls back to a fixed price text when the store has no localized string for the
            // pack.
            tier1PriceText.text = string.IsNullOrEmpty(buyText) ? "$0.99" : buyText;
            
            buyText = GameSingleton.Instance.InappPurchaseManager.GetLocalizePriceString(HeroShop2PackId.Tire2Pack);
            tier2PriceText.text = string.IsNullOrEmpty(buyText) ? "$0.99" : buyText;
            
            buyText = GameSingleton.Instance.InappPurchaseManager.GetLocalizePriceString(HeroShop2PackId.Tire3Pack);
            tier3PriceText.text = string.IsNullOrEmpty(buyText) ? "$0.99" : buyText;
            
        }

        public void OnOpenPack(HeroShop2PackId id)
        {
            // Mode and pack are set before the panel is shown, because its OnEnable builds the
            // cards and the price from them.
            buyPanel.IsPickRandomHero = false;
            buyPanel.packId = id;
            
            GameEvent.EventDispatcherPortal.ShowUIWithCoverEvent(buyPanel.rectTransform(), true, true);
        }
    }
}
