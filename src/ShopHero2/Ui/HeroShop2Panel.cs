/*
 * Switches the hero shop between two tabs: tab 0 opens the buy panel in random mode for the random
 * pack, and tab 1 shows the special pack panel. OpenTab hides the previously open panel, shows the
 * new one, and moves the glow image under the chosen tab button. Awake opens the starting tab and
 * wires the tab buttons. OnEnable reopens the last tab on later enables and hooks the back press
 * to the close button.
 */
using System;
using ShopHero2.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ShopHero2.Ui
{
    public class HeroShop2Panel : MonoBehaviour
    {
        [SerializeField] private Button btnClose;

        [Header("Buttons")] [SerializeField]
        private RectTransform rect_btnPanelRandom;

        [SerializeField] private RectTransform rect_btnPanelSpecial;
        [SerializeField] private RectTransform rect_GlowImage;
        
        [Header("Panels")] 
        [SerializeField] private GameObject        panelPackShop;
        [SerializeField] private HeroShop2BuyPanel buyHeroPanel;


        private GameObject currentOpenedPanel;
        private int currentTab = 0;
        
        private bool isInitPanel = false;

        public void OpenTab(int tab)
        {
            currentTab = tab;
            
            if (currentOpenedPanel != null)
            {
                currentOpenedPanel.SetActive(false);
            }

            // The previous panel is already inactive here, so reopening the same tab re-runs its
            // OnEnable. Mode and pack id are set before activation because the buy panel reads
            // them in its OnEnable.
            switch (currentTab)
            {
                case 0:
                    buyHeroPanel.IsPickRandomHero = true;
                    buyHeroPanel.packId = HeroShop2PackId.RandomPack;
                    
                    buyHeroPanel.gameObject.SetActive(true);
                    currentOpenedPanel = buyHeroPanel.gameObject;

                    rect_GlowImage.SetParent(rect_btnPanelRandom);
                    break;
                case 1:
                    panelPackShop.SetActive(true);
                    currentOpenedPanel = panelPackShop;
                    
                    rect_GlowImage.SetParent(rect_btnPanelSpecial);
                    break;
                default:
                    // Only tabs 0 and 1 exist; any other value throws.
                    throw new ArgumentOutOfRangeException();
            }
            
            // Zeroing the anchored position and resetting the scale place the glow on its new
            // parent button without the offset it had under the old one.
            rect_GlowImage.anchoredPosition3D = Vector3.zero;
            rect_GlowImage.localScale = Vector3.one;
            GameSettingManager.ButtonClicked();
        }

        private void Awake()
        {
            OpenTab(currentTab);
            // Awake runs before the first OnEnable. OnEnable sees false, skips a second OpenTab,
            // and then marks the panel initialised.
            isInitPanel = false;
            rect_btnPanelRandom.GetComponent<Button>().onClick.AddListener(() => OpenTab(0));
            rect_btnPanelSpecial.GetComponent<Button>().onClick.AddListener(() => OpenTab(1));
        }

        private void OnEnable()
        {
            if (isInitPanel)
            {
                OpenTab(currentTab);
            }

            isInitPanel = true;

            // Registered on every enable, so a back press acts as a click on btnClose.
            ApplicationHandler.AddBackPressListenner(() => btnClose.onClick.Invoke(), btnClose.gameObject);
        }
        
        public void ClosePanel()
        {
            GameEvent.EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, true);
        }
    }
}
