/*
 * Runs the boss selection screen for world, daily and event bosses; the chapter boss cases do
 * nothing. OnEnable reads the chosen boss type and subscribes to icon clicks, daily boss resets
 * and cloud request completions. SetupScene then sets up the panels, the stamina cost display, the
 * boss model and the buttons. _bossModel and _currentBossId are shared state: icon clicks change
 * them, and later steps use _currentBossId as an index into the per-boss data lists. When Start
 * passes its checks, the entry cost is paid, party and gameplay data are built, and the Gameplay
 * scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.BossSystem.Data;
using BossSystem.Data;
using Common.UI.Popup;
using Common.Utilities;
using CommonComponents.Managers;
using CommonComponents.UiControler;
using Database;
using Gameplay;
using GameConfigs;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events;
using GameEvent.Events.Boss;
using GameEvent.Events.Popup;
using DradaNo.Base;
using DradaNo.SubEvents.NoelBoss.Logics;
using Hero.Manager;
using Inventory.LogicManger;
using Managers.Inventory;
using PlayerData;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BossSystem
{
    public class BossSceneManager : MonoBehaviour
    {
        [SerializeField] private GameObject btnBackObject;
        [SerializeField] private GameObject _dailyBossPanel;
        [SerializeField] private GameObject _wBossRankPanel;
        [SerializeField] private Transform _bossVisualSlot;
        [SerializeField] private GameObject _dailyBossInfoPanel;
        [SerializeField] private GameObject _pickTeamPanel;
        [SerializeField] private Text _textBossMode;

        [Space(10)]
        [SerializeField] private Button _btnStart;
        [SerializeField] private Button _btnResetBoss;
        [SerializeField] private Text textGemResetBoss;

        [Space(10)] 
        [SerializeField] private PartyDataGameplay _allyParty ;
        [SerializeField] private PartyDataGameplay _enemyPartys ;
        [SerializeField] private GameplayParameters _gameplayParameters;

        [Space(10)] 
        [SerializeField] private WBossStaminaUi _wBossStaminaUi;

        [Space(10)] 
        [SerializeField] private Sprite sprPower;
        [SerializeField] private Sprite sprWbossPower;
        [SerializeField] private Text textStaminaValue;
        [SerializeField] private Image iconStamina;


        private BossSceneManager _instance;
        private PlayerManager _playerManager;
        [SerializeField] private BossType _bossType;

        private BossModel _bossModel;
        private BossDatabaseManager _bossDatabaseManager;

        public BossDatabaseManager BossDatabaseManager
        {
            // Every read through this property runs the daily reset and world boss attack checks.
            // Code that uses _bossDatabaseManager directly skips those checks and relies on the
            // field having been filled by an earlier property read; SetUpBoss does this during
            // SetupScene.
            get
            {
                if(_bossDatabaseManager==null)
                    _bossDatabaseManager = Singleton<DatabaseManager>.Instance.BossDatabaseManager;
                _bossDatabaseManager.CheckAndResetDailyBoss();
                _bossDatabaseManager.CheckWBossAtkChange();
                return _bossDatabaseManager;
            }
            set { _bossDatabaseManager = value; }
        }

        private HeroDatabaseManager _heroDatabaseManager;
        private HeroManager _heroManager;
        private EventDispatcher _eventDispatcher;
        private ItemDatabaseManager _itemdsDatabaseManager;
        private GameSingleton gameSingleton;
        [SerializeField] private GameObject testTools;
        
        private void Awake() {
            _instance = this;
            _eventDispatcher = Singleton<EventDispatcher>.Instance;
            _itemdsDatabaseManager = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
            _heroManager = Singleton<HeroManager>.Instance;
            _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            _playerManager = Singleton<PlayerManager>.Instance;
            gameSingleton = GameSingleton.Instance;
            if (testTools!=null) testTools.SetActive(GameSingleton.Instance.EnableTestTools);
        }

        

        private void OnEnable() {
            _eventDispatcher.AddListener<DailyBossIconClicked>(OnBossIconClicked);
            _eventDispatcher.AddListener<RefreshDailyBossDataEvent>(OnResetDailyBoss);
            // Any completed cloud request re-runs CheckButton, so the world boss Start button
            // follows the cloud's turns-left count.
            gameSingleton.CloudDataManager.onClientRequestCompleted += OnClientRequestCompleted;
            // The type is read on every enable, so the same screen can be reused for a different
            // boss type.
            _bossType = StackSceneManager.Instance.BossTypeSelected;
            SetupScene();
            ApplicationHandler.AddBackPressListenner(() => {
                btnBackObject.GetComponent<ButtonBack>().BackToLastScene();
            },btnBackObject);
        }

        private void OnClientRequestCompleted(Services.ClientRequest arg1, bool arg2) {
            CheckButton();
        }

        private void OnDisable() {
            if (_eventDispatcher != null) {
                _eventDispatcher.RemoveListener<DailyBossIconClicked>(OnBossIconClicked);
                _eventDispatcher.RemoveListener<RefreshDailyBossDataEvent>(OnResetDailyBoss);
            }
            gameSingleton.CloudDataManager.onClientRequestCompleted -= OnClientRequestCompleted;
        }


        private void OnDestroy() {
            if (_instance != null) _instance = null;
        }


        private void SetupScene() {
            // The daily panels show for every type except the world boss, including event bosses.
            _dailyBossPanel.SetActive(_bossType!=BossType.WorldBoss);
            _dailyBossInfoPanel.SetActive(_bossType!=BossType.WorldBoss);
            _wBossRankPanel.SetActive(_bossType==BossType.WorldBoss);
            _wBossStaminaUi.gameObject.SetActive(_bossType==BossType.WorldBoss);
            switch (_bossType) {
                case BossType.WorldBoss:
                    iconStamina.sprite = sprWbossPower;
                    // The world boss shows a cost of 1, which matches the single attack chance
                    // that DoStuffOnLoadScene removes.
                    textStaminaValue.text = CommonStaticFields.NumberToString(1);
                    break;
                case BossType.DailyBoss:
                    iconStamina.sprite = sprPower;
                    int staminaCost = Singleton<GameConfigManager>.Instance.Config.ENTER_BOSS_COST;
                    textStaminaValue.text = CommonStaticFields.NumberToString(staminaCost);
                    break;
                case BossType.ChapterBoss:
                    break;
                case BossType.Event:
                    iconStamina.sprite = sprPower;
                    textStaminaValue.text = CommonStaticFields.NumberToString(Singleton<GameConfigManager>.Instance.Config.ENTER_BOSS_COST);
                    if (Singleton<BRITERENEventManager>.Instance.IsEventActive(GameEventId.Cristmas)) {
                        Singleton<NoelBossManager>.Instance.CheckEventBossResetTime();
                    }
                    break;
            }
            // Resizes the image to the newly assigned sprite.
            iconStamina.SetNativeSize();
            System.DateTime now = new System.DateTime(System.DateTime.Now.Ticks);
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so adding 1 gives values 1 to 7. For
            // example, Wednesday (3) becomes the BossId whose value is 4.
            var weekDay = (BossId) (((int)now.DayOfWeek)+1);
            SetUpBoss(weekDay);
            switch (_bossType) {
                case BossType.WorldBoss:
                    _textBossMode.text = "World Boss";
                    break;
                case BossType.DailyBoss:
                    _textBossMode.text = "Daily Boss";
                    break;
                case BossType.ChapterBoss:
                    break;
                case BossType.Event:
                    _textBossMode.text = "Valentine";
                    break;
            }
            // The gem price shown on the reset button is the same value ForceResetBoss checks and
            // charges.
            textGemResetBoss.text = Singleton<GameConfigManager>.Instance.GetValue().GEM_RESET_DAILYBOSS+"";
            CheckButton();
        }

        public void SetUpBoss(BossId bossId) {
            // The position is restored from the saved last boss, so the screen reopens on the same
            // slot, for both daily and event bosses.
            _currentBossId = BossDatabaseManager.BossData.LastBossId;
            switch (_bossType) {
                case BossType.WorldBoss:
                    _bossModel = BossDatabaseManager.GetWorldBoss();
                    break;
                case BossType.DailyBoss:
                    // The weekday selects the daily boss set, and the position selects the boss
                    // inside it.
                    _bossModel = BossDatabaseManager.GetDailyBoss(bossId)[_currentBossId];
                    break;
                case BossType.ChapterBoss:
                    break;
                case BossType.Event:
                    _bossModel = BossDatabaseManager.GetBossEvent(_currentBossId);
                    break;
            }


            // The ChapterBoss case leaves _bossModel unchanged, so this uses whichever model was
            // set before.
            var bossVisual = BossDatabaseManager.BossVisuals[_bossModel.BossId];

            // Old models are despawned before spawning, so the slot holds only one boss.
            TrashMan.DespawnAllChild(_bossVisualSlot);
            GameObject hero = TrashMan.spawn(BossDatabaseManager.GetBossPrefabPath(_bossModel.BossId, true));
            // Parenting with false keeps local values; position and scale are then set explicitly
            // from the boss's visual data.
            hero.transform.SetParent(_bossVisualSlot,false);
            hero.transform.localPosition = new Vector3(0,0,0);
            hero.transform.localScale = bossVisual.Scale;
            if(_bossType!=BossType.WorldBoss){
                // Non-world bosses get this rotation; the world boss keeps the prefab's own
                // rotation.
                hero.transform.rotation = new Quaternion(0,180,0,1);
            }
        }

        public void OpenPickTeamPanel() {
            _pickTeamPanel.SetActive(true);
        }


        /// <summary>
        /// Rebuilds the ally party from the Boss team, skipping None slots. Each hero's stats are
        /// its base attributes plus its item bonus, and its skill levels are copied into a new
        /// list.
        /// </summary>
        private void RefreshAllyPartyData() {
            List<Hero.Data.HeroId> team = _heroDatabaseManager.PlayerHeroData.GetTeam(Hero.Manager.TeamId.Boss);

            // A new list is made on every call, so heroes from an earlier run do not pile up.
            _allyParty.listHeroes = new List<HeroUnitData>();

            foreach (var id in team) {
                if(id==Hero.Data.HeroId.None) continue;
                var hero =_heroManager.GetHero(id);
                // Equipped items are refreshed from the inventory before the attribute reads
                // below.
                hero.HeroItems = Singleton<Managers.Inventory.InventoryManager>.Instance.GetHeroItems(id).Values.ToList();
                var heroVisual = _heroDatabaseManager.HeroVisualsDataBase[id];
                var baseAtt = hero.GetHeroBaseAttribute();
                var bonsAtt = hero.GetAttributeItemBouns();
                var allAtt = baseAtt + bonsAtt;

                var heroData = new HeroUnitData();
                heroData.HeroID = id;
                heroData.BaseStats = allAtt.GetCharacterBaseStats();
                heroData.LevelSkills = hero.SkillLevel.ToList();

                _allyParty.listHeroes.Add(heroData);
            }
        }

        /// <summary>
        /// The enemy party is a single unit made from the selected boss, with EffectReduction set
        /// to 1.
        /// </summary>
        private void RefreshBossParty() {
            _enemyPartys.listHeroes = new List<HeroUnitData>();
            var boss = new HeroUnitData();
            boss.BossID = _bossModel.BossId;
            boss.BaseStats = _bossModel.Attribute.GetCharacterBaseStats();
            // The stats are read into a local, changed and written back, so the change reaches
            // boss.BaseStats even if the property returns a copy.
            var baseStats = boss.BaseStats;
            baseStats.EffectReduction = 1;
            boss.BaseStats = baseStats;
            _enemyPartys.listHeroes.Add(boss);
        }

        private int _currentBossId;

        private void PrepareGameplayData() {
            // Rewards from an earlier fight are cleared before new ones are rolled.
            _gameplayParameters.ResetListReward();


            switch (_bossType) {
                case BossType.WorldBoss:
                    _gameplayParameters.GameMode = GameMode.WorldBoss;
                    break;
                case BossType.DailyBoss:
                    _gameplayParameters.GameMode = GameMode.DailyBoss;
                    break;
                case BossType.ChapterBoss:
                    break;
                case BossType.Event:
                    _gameplayParameters.GameMode = GameMode.Event;
                    break;
            }

            var bossVisual = BossDatabaseManager.BossVisuals[_bossModel.BossId];
            _gameplayParameters.gameplayBackground = bossVisual.gameplayBackground;
            //assign reward
            var giftHolder = new RewardAndGiftStruct();
            List<RewardWithRandomValue> list = new List<RewardWithRandomValue>();
            // give reward
            switch (_bossType) {
                case BossType.WorldBoss:

                    break;
                case BossType.DailyBoss:
                    // Passes the position, the position plus 3, and that boss's stored current HP.
                    _gameplayParameters.SetBossParameter(_currentBossId,_currentBossId+3 , BossDatabaseManager.BossData.DailyBossdDataList[_currentBossId].CurrentHp);
                    // The reward tier is found by Star - 3. For example, a 3-star boss uses entry
                    // 0 and a 5-star boss uses entry 2, so Star is expected to be at least 3.
                    list = _bossDatabaseManager.RewardDatabase.RewardDataList[_bossModel.Star - 3].GetListReward();
                    break;
                case BossType.ChapterBoss:
                    break;
                case BossType.Event:
                    _gameplayParameters.SetBossParameter(_currentBossId,_currentBossId+3 , BossDatabaseManager.BossData.EventBossData[_currentBossId].CurrentHp);

                    list = _bossDatabaseManager.RewardDatabase.EventBossRewardData[_bossModel.Star-3].GetListReward();
                    break;
            }

            // The world and chapter types leave the list empty, so they add no win rewards.
            for (int i = 0; i < list.Count; i++) {
                giftHolder.rewardID = list[i].itemId;
                // Random.Range with int arguments excludes the maximum, so the +1 makes maxValue
                // reachable. For example, min 0 and max 2 gives 0, 1 or 2; a roll of 0 is skipped
                // below.
                giftHolder.rewardValue = UnityEngine.Random.Range(list[i].minValue, list[i].maxValue + 1);
                if (giftHolder.rewardValue > 0) {
                    _gameplayParameters.AddWinReward(giftHolder);
                }
            }
        }

        /// <summary>
        /// Switches the selected boss. The daily case indexes GetDailyBoss() without a weekday
        /// argument. The spawned boss model is not replaced here.
        /// </summary>
        private void OnBossIconClicked(DailyBossIconClicked @event) {
            switch (_bossType) {
                case BossType.WorldBoss:
                    _bossModel = BossDatabaseManager.GetWorldBoss();
                    break;
                case BossType.DailyBoss:
                    _bossModel = BossDatabaseManager.GetDailyBoss()[@event.Position];
                    break;
                case BossType.ChapterBoss:
                    break;
                case BossType.Event:
                    _bossModel = BossDatabaseManager.GetBossEvent(@event.Position);
                    break;
            }

            // This position becomes the index used by CheckButton, PrepareGameplayData and
            // ForceResetBoss.
            _currentBossId = @event.Position;
            RefreshBossParty();
            CheckButton();
        }


        private void OnResetDailyBoss(RefreshDailyBossDataEvent @event) {
            CheckButton();
        }

        /// <summary>
        /// Decides which buttons show. A dead daily boss swaps Start for Reset. A dead event boss
        /// keeps Start visible but disabled and has no reset. The world boss Start is enabled only
        /// while the cloud reports turns left.
        /// </summary>
        private void CheckButton() {
            var dailybossdData = new DailyBossdData();
            bool isBossKilled = false;
            switch (_bossType) {
                case BossType.WorldBoss:
                    _btnResetBoss.gameObject.SetActive(false);
                    _btnStart.gameObject.SetActive(true);
                    _btnStart.interactable = gameSingleton.CloudDataManager.GetWorldBossTurnLeft() > 0;
                    break;
                case BossType.DailyBoss:
                    dailybossdData = _bossDatabaseManager.BossData.DailyBossdDataList[_currentBossId];
                    isBossKilled = dailybossdData.CurrentHp <= 0;
                    _btnStart.gameObject.SetActive(!isBossKilled);
                    _btnResetBoss.gameObject.SetActive(isBossKilled);
                    _btnStart.interactable = true;
                    break;
                case BossType.ChapterBoss:
                    break;
                case BossType.Event:
                    dailybossdData = _bossDatabaseManager.BossData.EventBossData[_currentBossId];
                    isBossKilled = dailybossdData.CurrentHp <= 0;
                    _btnStart.gameObject.SetActive(true);
                    _btnResetBoss.gameObject.SetActive(false);
                    _btnStart.interactable = !isBossKilled;
                    break;
            }
        }

        public void ForceResetBoss() {
            // The gem check and the deduction use the same config value; the deduction passes it
            // negated, the same way stamina is spent. The boss at the current position is reset
            // only if the check passes.
            if (_playerManager.IsValueVaild(PlayerResourceType.Gem,Singleton<GameConfigManager>.Instance.GetValue().GEM_RESET_DAILYBOSS,true)) {
                _playerManager.ConsumeResourceValue(PlayerResourceType.Gem,-Singleton<GameConfigManager>.Instance.GetValue().GEM_RESET_DAILYBOSS,true);
                    _bossDatabaseManager.ForceResetBoss(_currentBossId);
            }
        }

        /// <summary>
        /// Costs are paid and gameplay data is prepared before the Gameplay scene load is
        /// requested. The cloud world boss turn is taken after that request. An unknown type throws
        /// only after the load has started.
        /// </summary>
        public void OnBtnStartClicked() {
            if (IsAvailableToJoin()) {
                DoStuffOnLoadScene();
                StackSceneManager.Instance.LoadScene("Gameplay",true);
                switch (_bossType) {
                    case BossType.WorldBoss:
                        gameSingleton.CloudDataManager.MinusWorldBossTurnLeft();
                        break;
                    case BossType.DailyBoss:
                        break;
                    case BossType.ChapterBoss:
                        break;
                    case BossType.Event:
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        private void DoStuffOnLoadScene() {
            if (_bossType == BossType.WorldBoss) {
                // The world boss spends a local attack chance here, in addition to the cloud turn
                // taken in OnBtnStartClicked.
                _bossDatabaseManager.BossData.WBossData.CurrentChanceAttack--;
            }
            else {
                // Every other type, including event and chapter bosses, pays ENTER_BOSS_COST in
                // Power.
                _playerManager.ConsumeResourceValue(PlayerResourceType.Power,-Singleton<GameConfigManager>.Instance.GetValue().ENTER_BOSS_COST,true);
            }
            // Party data is built before PrepareGameplayData, which also reads _bossModel.
            RefreshAllyPartyData();
            RefreshBossParty();
            PrepareGameplayData();
        }

        /// <summary>
        /// An empty Boss team blocks entry with a message. Otherwise the world boss needs an attack
        /// chance, daily and chapter bosses need enough Power, and event bosses also need
        /// NoelBossManager to be active with the boss available. The final true is reached only by
        /// types outside the listed cases.
        /// </summary>
        private bool IsAvailableToJoin() {
            List<Hero.Data.HeroId> team = _heroDatabaseManager.PlayerHeroData.GetTeam(Hero.Manager.TeamId.Boss);
            if (_heroDatabaseManager.IsEmptyTeam(team)) {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Setup your team before start!"));
                return false;
            }
            else {
                int cost;
                switch (_bossType) {
                    case BossType.WorldBoss:
                        return _bossDatabaseManager.WBossAtkChanceAvailable();
                    case BossType.DailyBoss:
                    case BossType.ChapterBoss:
                        cost = Singleton<GameConfigManager>.Instance.GetValue().ENTER_BOSS_COST;
                        return _playerManager.IsValueVaild(PlayerResourceType.Power, cost, true);
                    case BossType.Event:
                        cost = Singleton<GameConfigManager>.Instance.GetValue().ENTER_BOSS_COST;
                        var noelBossManager = Singleton<NoelBossManager>.Instance;
                        // An inactive event and an unavailable boss show the same message, and
                        // both return false.
                        if (noelBossManager.IsActive()) {
                            if (!noelBossManager.IsBossAvailable()) {
                                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Boss is not available at this time"));
                                return false;
                            }
                            return _playerManager.IsValueVaild(PlayerResourceType.Power, cost, true);
                        }
                        MessageBroker.Default.Publish(new OpenMessagePopupEvent("Boss is not available at this time"));

                        return false;
                }
                return true;
            }
        }
    }
}
