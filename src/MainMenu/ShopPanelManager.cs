/*
 * Drives a shop panel with Diamond, Stamina and Gold tabs, moving a glow highlight under the
 * selected tab's button. Gem packs and gold packs are handed straight to the in-app purchase
 * manager. Gem-to-stamina, gem-to-power and gem-to-gold exchanges take two steps. First a Get or
 * Convert method looks up the pack's gem price and payout and fills a confirm popup. Then
 * ConfirmGetGold spends the gems and grants the resource. The shared fields selectedPack,
 * diamondNeed and valuePlus carry the choice between those two calls, so one of the lookup methods
 * must run before confirming.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Utilities;
using GameEvent;
using PlayerData;
using GameEvent.Events;
using GameEvent.Events.Popup;
using Common.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System;
using QuestSystem;

namespace MainMenu
{
    public class ShopPanelManager : MonoBehaviour, IAPOrder
    {
        private EventDispatcher eventDispatcher;
        private PlayerManager playerManager;

        //*****************************************buttons
        [Header("Buttons")]
        [SerializeField]
        private RectTransform rect_btnDiamond;
        [SerializeField]
        private RectTransform rect_btnGold;
        [SerializeField]
        private RectTransform rect_btnStamina;
        [SerializeField]
        private RectTransform rect_GlowImage;


        //*******************************pop up confirm
        [Header("Pop Up Confirm Get Gold")]
        [SerializeField]
        private RectTransform popUpConfirm;
        [SerializeField]
        private Image packGoldIcon;
        [SerializeField]
        private Text popUpContent;
        [SerializeField]
        private Text diamondCost;

        /// <summary>
        /// ShowConfirmPanel reads only index 0, so the array needs at least one sprite.
        /// </summary>
        [SerializeField]
        private Sprite[] packGoldIcons;
        [SerializeField]
        private Sprite packStamiaIcon;
        [SerializeField]
        private Sprite packPowerIcon;


        //******************************panels
        [Header("Panels")]
        [SerializeField]
        private GameObject panelDiamond;
        [SerializeField]
        private GameObject panelStamina;
        [SerializeField]
        private GameObject panelGold;

        /// <summary>
        /// OpenSubPanel matches exactly these strings, so UI bindings must pass them verbatim, with
        /// the same casing.
        /// </summary>
        public const string strDiamond = "Diamond";
        public const string strStamina = "Stamina";
        public const string strGold = "Gold";


        /// <summary>
        /// Tab currently shown. It is null until the first OpenSubPanel call and is hidden at the
        /// start of the next call.
        /// </summary>
        GameObject currentOpenedPanel;

        /// <summary>
        /// Pack keys shared by the price and payout dictionaries and by the switches in
        /// ShowConfirmPanel and ConfirmGetGold. They also form the analytics event name, so
        /// renaming one changes all of these together.
        /// </summary>
        const string goldPack1 = "Gold1";
        const string staminaPack = "Stamina Pack";
        const string powerPack = "Power Pack";

        /// <summary>
        /// Set by a Get or Convert method through TryGetValue out parameters, then read by
        /// ShowConfirmPanel and ConfirmGetGold. Until one of those methods runs, selectedPack is
        /// null and both numbers are 0.
        /// </summary>
        private string selectedPack;
        private int diamondNeed;
        private int valuePlus;

        private Dictionary<string, int> exchangeGemToGold = new Dictionary<string, int>();
        private Dictionary<string, int> exchangeGemToStamina = new Dictionary<string, int>();
        private Dictionary<string, int> exchangeGemToPower = new Dictionary<string, int>();
        /// <summary>
        /// Gem price per exchange pack: 10 for stamina, 10 for power, 50 for gold. These are filled
        /// in Awake.
        /// </summary>
        private Dictionary<string, int> dictDiamondNeed = new Dictionary<string, int>();

        void Awake()
        {
            // Caches the dispatcher and player manager that the exchange and close methods use
            // later.
            eventDispatcher = Singleton<EventDispatcher>.Instance;
            playerManager = Singleton<PlayerManager>.Instance;
            dictDiamondNeed.Add(staminaPack, 10);
            dictDiamondNeed.Add(powerPack, 10);
            dictDiamondNeed.Add(goldPack1, 50);
            InitExchangeDiamondDict();
        }

        /// <summary>
        /// Hides the previous tab before showing the new one. Opening Diamond and then Gold hides
        /// panelDiamond, shows panelGold and moves the glow under the gold button. An unknown name
        /// shows nothing, yet the glow is still repositioned and the click sound still plays.
        /// </summary>
        public void OpenSubPanel(string panelName)
        {
            if (currentOpenedPanel != null)
            {
                currentOpenedPanel.SetActive(false);
            }
            switch (panelName)
            {
                case strDiamond:
                    panelDiamond.SetActive(true);
                    rect_GlowImage.SetParent(rect_btnDiamond);
                    currentOpenedPanel = panelDiamond;
                    break;

                case strStamina:
                    panelStamina.SetActive(true);
                    rect_GlowImage.SetParent(rect_btnStamina);
                    currentOpenedPanel = panelStamina;
                    break;
                case strGold:
                    panelGold.SetActive(true);
                    rect_GlowImage.SetParent(rect_btnGold);
                    currentOpenedPanel = panelGold;
                    break;
                default:
                    break;
            }
            // SetParent keeps world position by default, so the glow is given a fixed offset under
            // its new parent here. Without this it would stay where it was on screen.
            rect_GlowImage.anchoredPosition3D = new Vector3(0, -11.8f, 0);

            GameSettingManager.ButtonClicked();
        }

        public void ClosePanel()
        {
            // Hides this panel through the cover event first, then tells the panel holder to close
            // the Shop entry.
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false));
            PanelHolderManager.Instance.ClosePanel(GamePanel.Shop);
        }

        /// <summary>
        /// Gem packs skip the confirm popup. The key goes directly to BuyConsumable with no
        /// callbacks.
        /// </summary>
        public void GetGem(string gemPackKey)
        {
            GameSettingManager.ButtonClicked();
            GameSingleton.Instance.InappPurchaseManager.BuyConsumable(gemPackKey, null, null);
        }

        /// <summary>
        /// Init the dictionary for convert gem to golds and stamina
        /// </summary>
        void InitExchangeDiamondDict()
        {
            // Exchange payouts: 50 gems give 10000 gold, 10 gems give 30 stamina, and 10 gems give
            // 30 power.
            exchangeGemToGold.Add(goldPack1, 10000);
            exchangeGemToStamina.Add(staminaPack, 30);
            exchangeGemToPower.Add(powerPack, 30);
        }

        /// <summary>
        /// Get stamina from convert diamond
        /// </summary>
        public void GetStamina()
        {
            GameSettingManager.ButtonClicked();
            selectedPack = staminaPack;
            // Both keys are always present after Awake, so the popup opens with diamondNeed 10 and
            // valuePlus 30. If either lookup missed, nothing would be shown.
            if (dictDiamondNeed.TryGetValue(selectedPack, out diamondNeed))
            {
                if (exchangeGemToStamina.TryGetValue(selectedPack, out valuePlus))
                {
                    ShowConfirmPanel();
                }
            }
        }

        /// <summary>
        /// Get Power from convert gem
        /// </summary>
        public void GetPower()
        {
            GameSettingManager.ButtonClicked();
            selectedPack = powerPack;
            // Same path as stamina: diamondNeed 10 and valuePlus 30 for the power pack.
            if (dictDiamondNeed.TryGetValue(selectedPack, out diamondNeed))
            {
                if (exchangeGemToPower.TryGetValue(selectedPack, out valuePlus))
                {
                    ShowConfirmPanel();
                }
            }
        }

        /// <summary>
        /// Get gold pack
        /// </summary>
        public void GetGold(string goldPack)
        {
            // Unlike ConvertGemToGold, this buys a store gold pack by key, without the
            // gem-exchange popup.
            GameSettingManager.ButtonClicked();
            GameSingleton.Instance.InappPurchaseManager.BuyConsumable(goldPack, null, null);
        }

        /// <summary>
        /// This Method is for Convert Gem To Gold 
        /// if we buy the Gold with gem in bundle, please call GetGold Method
        /// </summary>
        public void ConvertGemToGold()
        {
            GameSettingManager.ButtonClicked();
            selectedPack = goldPack1;
            // Sets diamondNeed to 50 and valuePlus to 10000, then opens the popup.
            if (dictDiamondNeed.TryGetValue(selectedPack, out diamondNeed))
            {
                if (exchangeGemToGold.TryGetValue(selectedPack, out valuePlus))
                {
                    ShowConfirmPanel();
                }
            }
        }

        /// <summary>
        /// Show Confirm Panel
        /// </summary>
        void ShowConfirmPanel()
        {
            // Fills the popup from the shared fields; the gold case, for example, reads "Purchase
            // 10000 Gold?" with a cost of 50. SetNativeSize resizes the icon to each sprite's own
            // dimensions, since the three sprites can differ.
            diamondCost.text = diamondNeed.ToString();
            switch (selectedPack)
            {
                case goldPack1:
                    popUpContent.text = "Purchase " + valuePlus.ToString() + " Gold?";
                    packGoldIcon.sprite = packGoldIcons[0];
                    break;
                case staminaPack:
                    popUpContent.text = "Purchase " + valuePlus.ToString() + " Stamina?";
                    packGoldIcon.sprite = packStamiaIcon;
                    break;
                case powerPack:
                    popUpContent.text = "Purchase " + valuePlus.ToString() + " Power?";
                    packGoldIcon.sprite = packPowerIcon;
                    break;
            }
            packGoldIcon.SetNativeSize();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popUpConfirm, true));
        }

        /// <summary>
        /// Then confirmed
        /// </summary>
        public void ConfirmGetGold()
        {
            GameSettingManager.ButtonClicked();
            // The event name and its single parameter key are both "Get " plus the pack key, with
            // the payout as the value. It is sent before the gem check, so it fires whether or not
            // the exchange goes through.
            Analytics.CustomEvent("Get " + selectedPack, new Dictionary<string, object>
            {
                { "Get " + selectedPack, valuePlus }
            });
            switch (selectedPack)
            {
                case goldPack1:
                    // IsValueVaild gates the exchange, and the else branch shows the
                    // not-enough-gems toast. ConsumeResourceValue adds positive amounts and
                    // subtracts negative ones. The gold pack therefore grants 10000 gold and takes
                    // 50 gems.
                    if (playerManager.IsValueVaild(PlayerResourceType.Gem, diamondNeed))
                    {
                        playerManager.ConsumeResourceValue(PlayerResourceType.Gold, valuePlus, true);
                        playerManager.ConsumeResourceValue(PlayerResourceType.Gem, -diamondNeed, true);
                    }
                    else
                    {
                        eventDispatcher.Dispatch(new ShowToastEvent(GameSettingManager.GetString("Not enough") + GameSettingManager.GetString("Gem Word")));
                    }

                    // The popup closes after both success and failure. CloseConfirmPanel plays the
                    // click sound a second time.
                    CloseConfirmPanel();
                    break;
                case staminaPack:
                    if (playerManager.IsValueVaild(PlayerResourceType.Gem, diamondNeed))
                    {
                        playerManager.ConsumeResourceValue(PlayerResourceType.Gem, -diamondNeed, true);
                        playerManager.ConsumeResourceValue(PlayerResourceType.Stamina, valuePlus, true);
                        // Only the stamina and power exchanges report quest progress, with the
                        // amount gained (30); the gold exchange does not.
                        eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.RechargeStamina, valuePlus));
                    }
                    else
                    {
                        eventDispatcher.Dispatch(new ShowToastEvent(GameSettingManager.GetString("Not enough") + GameSettingManager.GetString("Gem Word")));
                    }
                    CloseConfirmPanel();
                    break;
                case powerPack:
                    if (playerManager.IsValueVaild(PlayerResourceType.Gem, diamondNeed))
                    {
                        playerManager.ConsumeResourceValue(PlayerResourceType.Gem, -diamondNeed, true);
                        playerManager.ConsumeResourceValue(PlayerResourceType.Power, valuePlus, true);
                        eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.RechargePower, valuePlus));
                    }
                    else
                    {
                        eventDispatcher.Dispatch(new ShowToastEvent(GameSettingManager.GetString("Not enough") + GameSettingManager.GetString("Gem Word")));
                    }

                    CloseConfirmPanel();
                    break;
                default:
                    // Reached when no pack has been selected yet, for example selectedPack still
                    // null. In this case the popup is left open.
                    Debug.LogError("Missing pack!!");
                    break;
            }
        }

        /// <summary>
        /// close the confirmed popup
        /// </summary>
        public void CloseConfirmPanel()
        {
            // Also usable directly as the popup's cancel action, so it plays the click sound
            // itself.
            GameSettingManager.ButtonClicked();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(popUpConfirm, false));
        }



        public void ReceiveResult(int resultCode)
        {
            switch (resultCode)
            {
                case 0:
                    break;
                case 1:
                    break;
            }
        }
    }
}
