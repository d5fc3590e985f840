/*
 * Switches a hero-shop panel between a Hero tab and a Combo tab, showing one sub-panel at a time
 * and moving a glow image under the active tab button. Awake opens the default Hero tab and wires
 * both tab buttons to OpenTab. Each later OnEnable reopens the last chosen tab and maps the back
 * key to the close button. ClosePanel hides the whole panel through the shared cover event.
 */
using System;
using Common.Utilities;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events;
using Hero.Manager;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scene_Main_Menu.Special_Shop.Hero
{
	public class HeroShopPanelUiHander :MonoBehaviour
	{
		[SerializeField] private Button btnClose;
		[Header("Buttons")] [SerializeField] private RectTransform rect_btnHero;

		[SerializeField] private RectTransform rect_btnCombo;

		[SerializeField] private RectTransform rect_GlowImage;

		[Header("Panels")] [SerializeField] private GameObject panelHero;

		[SerializeField] private GameObject panelCombo;

		/// <summary>
		/// Holds the sub-panel shown now, so the next OpenTab can hide it before showing the other
		/// one; it is null only before the first OpenTab.
		/// </summary>
		private GameObject currentOpenedPanel;
		HeroShopTab currentTab = HeroShopTab.Hero;
		/// <summary>
		/// False on the first OnEnable, which follows Awake, so the tab Awake already opened is not
		/// opened again; true on every later enable.
		/// </summary>
		private bool isInitPanel;

		public void OpenTab(HeroShopTab tab)
		{
			currentTab = tab;
			if (currentOpenedPanel != null)
			{
				currentOpenedPanel.SetActive(false);
			}
			//set new panel
			switch (currentTab)
			{
				case HeroShopTab.Combo:
					panelCombo.SetActive(true);
					currentOpenedPanel = panelCombo;
					// The glow is re-parented under the chosen button, and the lines after the
					// switch center it there at unit scale.
					rect_GlowImage.SetParent(rect_btnCombo);
					break;
				case HeroShopTab.Hero:
					panelHero.SetActive(true);
					currentOpenedPanel = panelHero;
					rect_GlowImage.SetParent(rect_btnHero);
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}

			rect_GlowImage.anchoredPosition3D = Vector3.zero;
			rect_GlowImage.localScale = Vector3.one;
			// Runs on every call, including those from Awake and OnEnable, so ButtonClicked and
			// the tab-view log also run when no tab was pressed.
			GameSettingManager.ButtonClicked();
			AnalyticsManager.LogViewTabEvent(tab.ToString());
		}

		private void Awake()
		{
			OpenTab(currentTab);
			isInitPanel = false;

			rect_btnCombo.GetComponent<Button>().onClick
				.AddListener(() => { OpenTab(HeroShopTab.Combo); });

			rect_btnHero.GetComponent<Button>().onClick
				.AddListener(() => { OpenTab(HeroShopTab.Hero); });
		}

		private void OnEnable()
		{
			if (isInitPanel)
			{
				OpenTab(currentTab);
			}
			isInitPanel = true;
			// The back key invokes the close button's onClick, so it acts exactly like a close
			// press.
			ApplicationHandler.AddBackPressListenner(() => btnClose.GetComponent<Button>().onClick.Invoke(), btnClose.gameObject);
		}

		public void ClosePanel()
		{
			EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, true, 230);
		}
	}
}
