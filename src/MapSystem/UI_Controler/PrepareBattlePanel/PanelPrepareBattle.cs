/*
 * Drives the pre-battle screen for a campaign map: map number, star rewards, both teams, stepping
 * between maps and launching the Gameplay scene. OnEnable rebuilds the ally party from the
 * player's hero and creep team lists. RefreshUi must run after the current map id changes; it
 * loads the map item and rebuilds the enemy party and star rewards. Both party assets and the
 * shared GameplayParameters asset are filled in here. Starting passes stamina and inventory
 * checks, then PrepareGameplayData rolls rewards before the scene loads, and the stamina call
 * happens only in the load callback. An optional auto-replay loop counts down and presses start by
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.MapSystem.UI_Controler.PrepareBattlePanel.EnemyInfo;
using Common.Utilities;
using CommonComponents.Managers;
using CreepSystem.Manager;
using CreepSystem.Models;
using Database;
using GameConfigs;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events;
using GameEvent.Events.Map;
using GameEvent.Events.Popup;
using Gameplay;
using Hero.Data;
using Hero.Manager;
using Hero.Models;
using Hero.UI_Controler;
using Inventory.LogicManger;
using Managers.Inventory;
using MainMenu;
using MapSystem.LogicManager;
using MapSystem.Model;
using PlayerData;
using Spine.Unity;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using MapItem = MapSystem.Model.MapItem;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
    public class PanelPrepareBattle : MonoBehaviour
    {
        [Header("Buttons")] [SerializeField] private Button _btnNextMap;
        [Header("Buttons")] [SerializeField] private Button _btnPreMap;
        [SerializeField] private Text _textMap;

        /// <summary>
        /// One slot per ally creep. RefreshMyTeam walks every slot and reads the same index from
        /// the player's creep team list, so that list must be at least as long as this one.
        /// </summary>
        [SerializeField] private List<CreepSlotVisualUi> _allyTeamCreep = new List<CreepSlotVisualUi>();
        /// <summary>
        /// Party asset whose hero and creep lists are replaced with new empty lists on each
        /// RefreshMyTeam before being filled.
        /// </summary>
        [Space(10)]
        [Header("Ally Team")]
        [SerializeField] private PartyDataGameplay partyAllyData;
        [SerializeField] private HeroVisualUIManager _allyHeroVisual;

        /// <summary>
        /// Indexed by position in the map's creep list, so it needs at least as many slots as any
        /// map has creeps.
        /// </summary>
        [SerializeField] private List<CreepSlotVisualUi> _enemyTeamCreep = new List<CreepSlotVisualUi>();
        [Space(10)]
        [Header("Enemy Team")]
        [SerializeField] private PartyDataGameplay partyEnemyData;
        [SerializeField] private HeroVisualUIManager[] _enemyHeroVisual;
        /// <summary>
        /// Paired by index with _enemyHeroVisual; RefreshEnemyTeam loops over the visuals and
        /// toggles the slot at the same index, so this array must be at least as long.
        /// </summary>
        [SerializeField]
        private GameObject[] enemyHeroSlot;
        /// <summary>
        /// Shared settings asset: this panel writes rewards, mode, star level, map id and
        /// background into it, and reads and writes its auto-replay flag.
        /// </summary>
        [Header("Game Parameter")] [SerializeField] private GameplayParameters _gameplayParameters;
        [Space(10)]
        [SerializeField]
        private StarMapManager _starMapManager;
        /// <summary>
        /// Stamina cost of entering a map, read once from config in Awake. It is used both for the
        /// check in OnBtnStartClicked and for the amount passed on after loading.
        /// </summary>
        private int staminaNeed;

        [SerializeField]
        private RectTransform settingPanelRect;

        [SerializeField]
        private Toggle toggleLoop;
        [SerializeField]
        private Text textToggleNameFunc;
        [SerializeField]
        private Text textSecondCountDown;


        /// <summary>
        /// Assigned by RefreshUi from _currentMapId. It becomes null when the id has no map, and
        /// the rest of that refresh is then skipped.
        /// </summary>
        [SerializeField]
        private MapItem _currentMapItem;
        [Space(10)]
        [Header("Enemy Panel")]
        [SerializeField]
        private Button showEnemyInfoButton;
        [SerializeField]
        private RectTransform enemyPanelRectTransform;
        /// <summary>
        /// Looked up from enemyPanelRectTransform each time the enemy info button is pressed.
        /// </summary>
        private EnemyInfoPanelUiHandler enemyInfoPanel;
        /// <summary>
        /// The map the panel shows. It changes through CurrentMapId or the next and previous
        /// buttons, and RefreshUi has to run afterwards for the screen to match.
        /// </summary>
        private int _currentMapId;
        private int _currentStar;
        private MapDatabaseManager _mapDatabaseManager;
        private HeroDatabaseManager _heroDatabaseManager;
        private HeroManager _heroManager;
        private InventoryManager _inventoryManager;
        private ItemDatabaseManager itemDatabaseManager;
        private PlayerManager _playerManager;
        private CreepDatabaseManager _creepDatabaseManager;
        private EventDispatcher eventDispatcher;

        #region PROPERTY

        public int CurrentMapId
        {
            get
            {
                return _currentMapId;
            }
            set
            {
                _currentMapId = value;
            }
        }

        public MapItem CurrentMapItem
        {
            get
            {
                return _currentMapItem;
            }
            set
            {
                _currentMapItem = value;
            }
        }

        #endregion

        #region MONOBEHAVIOUR FUNCS
        /// <summary>
        /// Caches the singletons and wires the enemy info button. OnEnable relies on _heroManager,
        /// _creepDatabaseManager, _inventoryManager and eventDispatcher having been set here.
        /// </summary>
        private void Awake()
        {
            staminaNeed = Singleton<GameConfigManager>.Instance.GetValue().ENTER_MAP_STAMINA_COST;
            _mapDatabaseManager = Singleton<DatabaseManager>.Instance.MapDatabaseManager;
            _heroManager = Singleton<HeroManager>.Instance;
            _inventoryManager = Singleton<InventoryManager>.Instance;
            _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            _playerManager = Singleton<PlayerManager>.Instance;
            _creepDatabaseManager = Singleton<DatabaseManager>.Instance.CreepDatabaseManager;
            itemDatabaseManager = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;

            eventDispatcher = Singleton<EventDispatcher>.Instance;
            showEnemyInfoButton.onClick.AddListener(
                () =>
                {
                    enemyPanelRectTransform.gameObject.SetActive(true);
                    EventDispatcherPortal.ShowUIWithCoverEvent(enemyPanelRectTransform, true, true);
                    enemyInfoPanel = enemyPanelRectTransform.GetComponent<EnemyInfoPanelUiHandler>();
                    // delay one frame to check if Height is correct calculated
                    Observable.TimerFrame(1).Subscribe(l =>
                    {
                        // CurrentMapItem is read when the one-frame timer fires, not at the moment
                        // the button was pressed.
                        enemyInfoPanel.RefreshUi(CurrentMapItem);
                    });

                });
        }


        /// <summary>
        /// Rebuilds the ally team on every enable. With auto-replay on, the loop toggle is forced
        /// on and the countdown starts, and the function label is hidden. The close event and
        /// back-press handlers are registered on each enable.
        /// </summary>
        private void OnEnable()
        {
            RefreshMyTeam();
            if (_gameplayParameters.isAutoReplayLoop)
            {
                toggleLoop.isOn = true;
                // The saved enumerator lets StopCountDownStartGame stop it. A non-null value also
                // lets OnBtnStartClicked go straight to loading instead of opening the settings
                // panel.
                countDownStartCoroutine = DoCountDownAutoStart();
                StartCoroutine(countDownStartCoroutine);
                textToggleNameFunc.gameObject.SetActive(false);
            }
            else
            {
                textToggleNameFunc.gameObject.SetActive(true);
            }


            eventDispatcher.AddListener<ClosePreparePanelEvent>(HandlerClosePanel);
            ApplicationHandler.AddBackPressListenner(OnBtnCLoseClicked, this.gameObject);


        }
        /// <summary>
        /// Removes the close event listener added in OnEnable so repeated enables do not add the
        /// handler twice.
        /// </summary>
        private void OnDisable()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<ClosePreparePanelEvent>(HandlerClosePanel);
            }
        }
        #endregion



        #region COUNTDOWN TIMER
        /// <summary>
        /// Set when the countdown starts and cleared only by StopCountDownStartGame. It therefore
        /// stays set after the countdown finishes and calls start.
        /// </summary>
        IEnumerator countDownStartCoroutine;


        /// <summary>
        /// Shows 3, 2, 1 and then starts the map. The first number appears for 0.1 s, then each
        /// number holds 0.9 s, so start is called about 0.1 + 3 × 0.9 = 2.8 s after the coroutine
        /// begins.
        /// </summary>
        IEnumerator DoCountDownAutoStart()
        {
            textSecondCountDown.gameObject.SetActive(true);
            int sec = 3;
            textSecondCountDown.text = CommonStaticFields.NumberToString(sec);
            yield return CommonStaticFields.WaitForSeconds(0.1f);
            while (sec > 0)
            {
                textSecondCountDown.text = CommonStaticFields.NumberToString(sec);
                yield return CommonStaticFields.WaitForSeconds(0.9f);
                sec--;
            }
            // start game 
            OnBtnStartClicked();

        }



        /// <summary>
        /// Turns auto-replay off in both the shared parameters and the toggle, and stops a saved
        /// countdown. The countdown text and function label are swapped back only when a countdown
        /// was saved.
        /// </summary>
        private void StopCountDownStartGame()
        {
            _gameplayParameters.isAutoReplayLoop = false;
            toggleLoop.isOn = false;
            if ( countDownStartCoroutine != null)
            {
                StopCoroutine(countDownStartCoroutine);
                countDownStartCoroutine = null;
                
                textSecondCountDown.gameObject.SetActive(false);
                textToggleNameFunc.gameObject.SetActive(true);
            }
        }
        #endregion




        /// <summary>
        /// Reloads everything that depends on _currentMapId: label, navigation buttons, star
        /// rewards and enemy team. The map database is fetched here if it is still null, so a
        /// refresh can run before Awake has cached it.
        /// </summary>
        public void RefreshUi()
        {
            if (_mapDatabaseManager == null)
            {
                _mapDatabaseManager = Singleton<DatabaseManager>.Instance.MapDatabaseManager;
            }

            _currentMapItem = _mapDatabaseManager.GetMapItem(_currentMapId);

            if (_currentMapItem == null)
            {
                return;
            }
            int mapID = _currentMapItem.MapId;
            int stageID = _mapDatabaseManager.GetStageByMapId(_currentMapId);
            _currentStar = _mapDatabaseManager.GetStar(mapID);
            // Stage and in-stage indices are zero-based and shown one-based; stage 0, map 2
            // displays as 1-3.
            _textMap.text = string.Format("{0}-{1}", stageID + 1, _mapDatabaseManager.GetMapIdInStage(mapID) + 1);

            int nextMapId = _mapDatabaseManager.GetNextMapId(mapID, false);
            int previousMapId = _mapDatabaseManager.GetPreviousMapId(mapID, true);
            int previousMapStar = _mapDatabaseManager.GetStar(previousMapId);
            bool isLastMap = _mapDatabaseManager.IsLastMap(mapID);

            // Next is enabled only when a next map exists, this map has at least one star and it
            // is not the last map. A map with zero stars therefore blocks moving forward.
            _btnNextMap.interactable = (nextMapId != -1)  && ( _currentStar > 0 && !isLastMap);
            // Previous needs a map id above 0, an existing previous map, and at least one star on
            // that previous map.
            _btnPreMap.interactable = (_currentMapId > 0 &&
                                       previousMapId != -1) && previousMapStar > 0;

            List<int> LstItemReward = _currentMapItem.ItemStarReward;
            List<int> LstItemValueReward = _currentMapItem.ItemValueStarReward;
            List<Sprite> LstItemIconReward = new List<Sprite>();
            // Each star reward id is used directly as a key into AllItemVisual, so every id must
            // be present there or the lookup fails.
            for (int i = 0; i < LstItemReward.Count; i++)
            {
                LstItemIconReward.Add(itemDatabaseManager.AllItemVisual[LstItemReward[i]].Icon);
            }
            _starMapManager.RefreshUi(_currentStar, LstItemIconReward, LstItemValueReward);

            RefreshEnemyTeam();

        }

        /// <summary>
        /// Writes the battle setup for the current map into _gameplayParameters. This covers three
        /// star rewards, one random card from each of three reward themes, the win and lose
        /// rewards, experience, mode, star level, map id and stage background. It needs
        /// _currentMapItem already loaded by RefreshUi.
        /// </summary>
        private void PrepareGameplayData()
        {
            if (_mapDatabaseManager == null)
            {
                _mapDatabaseManager = Singleton<DatabaseManager>.Instance.MapDatabaseManager;
            }


            int mapID = _currentMapItem.MapId;
            int stageID = _mapDatabaseManager.GetStageByMapId(mapID);
            _gameplayParameters.ResetListReward();
            List<int> LstItemReward = _currentMapItem.ListItemReward;
            System.Random randomIndex = new System.Random();
            int index = randomIndex.Next(0, LstItemReward.Count);
            int rewardId = LstItemReward[index];
            List<int> LstItemStarReward = _currentMapItem.ItemStarReward;
            List<int> LstItemValueReward = _currentMapItem.ItemValueStarReward;
            _gameplayParameters.ListStarReward = new List<RewardAndGiftStruct>(0);
            // Exactly three star rewards are copied, so ItemStarReward and ItemValueStarReward
            // must each hold at least three entries.
            for (int i = 0; i < 3; i++)
            {
                rewardId = LstItemStarReward[i];
                _gameplayParameters.ListStarReward.Add(new RewardAndGiftStruct() { rewardID = rewardId, rewardValue = LstItemValueReward[i] });
            }

            List<RandomReward> themeCardList1 = _currentMapItem.ListReward1.ItemList;
            int rateTheme1 = _currentMapItem.ListReward1.Rate;
            List<RandomReward> themeCardList2 = _currentMapItem.ListReward2.ItemList;
            int rateTheme2 = _currentMapItem.ListReward2.Rate;
            List<RandomReward> themeCardList3 = _currentMapItem.ListReward3.ItemList;
            int rateTheme3 = _currentMapItem.ListReward3.Rate;
            _gameplayParameters.ListCardReward = new List<CardReward>();


            CardReward temp;
            temp = new CardReward();
            // The int overload of UnityEngine.Random.Range excludes the upper bound, so any index
            // from 0 to Count − 1 can be picked. An empty theme list makes the index 0 and the
            // lookup throws.
            RandomReward t = themeCardList1[UnityEngine.Random.Range(0, themeCardList1.Count)];
            temp.rewardID = t.ItemId;
            temp.rate = rateTheme1;
            temp.rewardCount = t.ItemValue;
            _gameplayParameters.ListCardReward.Add(temp);

            RandomReward t2 = themeCardList2[UnityEngine.Random.Range(0, themeCardList2.Count)];
            temp.rewardID = t2.ItemId;
            temp.rate = rateTheme2;
            temp.rewardCount = t2.ItemValue;
            _gameplayParameters.ListCardReward.Add(temp);

            RandomReward t3 = themeCardList3[UnityEngine.Random.Range(0, themeCardList3.Count)];
            temp.rewardID = t3.ItemId;
            temp.rate = rateTheme3;
            temp.rewardCount = t3.ItemValue;
            _gameplayParameters.ListCardReward.Add(temp);

            // The win reward value is the configured gold for this stage and map pair.
            int goldReward = Singleton<GameConfigManager>.Instance.GetGoldReward(stageID, mapID);
            RewardAndGiftStruct tempReward;
            tempReward = new RewardAndGiftStruct();
            tempReward.rewardID = 195;
            tempReward.rewardValue = goldReward;
            _gameplayParameters.AddWinReward(tempReward);

            // The lose reward value is the stamina entry cost, read again from config rather than
            // from staminaNeed.
            tempReward = new RewardAndGiftStruct();
            tempReward.rewardID = 197;
            tempReward.rewardValue = Singleton<GameConfigManager>.Instance.GetValue().ENTER_MAP_STAMINA_COST;
            _gameplayParameters.AddLoseReward(tempReward);

            int expReward = Singleton<GameConfigManager>.Instance.GetExpReward(stageID, mapID);

            _gameplayParameters.ExpCampainBonus = expReward;

            _gameplayParameters.GameMode = GameMode.Campaign;
            _gameplayParameters.StarLevel = _currentStar;
            _gameplayParameters.MapID = mapID;

            // The background is chosen per stage, so all maps in a stage share it.
            _gameplayParameters.gameplayBackground = _mapDatabaseManager.GetBackground(stageID);
        }

        /// <summary>
        /// Rebuilds the ally party and creep slots from the player's current team. Index 0 is read
        /// first, so the hero team must not be empty. Hero data and the hero visual are set only
        /// when the team holds exactly one hero.
        /// </summary>
        private void RefreshMyTeam()
        {
            List<HeroId> teamList = _heroManager.ListHeroInTeam;
            HeroId id = teamList[0];
            partyAllyData.listHeroes = new List<HeroUnitData>();
            partyAllyData.listCreeps = new List<CreepUnitData>();



            if (teamList.Count == 1)
            {
                HeroVisual heroVisual = _heroDatabaseManager.HeroVisualsDataBase[id];
                HeroUnitData heroUnit;
                BaseHero hero = _heroManager.GetHero(id);

                // The hero's items are refreshed from inventory before the item bonus is added
                // below, so the stats include what the hero currently has equipped.
                hero.HeroItems =
                    _inventoryManager.GetHeroItems(id).Values.ToList();
                HeroAttribute attribute = hero.GetHeroBaseAttribute(1) + hero.GetAttributeItemBouns();
                heroUnit = new HeroUnitData
                {
                    HeroID = id,
                    BaseStats = attribute.GetCharacterBaseStats(),
                    LevelSkills = hero.SkillLevel.ToList()
                };
                partyAllyData.listHeroes.Add(heroUnit);

                _allyHeroVisual.OwnHero = true;
                _allyHeroVisual.Hero = hero;
            }


            List<CreepId> lsCreepID = _creepDatabaseManager.PlayerCreepData.TeamList;
            // Loops over the UI slots, not the team list. A None entry clears its slot and adds no
            // creep data, so listCreeps can end up shorter than the slot count; with three slots
            // and one None, two creeps are added.
            for (int i = 0; i < _allyTeamCreep.Count; i++)
            {
                CreepId creepId = lsCreepID[i];
                if (creepId == CreepId.None)
                {
                    _allyTeamCreep[i].ClearVisual();
                    _allyTeamCreep[i].CreepId = CreepId.None;
                    continue;
                }
                CreepVisual visual = _creepDatabaseManager.CreepVisualList[creepId];
                BaseCreepModel creepBase;
                creepBase = _creepDatabaseManager.GetCreep(creepId);
                _allyTeamCreep[i].IsSelected = false;
                _allyTeamCreep[i].SetVisual(creepBase, visual);

                CreepUnitData cUnit = GetCreepUnitData(visual, creepBase);
                partyAllyData.listCreeps.Add(cUnit);
            }
        }


        /// <summary>
        /// Builds battle data for one creep, ally or enemy. Spawn count, cooldown, energy cost and
        /// level come from the creep, the avatar from its visual, and base stats from the creep
        /// database's attribute for that creep.
        /// </summary>
        private CreepUnitData GetCreepUnitData(CreepVisual creepVisual, BaseCreepModel creep)
        {
            CreepUnitData cUnit;
            cUnit = new CreepUnitData();
            cUnit.CreepId = creep.CreepId;
            cUnit.CountPerWave = creep.NumberCreepPerWave;
            cUnit.CooldownTime = creep.ColddownTime;
            cUnit.EnergyToCall = creep.EnergyCost;
            cUnit.CreepLevel = creep.CreepLevel;
            cUnit.creepAvatar = creepVisual.Icon;

            CharacterBaseStats stats = _creepDatabaseManager.GetCreepAttribute(creep).GetCharacterBaseStats();
            cUnit.BaseStats = stats;
            return cUnit;
        }

        /// <summary>
        /// Rebuilds the enemy party from the current map item. Hero slots past the map's hero count
        /// are hidden: with three visuals and one map hero, slot 0 is filled and slots 1 and 2 are
        /// switched off.
        /// </summary>
        private void RefreshEnemyTeam()
        {
            partyEnemyData.listHeroes = new List<HeroUnitData>();
            partyEnemyData.listCreeps = new List<CreepUnitData>();

            int numberEnemyHero = _currentMapItem.HeroList.Count;

            for (int i = 0; i < _enemyHeroVisual.Length; i++)
            {
                enemyHeroSlot[i].SetActive(i < numberEnemyHero);
                if (i >= numberEnemyHero)
                {
                    continue;
                }
                HeroDataInMap heroData = _currentMapItem.HeroList[i];
                BaseHero hero = _heroDatabaseManager.GetHero(
                    heroData.Id,
                    heroData.HeroStar,
                    heroData.HeroLevel,
                    itemDatabaseManager.GetItemList(heroData.HeroItem.ToArray()),heroData.HeroSkillLevel);

                // Enemy heroes take their base attribute from the map's MultiplyFactor, where the
                // ally side passes 1, and then add their item bonuses.
                HeroAttribute attribute = hero.GetHeroBaseAttribute(_currentMapItem.MultiplyFactor) +
                                          hero.GetAttributeItemBouns();

                HeroVisual heroVisual = _heroDatabaseManager.HeroVisualsDataBase[heroData.Id];
                HeroUnitData heroUnit;
                heroUnit = new HeroUnitData();
                heroUnit.HeroID = heroData.Id;
                heroUnit.BaseStats = attribute.GetCharacterBaseStats();
                heroUnit.LevelSkills = hero.SkillLevel.ToList();
                partyEnemyData.listHeroes.Add(heroUnit);

                _enemyHeroVisual[i].OwnHero = false;
                _enemyHeroVisual[i].Hero = hero;
            }
            List<CreepId> lsCreepID = _currentMapItem.ListCreep;
            // Loops over the map's creep list, so _enemyTeamCreep and CreepLevel must be at least
            // that long. Slots past the list's length are not touched here.
            for (int i = 0; i < lsCreepID.Count; i++)
            {
                CreepId creepId = lsCreepID[i];
                if (creepId == CreepId.None)
                {
                    _enemyTeamCreep[i].ClearVisual();
                    _enemyTeamCreep[i].CreepId = CreepId.None;

                    continue;
                }
                CreepVisual visual = _creepDatabaseManager.CreepVisualList[creepId];
                // Each creep's level comes from CreepLevel at the same index as the creep id.
                BaseCreepModel creepBase = _creepDatabaseManager.GetCreep(creepId, _currentMapItem.CreepLevel[i]);
                _enemyTeamCreep[i].IsSelected = false;
                _enemyTeamCreep[i].SetVisual(creepBase, visual, false, true);
                partyEnemyData.listCreeps.Add(GetCreepUnitData(visual, creepBase));

            }

        }

        /// <summary>
        /// Despawns the container's spawned children, then spawns the hero prefab from its path
        /// under it at the local origin with the visual's scale.
        /// </summary>
        private void ShowHeroVisual(HeroVisual heroVisual, Transform container)
        {
            TrashMan.DespawnAllChild(container);
            GameObject heroSkin = TrashMan.spawn(heroVisual.heroPrefabPath);
            heroSkin.transform.parent = container;
            heroSkin.transform.localPosition = new Vector3(0, 0, 0f);
            heroSkin.transform.localScale = heroVisual.Scale;
        }

        #region PUBLIC METHODS
        /// <summary>
        /// Cancels auto-start, moves to the next map id, refreshes the panel and then dispatches
        /// ChangeMapEvent with the new id.
        /// </summary>
        public void OnBtnNextClicked()
        {
            StopCountDownStartGame();
            _currentMapId = _mapDatabaseManager.GetNextMapId(_currentMapId, true);
            RefreshUi();
            eventDispatcher.Dispatch(new ChangeMapEvent(_currentMapId));


        }

        /// <summary>
        /// Cancels auto-start and hides this panel through the cover event. It is also the
        /// back-press handler registered in OnEnable.
        /// </summary>
        public void OnBtnCLoseClicked()
        {
            StopCountDownStartGame();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true));
        }

        /// <summary>
        /// Same flow as next, but uses the previous map id.
        /// </summary>
        public void OnBtnPrevClicked()
        {
            StopCountDownStartGame();
            _currentMapId = _mapDatabaseManager.GetPreviousMapId(_currentMapId, true);
            RefreshUi();
            eventDispatcher.Dispatch(new ChangeMapEvent(_currentMapId));
        }

        /// <summary>
        /// Stamina is checked first and nothing happens if it is short. If auto-replay is on but no
        /// countdown is saved, the settings panel opens instead of loading; this happens when the
        /// loop was switched on after the panel opened. A countdown-driven start goes straight to
        /// LoadCampain.
        /// </summary>
        public void OnBtnStartClicked()
        {
            if (!_playerManager.IsValueVaild(PlayerResourceType.Stamina, staminaNeed,true))
            {
                return;
            }

            if (_gameplayParameters.isAutoReplayLoop && countDownStartCoroutine == null)
            {
                OpenAutoPlaySettingPanel();
                return;
            }
            LoadCampain();


        }

        /// <summary>
        /// Each screen button opens a main menu screen with HidePanel as its callback, cancels
        /// auto-start and records the current stage and map id in StackSceneManager.
        /// </summary>
        public void OnBtnInventoryClicked()
        {
            eventDispatcher.Dispatch(new ShowMainMenuScreenEvent(ScreenMainMenu.Inventory, HidePanel));
            StopCountDownStartGame();
            StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(_mapDatabaseManager.GetStageByMapId(_currentMapId), _currentMapId);
        }

        public void OnBtnCreepScreenClicked()
        {
            eventDispatcher.Dispatch(new ShowMainMenuScreenEvent(ScreenMainMenu.Creep, HidePanel));
            StopCountDownStartGame();
            StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(_mapDatabaseManager.GetStageByMapId(_currentMapId), _currentMapId);
        }


        public void OnBtnSummonScreenClicked()
        {
            eventDispatcher.Dispatch(new ShowMainMenuScreenEvent(ScreenMainMenu.Summon, HidePanel));
            StopCountDownStartGame();
            StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(_mapDatabaseManager.GetStageByMapId(_currentMapId), _currentMapId);
        }


        public void OnBtnOpenCraftClicked()
        {
            eventDispatcher.Dispatch(new ShowMainMenuScreenEvent(ScreenMainMenu.Craft, HidePanel));
            StopCountDownStartGame();
            StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(_mapDatabaseManager.GetStageByMapId(_currentMapId), _currentMapId);
        }

        public void OnBtnStoreClicked()
        {
            eventDispatcher.Dispatch(new ShowMainMenuScreenEvent(ScreenMainMenu.Shop, HidePanel));
            StopCountDownStartGame();
            StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(_mapDatabaseManager.GetStageByMapId(_currentMapId), _currentMapId);

        }

        /// <summary>
        /// Hides this panel with the same cover event the close button uses.
        /// </summary>
        void HidePanel()
        {
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true));
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Start pressed from the auto-play settings panel. The stop-on-full-inventory setting is
        /// honoured first, but LoadCampain then checks for a full inventory again whatever that
        /// setting is.
        /// </summary>
        public void OnStartOnSettingPanel()
        {
            if (GameSettingManager.isStopOnInventoryFull && _inventoryManager.IsInventoryFull(1, false))
            {
                eventDispatcher.Dispatch(new OpenPopupFullInventoryEvent());
                return;
            }
            LoadCampain();
        }
        /// <summary>
        /// Stops with the full-inventory popup if the inventory check fails. Otherwise it rolls
        /// rewards, logs the selected spell and loads the Gameplay scene. Stamina is not handled
        /// here but in the load callback.
        /// </summary>
        public void LoadCampain()
        {
            if (_inventoryManager.IsInventoryFull(1, false))
            {
                eventDispatcher.Dispatch(new OpenPopupFullInventoryEvent());
                return;
            }

            PrepareGameplayData();
            AnalyticsManager.LogSelectSpellEvent((int)_gameplayParameters.SpellType);
            StackSceneManager.Instance.LoadScene("Gameplay", true, true, DoStuffOnLoadCampain);
        }

        /// <summary>
        /// Callback given to LoadScene. It passes the negated stamina cost to ConsumeResourceValue,
        /// hides the panel, records the map info and marks the map as entered. Currency totals are
        /// logged only when EnterMap reports this as a new map.
        /// </summary>
        private void DoStuffOnLoadCampain()
        {
            _playerManager.ConsumeResourceValue(PlayerResourceType.Stamina, -staminaNeed,true);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true));
            StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(_mapDatabaseManager.GetStageByMapId(_currentMapId), _currentMapId);

            bool isNewMap = false;
            _mapDatabaseManager.EnterMap(_currentMapId, out isNewMap);
            if (isNewMap)
            {
                int goldEarned = _playerManager.TotalResourceEarned(PlayerResourceType.Gold);
                int gemEarned = _playerManager.TotalResourceEarned(PlayerResourceType.Gem);
                int powerEarned = _playerManager.TotalResourceEarned(PlayerResourceType.Power);
                int stEarned = _playerManager.TotalResourceEarned(PlayerResourceType.Stamina);

                int goldUsed = _playerManager.TotalResourceUsed(PlayerResourceType.Gold);
                int gemUsed = _playerManager.TotalResourceUsed(PlayerResourceType.Gem);
                int stUsed = _playerManager.TotalResourceUsed(PlayerResourceType.Stamina);
                int powerUsed = _playerManager.TotalResourceUsed(PlayerResourceType.Power);

                AnalyticsManager.LogCurrency(_currentMapId, goldEarned, gemEarned, stEarned, powerEarned,
                    goldUsed, gemUsed, stUsed, powerUsed);
            }
        }

        /// <summary>
        /// Handles ClosePreparePanelEvent by hiding the panel and recording map info. Unlike the
        /// close button, it does not stop the countdown.
        /// </summary>
        void HandlerClosePanel(ClosePreparePanelEvent @event)
        {
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true));
            StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(_mapDatabaseManager.GetStageByMapId(_currentMapId), _currentMapId);
        }

        void OpenAutoPlaySettingPanel()
        {
            settingPanelRect.gameObject.SetActive(true);
        }



        /// <summary>
        /// Hides the panel that OpenAutoPlaySettingPanel shows.
        /// </summary>
        public void CloseAutoPlaySettingPanel()
        {
            settingPanelRect.gameObject.SetActive(false);
        }
        /// <summary>
        /// Mirrors the loop toggle into the shared parameters. Turning it on also sets
        /// isAutoOnStart to true, and turning it off cancels any countdown. isAutoOnStart is not
        /// cleared here.
        /// </summary>
        public void ToggleAutoLoop()
        {
            _gameplayParameters.isAutoReplayLoop = toggleLoop.isOn;
            if (toggleLoop.isOn == true )
            {
                _gameplayParameters.isAutoOnStart = toggleLoop.isOn; 
            }
            if (toggleLoop.isOn == false)
            {
                StopCountDownStartGame();
            }
        }
        #endregion




    }
}
