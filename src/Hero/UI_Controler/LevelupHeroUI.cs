/*
 * Drives the hero level-up panel. The player picks exp items in the shared storage UI, and the
 * panel previews the hero's resulting level, exp bar and gold cost, then applies the level-up when
 * the button is pressed. Selection changes arrive as ExpItemListChangeEvent and hero switches as
 * IconHeroClickEvent. Both are handled only while the panel is enabled, and each leads into
 * PredictHeroExp, which reads the selection through GetGainExp. BtnLevelUpClicked repeats the same
 * prediction and cost math before it spends gold, consumes the items and writes the new level to
 * HeroManager. Close and OnDisable tell other listeners about the panel's state through the event
 * dispatcher.
 */
using System.Linq;
using CommonComponents.UiControler;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Hero;
using GameEvent.Events.Inventory;
using GameEvent.Events.Popup;
using Hero.Config;
using Hero.Manager;
using Hero.Models;
using Hero.UI_Controler.Effects;
using Inventory.Models;
using Inventory.UIControler;
using Models.Inventory;
using QuestSystem;
using Tutorial;
using UIControlder;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Hero.UI_Controler
{
    internal class LevelUpHeroUi : MonoBehaviour
    {
        [SerializeField] private BaseHero _currentHero;

        [SerializeField] private Button _btnLevelUp;
        [SerializeField] private Button _btnClose;

        [SerializeField] private HeroVisualUIManager _heroVisualUiManager;
        [SerializeField] private Text _textGoldForLevelUp;
        [SerializeField] private Text _textLevel;

        [SerializeField] private Text textExpToNextLevel;
        [SerializeField] private Slider expBarSlider;
        private LevelupEffectManager _effectManager;
        private LevelFormula _levelFormula;
        private EventDispatcher _eventDispatcher;

        /// <summary>
        /// Assigning a hero clears the item selection and refreshes the preview through
        /// ShowCurrentHero, so set this property rather than the field when switching heroes.
        /// </summary>
        public BaseHero CurrentHero
        {
            get => _currentHero;

            set
            {
                _currentHero = value;
                ShowCurrentHero();
            }
        }

        /// <summary>
        /// Shared services are cached in Awake so that OnEnable, which runs after Awake on first
        /// activation, can already subscribe through _eventDispatcher.
        /// </summary>
        private void Awake()
        {
            _eventDispatcher = Common.Utilities.Singleton<EventDispatcher>.Instance;
            _levelFormula = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.HeroDatabaseManager.LevelFormula;
            _effectManager = GetComponent<LevelupEffectManager>();
        }

        private void Start()
        {
            SetButtonListener();
        }

        /// <summary>
        /// Subscriptions are added on every enable and removed in OnDisable, so these handlers fire
        /// only while the panel is active.
        /// </summary>
        private void OnEnable()
        {
            _eventDispatcher.AddListener<ExpItemListChangeEvent>(OnExpItemSelectedChange);
            _eventDispatcher.AddListener<IconHeroClickEvent>(OnIconHeroClicked);
            _eventDispatcher.Dispatch(new PanelUpLevelHeroOpenedEvent());
        }

        private void OnDisable()
        {
            // Skips both the closed event and the unsubscribing when no dispatcher was obtained in
            // Awake.
            if (_eventDispatcher != null)
            {
                _eventDispatcher.Dispatch(new PanelUplevelHeroClosedEvent());
                _eventDispatcher.RemoveListener<ExpItemListChangeEvent>(OnExpItemSelectedChange);
                _eventDispatcher.RemoveListener<IconHeroClickEvent>(OnIconHeroClicked);
            }
        }

        /// <summary>
        /// Called once from Start, so each button gets a single listener for the component's
        /// lifetime.
        /// </summary>
        private void SetButtonListener()
        {
            _btnClose.onClick.AddListener(Close);
            _btnLevelUp.onClick.AddListener(BtnLevelUpClicked);
        }

        private void OnExpItemSelectedChange(ExpItemListChangeEvent @event)
        {
            PredictHeroExp(GetGainExp());
        }

        private void OnIconHeroClicked(IconHeroClickEvent @event)
        {
            CurrentHero = @event.Hero;
        }

        /// <summary>
        /// Sums ExpValue over the storage UI's current selection. Entries that are not ExpItem add
        /// nothing, and an empty selection gives 0. For example, two items worth 100 and 250 give
        /// 350.
        /// </summary>
        private int GetGainExp()
        {
            var selectedList = StorageUi.Instance.PickMultiItem.SelectedItemList;
            int gainExp = 0;
            foreach (var item in selectedList)
            {
                var item1 = item as ExpItem;
                if (item1 != null) gainExp += item1.ExpValue;
            }

            return gainExp;
        }

        /// <summary>
        /// Read by ShowCurrentHero. Below 500 the preview is reset to no gain. Otherwise the value
        /// is sent as an ItemClickEvent and then set to -1, so the next hero switch takes the reset
        /// path.
        /// </summary>
        public int ExpItemSelected = 0;

        /// <summary>
        /// Recomputes the whole preview for gainExp points: level text, exp bar, remaining exp,
        /// gold cost and whether the level-up button can be pressed.
        /// </summary>
        public void PredictHeroExp(int gainExp)
        {
            // Fetches the formula again in case this runs before Awake or Awake got none.
            if (_levelFormula == null)
            {
                _levelFormula = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.HeroDatabaseManager
                    .LevelFormula;
            }

            // With nothing selected, the current level and the exp still needed are shown. For
            // example, 120 needed for the next level with 30 held shows "90 left".
            if (gainExp <= 0)
            {
                _effectManager.StopAnimationPredict();
                _textLevel.text = string.Format("Level: {0}", _currentHero.HeroLevel);
                var expForLevel = _levelFormula.GetExpForLevel(_currentHero.HeroStar, _currentHero.HeroLevel + 1);
                textExpToNextLevel.gameObject.SetActive(true);
                textExpToNextLevel.text = expForLevel - _currentHero.HeroExp + " left";
            }
            else
            {
                _effectManager.PLayLevelUpPredictAnimation();
            }

            // Reloads the hero by id from HeroManager so the prediction uses its latest level and
            // exp rather than the reference held here.
            _currentHero = Common.Utilities.Singleton<HeroManager>.Instance.GetHero(_currentHero.HeroId);
            if (_currentHero == null)
            {
                Debug.LogError("LevelUpHeroUi.PredictHeroExp <_currentHero null>");
                return;
            }

            PredictLevelStruct rs = _levelFormula.LevelPredict(_currentHero, gainExp);
            // At the maximum level the bar is shown full, the remaining-exp text is hidden and
            // listeners are told through HeroLevelStateEvent.
            if (rs.LevelPredict == Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX)
            {
                expBarSlider.value = 1;
                _eventDispatcher.Dispatch(new HeroLevelStateEvent(HeroLevelState.MaxLevel));
                textExpToNextLevel.gameObject.SetActive(false);
            }
            else
            {
                var expToNextLevel = _levelFormula.GetExpForLevel(_currentHero.HeroStar, rs.LevelPredict + 1);
                textExpToNextLevel.gameObject.SetActive(true);
                // The float cast avoids integer division, so an ExpPredict of 30 out of 120 sets
                // the slider to 0.25.
                expBarSlider.value = (float) rs.ExpPredict / expToNextLevel;
                textExpToNextLevel.text = expToNextLevel - rs.ExpPredict + " left";
                _eventDispatcher.Dispatch(new HeroLevelStateEvent(HeroLevelState.Normal));
            }

            _textLevel.text = string.Format("Level: {0}", rs.LevelPredict);

            // Gold is charged per exp point, and below the maximum level all gained exp counts.
            var extractExpItemFromHeroInLevelMax = gainExp;
            
            if (rs.LevelPredict == Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX)
            {
                // At the maximum level, only the exp from the hero's current state up to that
                // level is charged, clamped at 0. Item exp beyond the cap therefore costs no gold.
                extractExpItemFromHeroInLevelMax = _levelFormula.GetTotalExp(_currentHero.HeroStar, 
                    _currentHero.HeroLevel, rs.LevelPredict) - _currentHero.HeroExp;
                extractExpItemFromHeroInLevelMax = Mathf.Max(extractExpItemFromHeroInLevelMax, 0);
            }
            
            // The int cast truncates toward zero, so 1000 exp with a factor of 0.5 costs 500 gold.
            var goldCost = (int) (extractExpItemFromHeroInLevelMax *
                           Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue()
                               .GOLD_FOR_LEVELUP_FACTOR);
            _textGoldForLevelUp.text = string.Format("{0:N0}" ,goldCost);
            var ownGold = Common.Utilities.Singleton<PlayerData.PlayerManager>.Instance.GetValue(PlayerResourceType.Gold);
            // Enabled only with a positive gain and enough gold. Gold equal to the cost is enough.
            _btnLevelUp.interactable = gainExp > 0 && !(ownGold < goldCost);
        }

        /// <summary>
        /// Deactivating the object last triggers OnDisable, which dispatches the closed event and
        /// unsubscribes.
        /// </summary>
        public void Close()
        {
            HeroUiManager.Instance.ShowMainPanel();
            _eventDispatcher.Dispatch(new ChangeStorageStateEvent(StorageState.Normal));
            _eventDispatcher.Dispatch(new HeroLevelStateEvent(HeroLevelState.Normal));
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Repeats PredictHeroExp's prediction and cost math from the live selection. Both must
        /// change together, or the cost shown and the cost charged will differ.
        /// </summary>
        private void BtnLevelUpClicked()
        {
            var gainExp = GetGainExp();
            var rs = _levelFormula.LevelPredict(_currentHero, gainExp);
            var extractExpItemFromHeroInLevelMax = gainExp;
            if (rs.LevelPredict == Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX)
            {
                extractExpItemFromHeroInLevelMax = _levelFormula.GetTotalExp(_currentHero.HeroStar,
                    _currentHero.HeroLevel, rs.LevelPredict) - _currentHero.HeroExp;
                extractExpItemFromHeroInLevelMax = Mathf.Max(extractExpItemFromHeroInLevelMax, 0);
            }
            var goldCost = (int) (extractExpItemFromHeroInLevelMax *
                           Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue()
                               .GOLD_FOR_LEVELUP_FACTOR);

            // Counted before ConsumeExpItemSelected runs, so the quest report gets the number of
            // items selected at the moment of the click.
            var numberItemConsumed = StorageUi.Instance.PickMultiItem.SelectedItemList.Count;
            if (Common.Utilities.Singleton<PlayerData.PlayerManager>.Instance.IsValueVaild(PlayerResourceType.Gold,
                goldCost))
            {
                Common.Utilities.Singleton<PlayerData.PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.Gold, -goldCost);
                _textGoldForLevelUp.text = "0";
                _effectManager.StartAnimationLevelUp(_currentHero, rs.LevelPredict, gainExp);
                // The hero's stored level and exp are set to the predicted values, not added to,
                // so rs must be computed from the hero's current state.
                Common.Utilities.Singleton<HeroManager>.Instance.SetLevel(CurrentHero.HeroId, rs.LevelPredict,
                    rs.ExpPredict);
                StorageUi.Instance.ConsumeExpItemSelected();
                _heroVisualUiManager.RefreshLevelBar(rs.LevelPredict, rs.ExpPredict);


                EventDispatcherPortal.Dispatch(new ReportQuestDataEvent(EQuestType.UseExpBottle, numberItemConsumed));

                _textGoldForLevelUp.text = string.Format("{0:N0}" ,0);
                _btnLevelUp.interactable = false;
                // Back navigation is switched off here, and this method never turns it back on.
                ApplicationHandler.IsAllowBack = false;
            }
            // Dispatched whether or not the gold check passed.
            EventDispatcherPortal.Dispatch(new TutorialClearStepsEvent(TutorialType.UseExpBottle));
        }

        /// <summary>
        /// Dispatches ClearItemSelectedEvent before the hero view and the preview are updated for
        /// the new hero.
        /// </summary>
        private void ShowCurrentHero()
        {
            _eventDispatcher.Dispatch(new ClearItemSelectedEvent());
            _heroVisualUiManager.Hero = _currentHero;
            if (ExpItemSelected < 500)
            {
                PredictHeroExp(0);
            }
            else
            {
                _eventDispatcher.Dispatch(new ItemClickEvent(ExpItemSelected));
                ExpItemSelected = -1;
            }

        }
    }
}
