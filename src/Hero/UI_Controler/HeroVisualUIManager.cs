/*
 * Shows one hero's card: name and level tinted by star colour, star row, experience bar and an
 * animated Spine portrait. Setting Hero or enabling the component schedules Refresh, which fills
 * every widget from the hero model and the hero database. Level-up events swap in the manager's
 * current copy of the hero and redraw it. Item-detail panel events show or hide the name and level
 * objects.
 */
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events.Hero;
using GameEvent.Events.Inventory;
using Hero.Config;
using Hero.Data;
using Hero.Manager;
using Hero.Models;
using Spine.Unity;
using Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Hero.UI_Controler
{
    public class HeroVisualUIManager : MonoBehaviour
    {
        [SerializeField] private BaseHero _currentHero;

        [SerializeField] private Text _heroNameText;
        [SerializeField] private Text _heroLevelText;

        [SerializeField] private Image _imageExp;
        [SerializeField] private HeroStarManager _heroStarManager;

        [SerializeField] private GameObject _heroVisualSlot;

        [Space(10)]
        [SerializeField] private GameObject objName;
        [SerializeField] private GameObject objLevel;
        [SerializeField] private SkeletonGraphic _heroSkeletonGraphic;

        private HeroManager _heroManager;
        private LevelFormula _levelFormula;
        private EventDispatcher _eventDispatcher;
        private HeroDatabaseManager _heroDatabaseManager;

        /// <summary>
        /// When true, OnEnable swaps the serialized hero for the manager's current copy with the
        /// same HeroId.
        /// </summary>
        private bool ownHero;
        /// <summary>
        /// Mirrors the portrait horizontally in Refresh by negating the x scale.
        /// </summary>
        public bool flipVisual;

        public bool OwnHero
        {
            get => ownHero;
            set => ownHero = value;
        }

        public BaseHero Hero
        {
            get => _currentHero;
            set
            {
                _currentHero = value;
                // Invoke finds Refresh by its string name, so renaming Refresh breaks this call
                // without a compile error. The delay of one frame's duration runs the redraw after
                // the current frame's code has finished.
                Invoke("Refresh", Time.deltaTime);
            }
        }

        private void Awake()
        {
            _eventDispatcher = Singleton<EventDispatcher>.Instance;
            _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            _heroManager = Singleton<HeroManager>.Instance;
            _levelFormula = _heroDatabaseManager.LevelFormula;
        }

        private void OnEnable()
        {
            _eventDispatcher.AddListener<HeroLevelUpCompleteEvent>(OnHeroLevelUpConplete);
            _eventDispatcher.AddListener<PanelItemDetailClosedEvent>(OnPanelItemClosed);
            _eventDispatcher.AddListener<PanelItemDetailOpenedEvent>(OnPanelItemOpened);
            // For owned heroes the manager's instance has the latest level, exp and stars, which
            // may have changed while this object was disabled. Unowned heroes keep the serialized
            // model.
            if (_currentHero != null && _currentHero.HeroId != HeroId.None && ownHero)
            {
                _currentHero = _heroManager.GetHero(_currentHero.HeroId);
            }

            Invoke("Refresh", Time.deltaTime);
        }

        private void OnDisable()
        {
            // Removes the three listeners added in OnEnable so a disabled card no longer reacts to
            // level-up or panel events.
            if (_eventDispatcher != null)
            {
                _eventDispatcher.RemoveListener<HeroLevelUpCompleteEvent>(OnHeroLevelUpConplete);
                _eventDispatcher.RemoveListener<PanelItemDetailClosedEvent>(OnPanelItemClosed);
                _eventDispatcher.RemoveListener<PanelItemDetailOpenedEvent>(OnPanelItemOpened);
            }
        }

        private void OnHeroUpgraded(HeroUpgradeEvent @event)
        {
            Refresh();
        }

        private void OnPanelItemOpened(PanelItemDetailOpenedEvent @event)
        {
            // Only a detail panel opened on the left side hides the name and level. Closing any
            // detail panel shows them again.
            if (@event.IsLeftPanel)
            {
                ChangeVisualState(false);
            }
        }

        private void OnPanelItemClosed(PanelItemDetailClosedEvent @event)
        {
            ChangeVisualState(true);
        }

        private void OnHeroLevelUpConplete(HeroLevelUpCompleteEvent @event)
        {
            // Always loads the hero named by the event, even if this card was showing a different
            // one.
            _currentHero = _heroManager.GetHero(@event.HeroId);
            Refresh();
        }
        
        private void Refresh()
        {
            // Refresh can also run through the Hero setter, so it fills these managers itself when
            // Awake has not.
            if (_heroDatabaseManager == null) _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            if (_heroManager == null)
            {
                _heroManager = Singleton<HeroManager>.Instance;
            }
            
            // A missing hero or HeroId.None hides the whole card instead of drawing empty widgets.
            if (_currentHero == null || _currentHero.HeroId == HeroId.None)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
            _heroNameText.text = _currentHero.HeroName;
            // HeroColors is indexed by star minus one, so a 1-star hero uses entry 0. HeroStar
            // must be at least 1 and within the colour list.
            Color color = _heroDatabaseManager.VisualCategory.HeroColors[_currentHero.HeroStar - 1];
            _heroNameText.color = color;

            _heroStarManager.SetStar(_currentHero.HeroStar);

            // At max level there is no next-level threshold, so the bar is shown full and
            // GetExpForLevel is not called.
            if (_currentHero.HeroLevel == Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX)
            {
                _imageExp.fillAmount = 1;
            }
            else
            {
                int heroExp = _currentHero.HeroExp;
                int maxExp = _levelFormula.GetExpForLevel(_currentHero.HeroStar, _currentHero.HeroLevel + 1);
                // Fill is progress toward the next level. For example, 150 exp against a 600
                // threshold for level + 1 gives 0.25. The float cast stops integer division from
                // truncating this to 0.
                _imageExp.fillAmount = (float) heroExp / maxExp;
            }

            _heroLevelText.text = _currentHero.HeroLevel + "";
            _heroLevelText.color = color;

            HeroVisual visual = _heroDatabaseManager.HeroVisualsDataBase[_currentHero.HeroId];

            ChangeVisualAsset(visual.heroDataAsset, visual.initSkinName, visual.startAnimationName);
            
            var visualTransform = _heroSkeletonGraphic.GetComponent<RectTransform>();
            // Resets any offset on the portrait before applying the scale configured for this
            // hero.
            visualTransform.anchoredPosition3D = Vector3.zero;
            if (flipVisual)
            {
                // For example, a configured scale of (0.8, 0.8, 1) becomes (-0.8, 0.8, 1),
                // mirroring the portrait while keeping its size.
                visualTransform.localScale = new Vector3(-1 * visual.Scale.x, visual.Scale.y, visual.Scale.z);
            }
            else
            {
                visualTransform.localScale = visual.Scale;
            }
            
        }

        private void ChangeVisualAsset(SkeletonDataAsset dataAsset, string skinName,
            string initAnimation)
        {
            // The graphic is disabled while its data asset, skin and looping start animation are
            // replaced. It is re-enabled before Initialize(true) rebuilds the skeleton from the
            // new settings.
            _heroSkeletonGraphic.enabled = false;
            _heroSkeletonGraphic.skeletonDataAsset = dataAsset;
            _heroSkeletonGraphic.initialSkinName = skinName;
            _heroSkeletonGraphic.startingLoop = true;
            _heroSkeletonGraphic.startingAnimation = initAnimation;
            _heroSkeletonGraphic.enabled = true;
            _heroSkeletonGraphic.Initialize(true);
        }

        private void Clear()
        {
            // Always detaches and destroys child 0 until the slot is empty. Unparenting first
            // makes childCount drop right away, because Destroy only takes effect later in the
            // frame.
            while (_heroVisualSlot.transform.childCount > 0)
            {
                GameObject child = _heroVisualSlot.transform.GetChild(0).gameObject;
                child.transform.SetParent(null);
                Destroy(child);
            }
        }

        private void ChangeVisualState(bool isOn)
        {
            // Both objects are optional, so each one is null-checked.
            if (objLevel != null)
            {
                objLevel.SetActive(isOn);
            }

            if (objName != null)
            {
                objName.SetActive(isOn);
            }
        }

        /// <summary>
        /// Redraws the bar and level text from values passed in by the caller rather than from the
        /// hero model. The star count still comes from the current hero. The text colour is left
        /// unchanged.
        /// </summary>
        public void RefreshLevelBar(int newLevel, int exp)
        {
            var curerntExp = exp;
            var maxExp = _levelFormula.GetExpForLevel(_currentHero.HeroStar, newLevel + 1);
            _imageExp.fillAmount = (float)curerntExp / maxExp;

            _heroLevelText.text = newLevel + "";
        }
    }
}
