/*
 * One hero offer. It builds a BaseHero from the entry's id, star, level and skill level, feeds it
 * to the visual and the skill bar, and shows the price. Info and buy buttons only publish events.
 */
using Arena_System.Data;
using GameEvent.Events.HeroShop;

using UnityEngine;
using UnityEngine.UI;

using Common.Utilities;
using Database;
using Hero.UI_Controler;
using Hero.Manager;
using UniRx;
using Hero.Models;
using Inventory.Models;

namespace Arena_System.Ui.Shop {
	public class ArenaShopHeroSlotUi : MonoBehaviour {
		[SerializeField] HeroVisualUIManager heroVisualUI;

		[SerializeField] HeroSkillBar heroSkillBar;

		[SerializeField] Text priceText;

		[SerializeField] Button btnBuy;

		[HideInInspector] public ArenaShopHeroItem heroSlotData;

		BaseHero hero;

		HeroDatabaseManager heroDatabaseManager;

		/// <summary>
		/// heroSlotData must be set first. The built hero is kept for ShowHeroInfo, which sends
		/// whatever Refresh last built.
		/// </summary>
		public void Refresh () {
			if (heroDatabaseManager == null) {
				heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
			}
			hero = heroDatabaseManager.GetHero (
				heroSlotData.HeroData.id,
				heroSlotData.HeroData.star,
				heroSlotData.HeroData.level,
				null,
				heroSlotData.HeroData.skillLevel);

			heroVisualUI.Hero = hero;

			heroSkillBar.HeroId = hero.HeroId;
			// The skill bar refresh is deferred through Observable.TimerFrame(0) after HeroId is
			// set, and AddTo(this) ties the subscription to this slot's lifetime.
			Observable.TimerFrame (0)
				.Subscribe (l => {
					heroSkillBar.RefreshUi (hero.SkillLevel);
				}).AddTo (this);

			// N0 groups thousands, so 12500 shows as 12,500 under a comma-grouping culture.
			priceText.text = string.Format ("{0:N0}", heroSlotData.Price);
		}

		public void SetActive (bool active = true) {
			gameObject.SetActive (active);
		}

		public void ShowHeroInfo () {
			MessageBroker.Default.Publish (new ShowHeroInfoEvent (hero));
		}

		public void BuyHero () {
			MessageBroker.Default.Publish (
				new ShowPopupConfirmBuyArenaItem () {
					item = heroSlotData
				}
			);
		}
	}
}
