/*
 * Shows one hero for sale in the hero shop: its visual, skill bar and localized price.
 * ShowHeroInfo publishes a ShowHeroInfoEvent, BuyHero starts a non-consumable purchase for the
 * hero's id, and ReceiveResult handles the outcome as an IAPOrder. Setting Hero or Active defers
 * the UI update through a zero-frame TimerFrame bound to this object's lifetime.
 */
using System;
using Common.Utilities;
using DG.Tweening;
using GameEvent;
using GameEvent.Events.HeroShop;
using GameEvent.Events.Reward;
using Hero;
using UniRx;
using Hero.Manager;
using Hero.Models;
using Hero.UI_Controler;
using Inventory.UIControler;
using Popup;
using Scene_Main_Menu.Special_Shop.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Scene_Main_Menu.Special_Shop
{
    public class SlotItemHeroShop : MonoBehaviour,IAPOrder
    {
        [SerializeField] private HeroVisualUIManager heroVisualUI;
        [SerializeField] private HeroSkillBar heroSkillBar;
        [SerializeField] private Text priceText;
        [SerializeField] private Button btnBuy;
      

        //model
        private BaseHero hero;
        private bool isActive;
        private HeroItem item;

        /// <summary>
        /// Active controls only whether the buy button is interactable; the slot itself stays
        /// visible.
        /// </summary>
        public bool Active
        {
            get { return isActive; }
            set
            {
                isActive = value;
                Observable.TimerFrame(0).Subscribe(l => { btnBuy.interactable = isActive; }).AddTo(this);
            }
        }

        /// <summary>
        /// Passed with the purchase so the purchase manager receives the shop entry along with the
        /// hero id.
        /// </summary>
        public HeroItem Item
        {
            get { return item; }
            set
            {
                item = value;
            }
        }

        public BaseHero Hero
        {
            get { return hero; }
            set
            {
                hero = value;
                Observable.TimerFrame(0).Subscribe(l => { Refresh(); }).AddTo(this);
            }
        }

        /// <summary>
        /// Requires hero to be set. The skill bar is refreshed one timer step after its HeroId is
        /// assigned.
        /// </summary>
        public void Refresh()
        {

            heroVisualUI.Hero = hero;
            heroSkillBar.HeroId = hero.HeroId;
            Observable.TimerFrame(0).Subscribe(l =>
            {
                heroSkillBar.RefreshUi(hero.SkillLevel);
            }).AddTo(this);
            var priceString = GameSingleton.Instance.InappPurchaseManager.GetLocalizePriceString(hero.HeroId);
            // Falls back to "$0.99" when the purchase manager returns no price string for the hero
            // id.
            priceText.text = string.IsNullOrEmpty(priceString) ? "$0.99" : priceString;
        }

        public void ShowSkillInfo(int skillIndex)
        {
        }

        public void ShowHeroInfo()
        {
            MessageBroker.Default.Publish(new ShowHeroInfoEvent(hero));
        }

        public void BuyHero()
        {
            GameSingleton.Instance.InappPurchaseManager.BuyNonConsumable(hero.HeroId,null, item);
        }

        /// <summary>
        /// Only code 0 is handled: the hero is added to the player, a hero popup is dispatched with
        /// its id, star and level, and buying is disabled. Any other code changes nothing.
        /// </summary>
        public void ReceiveResult(int resultCode)
        {
            if (resultCode == 0)
            {
                //add hero to player's hero list
                Singleton<HeroManager>.Instance.AddHero(hero);
                EventDispatcherPortal.Dispatch(
                    new ShowPopupHero(hero.HeroId, hero.HeroStar, hero.HeroLevel));
                btnBuy.interactable = false;
            }
        }
    }

   

}
