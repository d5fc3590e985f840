/*
 * Shows one hero's details in the collection: its Spine model, name, description, skill icons and
 * the stats for a chosen star and level. ShowDetailHeroID is the entry point and must run first,
 * because every lookup reads the stored heroID. It resets star and level to 1. The plus and minus
 * handlers then step those values and redraw the stats through ShowHeroStats. Level buttons also
 * repeat while held: pointer-down sets a hold flag, Update polls it each frame to step the level
 * on a timer, and pointer-up clears it.
 */
namespace MainMenu
{
    using System.Collections;
    using System.Collections.Generic;
    using Data = Hero.Data;
    using Spine.Unity;
    using UnityEngine;
    using UnityEngine.UI;

    public class CollectionDetailPanelManager : MonoBehaviour
    {
        /* Data */
        private int currentStar = 1;
        /// <summary>
        /// Both values start at 1. ShowDetailHeroID writes the fields directly, while the buttons
        /// change them through the clamping properties below.
        /// </summary>
        private int currentLevel = 1;

        /// <summary>
        /// The setter clamps to 1..HERO_STAR_MAX, reading the max from config on every set. For
        /// example, with a max of 6, CurrentStar++ from 6 stores 7 and then clamps it back to 6.
        /// </summary>
        public int CurrentStar
        {
            get => currentStar;
            set
            {
                currentStar = value;
                currentStar = Mathf.Clamp(currentStar, 1, Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_STAR_MAX);
            }
        }

        /// <summary>
        /// Same clamping as CurrentStar, but over 1..HERO_LEVEL_MAX.
        /// </summary>
        public int CurrentLevel
        {
            get => currentLevel;
            set
            {
                currentLevel = value;
                currentLevel = Mathf.Clamp(currentLevel, 1, Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX);
            }
        }

        /// <summary>
        /// Set by ShowDetailHeroID and read by every database lookup in this class, including
        /// ShowSkillDes.
        /// </summary>
        private Data.HeroId heroID;
        /// <summary>
        /// Cached in Awake and used for visuals, skills, text and stats.
        /// </summary>
        private Hero.Manager.HeroDatabaseManager heroDatabaseManager;

        [Header("Model Visual")]
        [SerializeField] private Text heroName = default;

        [SerializeField] private Text heroDescription = default;
        [SerializeField] private RectTransform modelPosition = default;
        private GameObject model;
        /// <summary>
        /// A single Spine graphic that is reloaded with a new skeleton asset each time a hero is
        /// shown.
        /// </summary>
        [SerializeField] private SkeletonGraphic _heroVisualGraphic;

        [Header("Skill Visual")]
        [SerializeField] private Image passiveSkillImage = default;

        [SerializeField] private Image skill1Image = default;
        [SerializeField] private Image skill2Image = default;
        [SerializeField] private Image skill3Image = default;

        [Header("Skill Description")]
        [SerializeField] private GameObject skillDescPanel = default;

        [SerializeField] private Text skillName = default;
        [SerializeField] private Text skillDesc = default;
        [SerializeField] private Image skillImage = default;

        [Header("Stats Visual")]
        [SerializeField] private Text textCurrentStar = default;

        [SerializeField] private Text textCurrentLevel = default;
        /// <summary>
        /// One slot per displayed attribute, filled in order by ShowHeroStats. It needs at least as
        /// many entries as the hero has attributes.
        /// </summary>
        [SerializeField] private List<AttributeShower> listAttributeElement = new List<AttributeShower>();
        /// <summary>
        /// Set by the pointer-down handlers and cleared by the pointer-up handlers. Update polls
        /// them every frame.
        /// </summary>
        private bool isHoldingPlusLevel = default;
        private bool isHoldingMinusLevel = default;

        /// <summary>
        /// These track seconds since the last press and since the last repeat step. PlusLevel and
        /// MinusLevel reset both to 0, so the inspector values only apply before the first press.
        /// The repeat thresholds are the literals in the OnHold methods.
        /// </summary>
        [SerializeField] private float timeHold = 1.0f;
        [SerializeField] private float deltaTimeEdit = 0.5f;

        [Header("Trick & Tip")]
        [SerializeField] private GameObject tipPanel = default;

        /* Method */
        private void Awake()
        {
            // Cached here so the database is ready before ShowDetailHeroID is called.
            heroDatabaseManager = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.HeroDatabaseManager;
        }

        private void OnEnable()
        {
            // Registers ClosePanel as the back-press handler for this object each time it is
            // enabled.
            ApplicationHandler.AddBackPressListenner(ClosePanel, gameObject);
        }

        private void Update()
        {
            // Plus takes priority: the return means that if both flags are set, only the plus hold
            // is processed.
            if (isHoldingPlusLevel)
            {
                OnHoldPlusLevel();
                return;
            }

            if (isHoldingMinusLevel)
            {
                OnHoldMinusLevel();
            }
        }

        /// <summary>
        /// heroID is assigned before the Show calls because each of them reads it.
        /// </summary>
        public void ShowDetailHeroID(Data.HeroId heroID)
        {
            this.heroID = heroID;

            ShowModelVisual();
            ShowSkillImage();

            // Writes the fields directly, because 1 is always inside both clamp ranges.
            currentLevel = 1;
            currentStar = 1;

            ShowHeroStats(currentStar, currentLevel);
        }

        private void ShowModelVisual()
        {
            var dataVisual = heroDatabaseManager.HeroVisualsDataBase[heroID];

            // StartCoroutine runs the coroutine up to its first yield straight away, so the
            // graphic is already re-initialized when the transform lines below run.
            StartCoroutine(ChangeVisualAsset(
                dataVisual.heroDataAsset,
                dataVisual.initSkinName,
                dataVisual.startAnimationName));

            var rectTrans = _heroVisualGraphic.GetComponent<RectTransform>();

            // Clears any offset and applies the per-hero scale from the visuals database.
            rectTrans.anchoredPosition3D = Vector3.zero;
            
            rectTrans.localScale = dataVisual.Scale;

            var heroModel = heroDatabaseManager.GetHeroById(heroID);

            heroName.text = heroModel.HeroName;
            // The description comes from the database as a key and is resolved to display text by
            // GameSettingManager.GetString.
            heroDescription.text = GameSettingManager.GetString(heroDatabaseManager.GetHeroDes(heroID));
        }


        /// <summary>
        /// Swaps the skeleton asset, skin and looping start animation while the graphic is
        /// disabled, then re-enables it and calls Initialize(true) to rebuild from the new asset.
        /// All the work happens before the single yield, after which the coroutine ends.
        /// </summary>
        private IEnumerator ChangeVisualAsset(SkeletonDataAsset dataAsset, string skinName, string initAnimation)
        {
            _heroVisualGraphic.enabled = false;
            _heroVisualGraphic.skeletonDataAsset = dataAsset;
            _heroVisualGraphic.initialSkinName = skinName;
            _heroVisualGraphic.startingLoop = true;
            _heroVisualGraphic.startingAnimation = initAnimation;

            _heroVisualGraphic.enabled = true;
            _heroVisualGraphic.Initialize(true);
            yield return null;
        }

        private void ShowSkillImage()
        {
            // The per-hero list holds the three active skills at indexes 0–2 and the passive skill
            // at index 3.
            var skillVisuals = heroDatabaseManager.HeroSkillVisualCategory[heroID];

            passiveSkillImage.sprite = skillVisuals[3].SkillIcon;
            skill1Image.sprite = skillVisuals[0].SkillIcon;
            skill2Image.sprite = skillVisuals[1].SkillIcon;
            skill3Image.sprite = skillVisuals[2].SkillIcon;
        }

        /// <summary>
        /// Writes "current/max" counters, then fetches the hero at this star and level and fills
        /// the slots in the display dictionary's enumeration order. Value and unit are
        /// concatenated, so 120 and "%" show as "120%". Slots past the attribute count keep their
        /// old text.
        /// </summary>
        private void ShowHeroStats(int currentStar, int currentLevel)
        {
            textCurrentLevel.text = currentLevel + "/" + Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX;
            textCurrentStar.text = currentStar + "/" + Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_STAR_MAX;

            var heroInfo = heroDatabaseManager.GetHero(heroID, currentStar, currentLevel);
            var attributesInfor = heroInfo.GetHeroBaseAttribute().GetAttributeDisplay();

            var count = 0;
            foreach (var pair in attributesInfor)
            {
                listAttributeElement[count].ShowAttributeStat(pair.Key, pair.Value.value + pair.Value.unit);
                count++;
            }
        }

        /// <summary>
        /// skillID is used both for the text lookup and as the index into the visuals list, where 3
        /// is the passive skill.
        /// </summary>
        public void ShowSkillDes(int skillID)
        {
            var skillTextData = heroDatabaseManager.GetSkillTextData(heroID, skillID);

            skillName.text = GameSettingManager.GetString(skillTextData.Name);
            skillDesc.text = GameSettingManager.GetString(skillTextData.Desc);

            // preferredHeight is read after the new text is assigned, so it reflects that text.
            // The panel height becomes 60 plus this value (140 gives 200), and the width is kept.
            var desHeight = skillDesc.preferredHeight;
            var rect = skillDescPanel.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, 60f + desHeight);

            var skillVisualData = heroDatabaseManager.HeroSkillVisualCategory[heroID];

            skillImage.sprite = skillVisualData[skillID].SkillIcon;

            skillDescPanel.SetActive(true);
        }

        public void OpenTipPanel()
        {
            tipPanel.SetActive(true);
        }

        public void CloseTipPanel()
        {
            tipPanel.SetActive(false);
        }

        public void CloseSkillDescPanel()
        {
            skillDescPanel.SetActive(false);
        }

        /// <summary>
        /// Hides both sub-panels, then sends the same cover event CollectionPanelManager uses to
        /// open this panel, with the second argument false instead of true.
        /// </summary>
        public void ClosePanel()
        {
            skillDescPanel.SetActive(false);
            tipPanel.SetActive(false);

            GameEvent.EventDispatcherPortal.Dispatch(
                new ShowUIWithCoverEvent(
                    GetComponent<RectTransform>(),
                    false,
                    true,
                    230f));
        }

        /// <summary>
        /// Pointer-down handler. It sets the hold flag even at the max, so Update keeps polling.
        /// When the level can still rise, it resets both timers, which delays auto-repeat by 0.5 s,
        /// and steps one level immediately.
        /// </summary>
        public void PlusLevel()
        {
            isHoldingPlusLevel = true;

            if (currentLevel == Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX)
            {
                return;
            }
            deltaTimeEdit = 0f;
            timeHold = 0f;

            CurrentLevel++;

            ShowHeroStats(currentStar, currentLevel);
        }

        /// <summary>
        /// Pointer-up ends the plus auto-repeat.
        /// </summary>
        public void PointerUpPlusLevel()
        {
            isHoldingPlusLevel = false;
        }

        /// <summary>
        /// Mirror of PlusLevel, with 1 as the floor.
        /// </summary>
        public void MinusLevel()
        {
            isHoldingMinusLevel = true;

            if (currentLevel == 1)
            {
                return;
            }
            deltaTimeEdit = 0f;
            timeHold = 0f;

            CurrentLevel--;

            ShowHeroStats(currentStar, currentLevel);
        }

        public void PointerUpMinusLevel()
        {
            isHoldingMinusLevel = false;
        }

        /// <summary>
        /// Stars have no hold repeat: each call steps once, unless the star is already at
        /// HERO_STAR_MAX.
        /// </summary>
        public void PlusStar()
        {
            if (currentStar == Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_STAR_MAX)
            {
                return;
            }

            CurrentStar++;

            ShowHeroStats(currentStar, currentLevel);
        }

        public void MinusStar()
        {
            if (currentStar == 1)
            {
                return;
            }

            CurrentStar--;

            ShowHeroStats(currentStar, currentLevel);
        }

        /// <summary>
        /// Called every frame from Update while plus is held. Once timeHold reaches 0.5 s,
        /// deltaTimeEdit accumulates, and each time it passes 0.1 s it resets and adds one level.
        /// At 60 fps (about 0.0167 s per frame), 0.1 is passed on the 7th frame, giving roughly 8.6
        /// levels per second. At the max it stops stepping but keeps timing.
        /// </summary>
        public void OnHoldPlusLevel()
        {
            timeHold = timeHold + Time.deltaTime;

            if (timeHold >= 0.5f)
            {
                deltaTimeEdit = deltaTimeEdit + Time.deltaTime;

                if (deltaTimeEdit > 0.1f)
                {
                    deltaTimeEdit = 0f;

                    if (currentLevel == Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX)
                    {
                        return;
                    }

                    CurrentLevel++;

                    ShowHeroStats(currentStar, currentLevel);
                }
            }
        }

        /// <summary>
        /// Mirror of OnHoldPlusLevel: it steps the level down at the same rate and stops at 1.
        /// </summary>
        public void OnHoldMinusLevel()
        {
            timeHold = timeHold + Time.deltaTime;

            if (timeHold >= 0.5f)
            {
                deltaTimeEdit = deltaTimeEdit + Time.deltaTime;

                if (deltaTimeEdit > 0.1f)
                {
                    deltaTimeEdit = 0f;

                    if (currentLevel == 1)
                    {
                        return;
                    }

                    CurrentLevel--;

                    ShowHeroStats(currentStar, currentLevel);
                }
            }
        }
    }
}
