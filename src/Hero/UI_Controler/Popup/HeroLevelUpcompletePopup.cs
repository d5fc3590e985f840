/*
 * Fills a result popup that lists a hero's Level, physical damage, health and armor in four
 * attribute rows. Setting InputEvent shows the level-up view, which compares the attributes at the
 * old level, rebuilt from the hero database, with the hero's current ones.
 * RefreshPopupUpgradeComplete shows only the current values. Attribute names are localized strings
 * from GameSettingManager and also serve as keys into the attribute dictionaries.
 */
using System.Collections.Generic;
using CommonComponents.UiControler;
using GameEvent.Events.Inventory;
using Hero.Data;
using Hero.Manager;
using Hero.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Hero.UI_Controler.Popup
{
    public class HeroLevelUpcompletePopup : MonoBehaviour
    {
        [SerializeField] private Transform _attributeContainer;
        [SerializeField] private Text title;
        [SerializeField] private Button _btnConfirm;
        [SerializeField] private HeroVisualUIManager heroVisualUiManager;

        private HeroManager _heroManager;
        private Hero.Manager.HeroDatabaseManager _heroDatabaseManager;
        private OpenPopupHeroLevelUpComplete @event;
        [ SerializeField] private BaseHero _hero;
        private readonly List<TextAttributeUi> _textAttributeUis = new List<TextAttributeUi>();

        /// <summary>
        /// Setting the event refreshes the popup at once, so Awake must already have cached the
        /// managers and rows.
        /// </summary>
        public OpenPopupHeroLevelUpComplete InputEvent
        {
            get => @event;
            set
            {
                @event = value;
                Refresh();
            }
        }

        /// <summary>
        /// Collects one TextAttributeUi per child of the container, in child order. Rows 0 to 3 are
        /// used, so the container needs at least four children with that component.
        /// </summary>
        private void Awake()
        {
            _heroManager = Common.Utilities.Singleton<HeroManager>.Instance;
            _heroDatabaseManager = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.HeroDatabaseManager;
            _btnConfirm.onClick.AddListener(Close);
            for (int i = 0; i < _attributeContainer.childCount; i++)
            {
                _textAttributeUis.Add(_attributeContainer.GetChild(i).GetComponent<TextAttributeUi>());
            }
        }

        /// <summary>
        /// The old level is NewLevel minus GainLevel at the event's star. For example, NewLevel 12
        /// with GainLevel 3 compares against level 9.
        /// </summary>
        private void Refresh()
        {
            title.text = "Hero Level Up";
            _hero = _heroManager.GetHero(@event.HeroId);
            var heroOldLevelData = _heroDatabaseManager.GetHero(@event.HeroId, @event.CurrentStar,
                @event.NewLevel - @event.GainLevel, null, null);
            var oldValue = heroOldLevelData.GetHeroBaseAttribute().GetAttributeItemsDictionary();
            var newValue = _hero.GetHeroBaseAttribute().GetAttributeItemsDictionary();
            _textAttributeUis[0].RefreshUiForHeroLevelUp("Level", @event.NewLevel - @event.GainLevel, @event.NewLevel);
            const string pyhicalWord = "PhysicalDamage Word";
            const string healthWord = "Health Word";
            const string armorWord = "Armor Word";
            var pyhicalString = GameSettingManager.GetString(pyhicalWord);
            var healthString = GameSettingManager.GetString(healthWord);
            var armorString = GameSettingManager.GetString(armorWord);
            // The localized names index both dictionaries, so a name missing from either one
            // throws KeyNotFoundException.
            _textAttributeUis[1].RefreshUiForHeroLevelUp(pyhicalString, oldValue[pyhicalString], newValue[pyhicalString]);
            _textAttributeUis[2].RefreshUiForHeroLevelUp(healthString, oldValue[healthString], newValue[healthString]);
            _textAttributeUis[3].RefreshUiForHeroLevelUp(armorString, oldValue[armorString], newValue[armorString]);
            heroVisualUiManager.Hero = _hero;
        }

        public void RefreshPopupUpgradeComplete(HeroId heroId)
        {
            title.text = "Hero Power Up";
            _hero = _heroManager.GetHero(heroId);
            heroVisualUiManager.Hero = _hero;
            const string pyhicalWord = "PhysicalDamage Word";
            const string healthWord = "Health Word";
            const string armorWord = "Armor Word";
            var pyhicalString = GameSettingManager.GetString(pyhicalWord);
            var healthString = GameSettingManager.GetString(healthWord);
            var armorString = GameSettingManager.GetString(armorWord);
            var attribute = _hero.GetHeroBaseAttribute().GetAttributeItemsDictionary();
            // The Level row is given a fixed 1 in this view.
            _textAttributeUis[0].RefreshAttributeHeroUprade("Level", 1);
            _textAttributeUis[1].RefreshAttributeHeroUprade(pyhicalString, attribute[pyhicalString]);
            _textAttributeUis[2].RefreshAttributeHeroUprade(healthString, attribute[healthString]);
            _textAttributeUis[3].RefreshAttributeHeroUprade(armorString, attribute[armorString]);
        }

        public void Close()
        {
            // Hides the popup by dispatching ShowUIWithCoverEvent with its RectTransform and
            // false.
            GameEvent.EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(transform.rectTransform(), false));
        }
    }
}
