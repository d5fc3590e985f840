/*
 * Opens the shop's detail popups in response to MessageBroker events: hero info, hero skill, item
 * detail, special pack detail and resource purchase confirmation. Subscriptions are made in
 * OnEnable, cleared in OnDisable and disposed in OnDestroy, so popups open only while this
 * component is enabled. Four handlers spawn their popup from a path through TrashMan when the
 * object field is null, parent it under popupContainer, and cache its RectTransform and component.
 * Every handler then activates the popup, fills it with the event's data, shows it with a cover
 * and registers a back-press action that closes it.
 */
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Common;
using GameEvent.Events.Hero;
using GameEvent.Events.HeroShop;
using GameEvent.Events.Reward;
using Hero.Manager;
using Inventory.UIControler;
using Popup;
using Scene_Main_Menu.Special_Shop.Special;
using UniRx;
using UnityEngine;
using Database;
using Common.Utilities;

namespace Scene_Main_Menu.Special_Shop.Hero
{
	public class HeroShopPopupManager : MonoBehaviour
	{
		[SerializeField]
		private RectTransform popupContainer;

		[SerializeField] private string heroInfoPanelPath;

		[SerializeField]
		private string skillPopupPath;

		[SerializeField] private string itemDetailPopupPath;

		[SerializeField] private string specialPackDetailPopupPath;

		/// <summary>
		/// When these are null, the matching handler spawns the popup from its path; the cached
		/// RectTransform and component fields are set only in that spawn step.
		/// </summary>
		[Space(10)] [SerializeField] private GameObject heroInfoPanelObj;

		[SerializeField]
		private GameObject skillPopupObj;

		[SerializeField] private GameObject itemDetailPopupObj;
		[SerializeField] private GameObject specialPackDetailPopupObj;

		[Space(10)] [SerializeField]
		private RectTransform popupConfirmBuyResourceRectTransform;

		[SerializeField] private PopupConfirmBuyResource popupConfirmBuyResource;

		private RectTransform heroInfoPanelRectTransform;

		private RectTransform skillPopupRectTransform;
	
		private RectTransform itemDetailPopupRectTransform;

		private RectTransform specialPackDetailRectTransform;

		private ItemDetailPopup itemDetailPopup;

		private HeroSkillPopUp skillPopup;

		private HeroInfoUi heroInfoPanel;

		private SpecialItemDetailPanelUiHandler specialPackDetailPanel;

		/// <summary>
		/// Holds every subscription made in OnEnable. Clear disposes them but keeps the container
		/// usable for the next enable; Dispose on destroy ends it for good.
		/// </summary>
		private CompositeDisposable disposables = new CompositeDisposable();

		private void OnEnable()
		{
			MessageBroker.Default
				.Receive<ShowHeroInfoEvent>()
				.Subscribe(OnShowHero)
				.AddTo(disposables);
			MessageBroker.Default
				.Receive<HeroSkillIconClickedEvent>()
				.Subscribe(OnShowHeroSkill)
				.AddTo(disposables);
			MessageBroker.Default
				.Receive<ItemClickEvent>()
				.Subscribe(OnItemClicked)
				.AddTo(disposables);
			MessageBroker.Default
				.Receive<ShowPanelDetailItemSpecialEvent>()
				.Subscribe(OnSpecialItemClicked)
				.AddTo(disposables);
			MessageBroker.Default
				.Receive<ShowPopupConfirmBuyResource>()
				.Subscribe(OnShowPopupconfirmBuyResource)
				.AddTo(disposables);
		}

		/// <summary>
		/// Uses the inspector-assigned popup and component with no spawning; the item is assigned
		/// before Refresh so the popup redraws with the event's item.
		/// </summary>
		private void OnShowPopupconfirmBuyResource(ShowPopupConfirmBuyResource @event)
		{
			popupConfirmBuyResourceRectTransform.gameObject.SetActive(true);
			popupConfirmBuyResource.item = @event.ItemShown;
			popupConfirmBuyResource.Refresh();
			EventDispatcherPortal.ShowUIWithCoverEvent(popupConfirmBuyResourceRectTransform,
				true, true);
			// The back press hides the popup with the same cover call used to show it, registered
			// against the popup's own game object.
			ApplicationHandler.AddBackPressListenner(() =>
			{
				EventDispatcherPortal.ShowUIWithCoverEvent(popupConfirmBuyResourceRectTransform,
					false, true, 230);
			}, popupConfirmBuyResourceRectTransform.gameObject);
		}

		/// <summary>
		/// A spawned panel is reused on later events; only its contents are refreshed with the
		/// event's item.
		/// </summary>
		private void OnSpecialItemClicked(ShowPanelDetailItemSpecialEvent @event)
		{
			if (specialPackDetailPopupObj == null)
			{
				specialPackDetailPopupObj =
					TrashMan.spawn(specialPackDetailPopupPath);
				specialPackDetailRectTransform =
					specialPackDetailPopupObj.transform.rectTransform();
				specialPackDetailRectTransform.SetParentAndResetTransform(
					popupContainer);
				specialPackDetailPanel = specialPackDetailPopupObj.GetComponent<SpecialItemDetailPanelUiHandler>();

			}
			specialPackDetailPopupObj.SetActive(true);

			specialPackDetailPanel.Refresh(@event.Item);
		
			EventDispatcherPortal.ShowUIWithCoverEvent(specialPackDetailRectTransform, true, true);
			ApplicationHandler.AddBackPressListenner(() =>
			{
				EventDispatcherPortal.ShowUIWithCoverEvent(specialPackDetailRectTransform,
					false, true, 230);
			}, specialPackDetailRectTransform.gameObject);
		}

		private void OnDisable()
		{
			// Clear rather than Dispose so the same container accepts new subscriptions when
			// OnEnable runs again.
			disposables.Clear();
		}

		private void OnDestroy()
		{
			disposables.Dispose();
		}

		/// <summary>
		/// Only this handler checks the spawn result. If TrashMan returns null, the event is
		/// dropped and the field stays null, so the next click tries to spawn again.
		/// </summary>
		private void OnItemClicked(ItemClickEvent itemClickEvent)
		{
			if (itemDetailPopupObj == null)
			{
				itemDetailPopupObj = TrashMan.spawn(itemDetailPopupPath);

				if (itemDetailPopupObj == null)
				{
					return;
				}

				itemDetailPopupRectTransform = itemDetailPopupObj.transform.rectTransform();
				itemDetailPopupRectTransform.SetParentAndResetTransform(popupContainer);
				itemDetailPopup = itemDetailPopupObj.GetComponent<ItemDetailPopup>();
				// The middle-center anchor and IsInInventory = false are set once at spawn and
				// persist while the popup is reused.
				itemDetailPopupRectTransform.SetAnchor(AnchorPresets.MiddleCenter);
				itemDetailPopup.IsInInventory = false;
			}

			itemDetailPopupObj.SetActive(true);

			itemDetailPopup.Item = itemClickEvent.Item;

			// Dispatches the cover event object directly instead of using the helper; the effect
			// matches the other handlers' show calls.
			EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(
				itemDetailPopupRectTransform,
				true, true));

			// Here the back press calls the popup's own Hide rather than the cover call.
			ApplicationHandler.AddBackPressListenner(() =>
			{
				itemDetailPopup.Hide();
			},itemDetailPopupObj);
		}

		private void OnShowHeroSkill(HeroSkillIconClickedEvent @event)
		{
			if (skillPopupObj == null)
			{
				skillPopupObj = TrashMan.spawn(skillPopupPath);
				skillPopupRectTransform = skillPopupObj.transform.rectTransform();
				skillPopupRectTransform.SetParentAndResetTransform(popupContainer);
				skillPopup = skillPopupObj.GetComponent<HeroSkillPopUp>();
			}

			skillPopupObj.SetActive(true);

			// Hero id, skill id and level come straight from the clicked skill icon's event.
			skillPopup.RefreshUi(@event.HeroId, @event.SkillId, @event.SkillLevel);
			EventDispatcherPortal.ShowUIWithCoverEvent(skillPopupRectTransform,
				true, true);
			ApplicationHandler.AddBackPressListenner(() =>
			{
				skillPopup.Close();
			},skillPopupObj);
		}

		private void OnShowHero(ShowHeroInfoEvent @event)
		{
			if (heroInfoPanelObj == null)
			{
				heroInfoPanelObj =
					TrashMan.spawn(heroInfoPanelPath);
				heroInfoPanelRectTransform =
					heroInfoPanelObj.transform.rectTransform();
				heroInfoPanelRectTransform.SetParentAndResetTransform(
					popupContainer);
				heroInfoPanel = heroInfoPanelObj.GetComponent<HeroInfoUi>();
			}

			heroInfoPanelObj.SetActive(true);
			heroInfoPanel.Hero = @event.hero;
			// RefreshUi waits one frame, while the cover event fires immediately. AddTo(this) ties
			// the pending timer to this component, so it is dropped if this component is destroyed
			// first.
			Observable.TimerFrame(1).Subscribe(l => { heroInfoPanel.RefreshUi(true); }).AddTo(this);
			EventDispatcherPortal.ShowUIWithCoverEvent(heroInfoPanelRectTransform,
				true, true);

			ApplicationHandler.AddBackPressListenner(() =>
			{
				heroInfoPanel.ClosePanel();
			},heroInfoPanelRectTransform.gameObject);
		}
	}
}
