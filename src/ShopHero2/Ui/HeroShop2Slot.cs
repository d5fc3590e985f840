/*
 * Displays one hero card in the shop. Refresh resolves the hero's full data from HeroData, fills
 * the visual and the skill bar, and shows whether the player already owns the hero. A click
 * toggles IsCardSelected and publishes the new state with the hero data. The buy panel then
 * decides whether the pick stands and calls SetCardSelected to set the flag and the highlight. The
 * owner sets HeroData, IsSelectable and IsCardSelected before calling Refresh.
 */
using Common.Utilities;
using Database;
using Hero.Data;
using Hero.Manager;
using Hero.Models;
using Hero.UI_Controler;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace ShopHero2.Ui
{
    public class HeroShop2Slot : MonoBehaviour
    {
        [SerializeField] private HeroVisualUIManager heroVisualUI;
        [SerializeField] private HeroSkillBar        heroSkillBar;
        [SerializeField] private Button              btnSelect;

        [SerializeField] private Image imgSelected;
        [SerializeField] private Text ownStatusText;
        
        public MinimalHeroData HeroData;
        public bool IsCardSelected;
        public bool IsSelectable;

        private HeroDatabaseManager heroDatabaseManager;
        private HeroManager         heroManager;


        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
        
        public void OnCardClicked()
        {
            // Only the flag changes here; the highlight image follows when SetCardSelected is
            // called.
            IsCardSelected = !IsCardSelected;
            
            MessageBroker.Default.Publish(new HS2EventOnHeroCardSelected(IsCardSelected, HeroData));
        }

        public void SetCardSelected(bool selected)
        {
            IsCardSelected = selected;
            
            imgSelected.gameObject.SetActive(IsCardSelected);
        }

        public void Refresh()
        {
            // Both managers are fetched from their singletons on first use and cached.
            if (heroDatabaseManager == null)
            {
                heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            }

            if (heroManager == null)
            {
                heroManager = Singleton<HeroManager>.Instance;
            }

            var heroData = heroDatabaseManager.GetHero(HeroData);
            
            heroVisualUI.Hero = heroData;
            heroSkillBar.HeroId = heroData.HeroId;
            
            // The skill bar redraw runs through Observable.TimerFrame(0) instead of being called
            // directly, and AddTo(this) drops it if the slot is destroyed first.
            Observable.TimerFrame(0)
                      .Subscribe(l =>
                      {
                          heroSkillBar.RefreshUi(heroData.SkillLevel);
                      })
                      .AddTo(this);

            bool heroAvailable = heroManager.IsContainHero(HeroData.id);
            
            // The select button appears only in pick mode and only for heroes not yet owned, so
            // owned heroes can't be picked through it.
            btnSelect.gameObject.SetActive(IsSelectable && !heroAvailable);
            
            ownStatusText.text = heroManager.IsContainHero(HeroData.id) ? 
                                     "Owned" : 
                                     string.Empty;
            
            imgSelected.gameObject.SetActive(IsCardSelected);
        }
    }
}
