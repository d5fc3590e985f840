/*
 * Switches the shop between its Special, Gem, Gold, Stamina and Exp tabs. One panel is shown at a
 * time, and a glow image moves onto the active tab's button. Gem, Gold and Stamina share one
 * resource panel that is refreshed with the matching resource type, while Special and Exp have
 * panels of their own. OpenSubPanel is reached from the tab buttons, from OpenSpecialShopTabEvent
 * messages and on enable. Message subscriptions are made in OnEnable and dropped in OnDisable
 * through a shared CompositeDisposable, and while the Stamina tab is open, money change messages
 * refresh its resource view.
 */
using Assets.Scripts.GameEvent.Events.HeroShop;
using Common.Utilities;
using DG.Tweening;
using GameEvent;
using GameEvent.Events;
using MainMenu;
using Managers;
using Managers.Inventory;
using PlayerData;
using Scene_Main_Menu.Special_Shop.ResourceShops;
using UIControlder;
using UniRx;
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Scene_Main_Menu.Special_Shop
{
    public class SpecialShopPanelManager : MonoBehaviour
    {
        [SerializeField]
        private Button btnClose;

        [Space(10)]
        [Header("Buttons")]
        [SerializeField]
        private RectTransform rect_btnGem;
        [SerializeField]
        private RectTransform rect_btnGold;
        [SerializeField]
        private RectTransform rect_btnSpecial;
        [SerializeField]
        private RectTransform rect_btnExp;
        [SerializeField]
        private RectTransform rect_btnStamina;
        [SerializeField]
        private RectTransform rect_GlowImage;

        [Header("Panels")]
        [SerializeField]
        private GameObject panelResource;
        [SerializeField]
        private ResourceShopUiHandler resourceUihandle;

        [SerializeField]
        private GameObject panelExp;

        [SerializeField]
        private GameObject panelSpecial;

        /// <summary>
        /// The panel hidden before the next one opens; it is null until the first tab is opened.
        /// </summary>
        private GameObject currentOpenedPanel;

        /// <summary>
        /// The current tab; it keeps the enum's default value until a tab is chosen, and is
        /// reopened on later enables.
        /// </summary>
        private SpecialShopTab panelIndex;

        private EventDispatcher eventDispatcher;

        /// <summary>
        /// Awake opens the tab itself and OnEnable runs right after it, so the first enable skips
        /// reopening; every later enable reopens the remembered tab.
        /// </summary>
        private bool isInitPanel;

        /// <summary>
        /// Holds the subscriptions made in OnEnable; Clear disposes them but leaves the container
        /// usable for the next enable.
        /// </summary>
        CompositeDisposable disposable = new CompositeDisposable();
        private void Awake()
        {
            this.eventDispatcher = Singleton<EventDispatcher>.Instance;
            this.OpenSubPanel(panelIndex);
            isInitPanel = false;
            rect_btnSpecial.GetComponent<Button>().onClick.AddListener(() => { OpenSubPanel(SpecialShopTab.Special); });
            rect_btnGem.GetComponent<Button>().onClick.AddListener(() => { OpenSubPanel(SpecialShopTab.Gem); });
            rect_btnGold.GetComponent<Button>().onClick.AddListener(() => { OpenSubPanel(SpecialShopTab.Gold); });
            rect_btnStamina.GetComponent<Button>().onClick.AddListener(() => { OpenSubPanel(SpecialShopTab.Stamina); });
        }

        public void OnClosePanel()
        {
            // Closes the parent's rect rather than this object's own.
            EventDispatcherPortal.ShowUIWithCoverEvent(this.transform.parent.rectTransform(), false, true, 230f);
        }

        private void OnEnable()
        {
            if (isInitPanel)
            {
                this.OpenSubPanel(panelIndex);
            }
            isInitPanel = true;

            Singleton<PlayerManager>.Instance.ResetSoLanMuaStamina();

            // Subscribed on every enable, which is why OnDisable has to clear them, or handlers
            // would pile up and run once per past enable.
            MessageBroker.Default.Receive<OpenSpecialShopTabEvent>().Subscribe(this.OnGetEventOpenTab).AddTo(this.disposable);
            MessageBroker.Default.Receive<MoneyValueChangeEvent>().Subscribe(this.OnBuyChanceChange).AddTo(this.disposable);

            // A back press behaves like the close button by invoking its click.
            ApplicationHandler.AddBackPressListenner(()=> { btnClose.onClick.Invoke(); }, btnClose.gameObject);
        }

        private void OnDisable()
        {
            this.disposable.Clear();
        }

        private void OnBuyChanceChange(MoneyValueChangeEvent moneyValueChangeEvent)
        {
            // Only the Stamina tab reacts to money changes; the other tabs ignore the message.
            if (panelIndex == SpecialShopTab.Stamina)
            {
                resourceUihandle.Refresh(PlayerResourceType.Stamina);
            }
        }

        private void OnGetEventOpenTab(OpenSpecialShopTabEvent openSpecialShopTabEvent)
        {
            this.OpenSubPanel(openSpecialShopTabEvent.Tab);
        }

        /// <summary>
        /// Hides the previous panel, remembers the tab, shows its panel, and moves the glow onto
        /// its button. An enum value not in the switch shows no panel and leaves currentOpenedPanel
        /// on the panel just hidden.
        /// </summary>
        public void OpenSubPanel(SpecialShopTab index)
        {
            if (currentOpenedPanel != null)
            {
                currentOpenedPanel.SetActive(false);
            }
            this.panelIndex = index;
            switch (this.panelIndex)
            {
                case SpecialShopTab.Special:
                    panelSpecial.SetActive(true);
                    rect_GlowImage.SetParent(rect_btnSpecial);
                    currentOpenedPanel = panelSpecial;
                    break;
                case SpecialShopTab.Gem:
                    panelResource.SetActive(true);
                    rect_GlowImage.SetParent(rect_btnGem);
                    currentOpenedPanel = panelResource;
                    resourceUihandle.Refresh(PlayerResourceType.Gem);
                    break;
                case SpecialShopTab.Gold:
                    panelResource.SetActive(true);
                    rect_GlowImage.SetParent(rect_btnGold);
                    currentOpenedPanel = panelResource;
                    resourceUihandle.Refresh(PlayerResourceType.Gold);
                    break;
                case SpecialShopTab.Stamina:
                    panelResource.SetActive(true);
                    rect_GlowImage.SetParent(rect_btnStamina);
                    currentOpenedPanel = panelResource;
                    resourceUihandle.Refresh(PlayerResourceType.Stamina);
                    break;
                case SpecialShopTab.Exp:
                    panelExp.SetActive(true);
                    rect_GlowImage.SetParent(rect_btnExp);
                    currentOpenedPanel = panelExp;
                    break;
            }
            // SetParent keeps the world position, so position and scale are reset to centre the
            // glow on the new button.
            rect_GlowImage.anchoredPosition3D = new Vector3(0, 0, 0);
            rect_GlowImage.localScale = Vector3.one;
            GameSettingManager.ButtonClicked();

            // Logs the tab by its enum name.
            AnalyticsManager.LogViewTabEvent(index.ToString());
        }
    }
}
