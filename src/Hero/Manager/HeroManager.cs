/*
 * Keeps the player's owned heroes in a map keyed by hero id, loaded from the hero database
 * manager, and adds, merges, levels, stars, skill-upgrades and removes those heroes. Unity calls
 * Awake first, which registers the cloud-restore listener. Start then fetches the database manager
 * and loads the map, so most methods assume Start has run. A typical change checks ownership with
 * IsContainHero, edits the BaseHero in place, dispatches events for the UI and other systems, and
 * then calls SaveData on the database manager. Gold and other upgrade costs go through
 * PlayerManager, and hero fragments go through InventoryManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Hero.Data;
using Common;
using Common.Utilities;
using GameConfigs;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Hero;
using GameEvent.Events.Notification;
using GameEvent.Events.Reward;
using Hero.Data;
using Hero.Models;
using Models.Hero;
using PlayerData;
using UniRx;
using UnityEngine;

using Inventory.Models;
using Managers.Inventory;
using Scene_Main_Menu.Special_Shop.Data;
using GameEvent.Events.Popup;
using Debug = UnityEngine.Debug;
using Database;

namespace Hero.Manager
{
    public class HeroManager : Singleton<HeroManager>
    {

        /// <summary>
        /// DeleteHero stores null instead of removing the key, so a key can exist for a hero that
        /// is no longer owned; IsContainHero checks both the key and the value.
        /// </summary>
        private Dictionary<HeroId, BaseHero> _listHero = new Dictionary<HeroId, BaseHero>(); //hero da dc mo
        /// <summary>
        /// Assigned in Start. The AddHero overloads fetch it themselves if it is still null, but
        /// the other methods use it directly.
        /// </summary>
        private HeroDatabaseManager _heroDatabaseManager;

        private EventDispatcher _eventDispatcher;

        private PlayerManager _playerManager;
        /// <summary>
        /// Returns the database's team list as it is; unlike ListHero, no copy is made here.
        /// </summary>
        public List<HeroId> ListHeroInTeam { get { return _heroDatabaseManager.PlayerHeroData.Team; } }

        public Dictionary<HeroId, BaseHero> ListHero
        {
            // Shallow copy. Callers can add or remove keys without touching _listHero, but the
            // BaseHero objects are shared, so editing one edits the owned hero.
            get { return new Dictionary<HeroId, BaseHero>(_listHero); }
        }


        /// <summary>
        /// Unity runs Awake before Start, so the restore listener exists before the map is first
        /// loaded; each CloudDataRestoredEvent reloads the whole map through InitHeros.
        /// </summary>
        void Awake()
        {
            _eventDispatcher = Singleton<EventDispatcher>.Instance;
            _playerManager = Singleton<PlayerManager>.Instance;
            DontDestroyOnLoad(this);

            _eventDispatcher.AddListener<CloudDataRestoredEvent>(HandleOnCloudDataRestored);
        }

        void Start()
        {
            _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            InitHeros();
        }

        void OnDisable()
        {
            if (_eventDispatcher != null)
            {
                _eventDispatcher.RemoveListener<CloudDataRestoredEvent>(HandleOnCloudDataRestored);
            }
        }

        void HandleOnCloudDataRestored(CloudDataRestoredEvent a)
        {
            InitHeros();
        }
        /// <summary>
        /// Merges a hero from restored data. An unowned hero is added as it is; an owned one keeps
        /// the higher values field by field, with the star-based rule below for star and level.
        /// </summary>
        public void OnRestoreHeroEventHandle(BaseHero heroRetsore)
        {
            if (!IsContainHero(heroRetsore.HeroId))
            {
                Debug.Log("IsContainHero false");
                AddHero(heroRetsore);
            }
            else
            {
                var hero = GetHero(heroRetsore.HeroId);
                {
                    // Star and level are raised only when the restored hero has at least the same
                    // star. Example: local star 2 level 10 and restored star 3 level 5 give star 3
                    // level 10. A restored hero with fewer stars leaves both unchanged.
                    if (hero.HeroStar <= heroRetsore.HeroStar)
                    {
                        hero.HeroStar = hero.HeroStar <= heroRetsore.HeroStar ? heroRetsore.HeroStar : hero.HeroStar;
                        hero.HeroLevel = hero.HeroLevel <= heroRetsore.HeroLevel ? heroRetsore.HeroLevel : hero.HeroLevel;
                    }

                    // Each of the four skill slots keeps the higher level whatever the stars are,
                    // so both SkillLevel lists need at least four entries.
                    hero.SkillLevel[0] = hero.SkillLevel[0] < heroRetsore.SkillLevel[0] ? heroRetsore.SkillLevel[0] : hero.SkillLevel[0];
                    hero.SkillLevel[1] = hero.SkillLevel[1] < heroRetsore.SkillLevel[1] ? heroRetsore.SkillLevel[1] : hero.SkillLevel[1];
                    hero.SkillLevel[2] = hero.SkillLevel[2] < heroRetsore.SkillLevel[2] ? heroRetsore.SkillLevel[2] : hero.SkillLevel[2];
                    hero.SkillLevel[3] = hero.SkillLevel[3] < heroRetsore.SkillLevel[3] ? heroRetsore.SkillLevel[3] : hero.SkillLevel[3];
                }
            }
            // Saves on both branches; on the new-hero branch AddHero has already saved once.
            _heroDatabaseManager.SaveData();
        }

        public void Warmup()
        { }

        /// <summary>
        /// Returns null for unknown ids and for deleted heroes, so callers that dereference the
        /// result must pass an owned id.
        /// </summary>
        public BaseHero GetHero(HeroId heroId)
        {
            if (!IsContainHero(heroId))
            {
                return null;
            }

            return _listHero[heroId];
        }

        public bool IsContainHero(HeroId heroId)
        {
            return _listHero.ContainsKey(heroId) && _listHero[heroId] != null;
        }
        /// <summary>
        /// Start overwrites any value set here earlier.
        /// </summary>
        public HeroDatabaseManager HeroDatabaseManager { get => _heroDatabaseManager; set => _heroDatabaseManager = value; }

        public void InitHeros()
        {
            // Replaces the whole map with the database manager's list and announces
            // HeroDataLoadedEvent; runs at Start and after each cloud restore.
            _listHero = _heroDatabaseManager.ListHero;
            Singleton<EventDispatcher>.Instance.Dispatch(new HeroDataLoadedEvent());
        }

        /// <summary>
        /// Sets level and exp together only when level is in 1..HERO_LEVEL_MAX. An out-of-range
        /// level or an unknown hero changes nothing and fires no event, yet SaveData still runs.
        /// </summary>
        public void SetLevel(HeroId heroId, int level, int expValue)
        {

            if (IsContainHero(heroId))
            {
                if (level <= Singleton<GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX && level > 0)
                {
                    _listHero[heroId].HeroLevel = level;
                    _listHero[heroId].HeroExp = expValue;
                    Singleton<EventDispatcher>.Instance.Dispatch(new RefreshHeroListEvent());
                }
            }
            _heroDatabaseManager.SaveData();
        }


        /// <summary>
        /// Same as the three-argument SetLevel, but exp is reset to 0.
        /// </summary>
        public void SetLevel(HeroId heroId, int level)
        {
            if (IsContainHero(heroId))
            {
                if (level <= Singleton<GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX && level > 0)
                {
                    _listHero[heroId].HeroLevel = level;
                    _listHero[heroId].HeroExp = 0;
                    Singleton<EventDispatcher>.Instance.Dispatch(new RefreshHeroListEvent());
                }
            }
            _heroDatabaseManager.SaveData();
        }

        /// <summary>
        /// Only the upper bound HERO_STAR_MAX is checked, so zero or negative stars are accepted.
        /// SaveData runs even when nothing changed.
        /// </summary>
        public void SetStar(HeroId heroId, int star)
        {
            if (IsContainHero(heroId))
            {
                if (star <= Singleton<GameConfigManager>.Instance.GetValue().HERO_STAR_MAX)
                {
                    _listHero[heroId].HeroStar = star;
                    Singleton<EventDispatcher>.Instance.Dispatch(new RefreshHeroListEvent());
                }
            }
            _heroDatabaseManager.SaveData();
        }

        /// <summary>
        /// Adds the database's template for heroId. Unlike AddHero(BaseHero) it logs no unlock
        /// analytics, and it saves even when the hero was already owned.
        /// </summary>
        public void AddHero(HeroId heroId)
        {
            if (!IsContainHero(heroId))
            {
                _listHero[heroId] = _heroDatabaseManager.GetHeroById(heroId);
                _listHero[heroId].StandaloneSkillLevel();
                _eventDispatcher.Dispatch(new AddHeroEvent(heroId));
                _eventDispatcher.Dispatch(new RefreshHeroListEvent());
                MessageBroker.Default.Publish(new OnAddNotifiValue(GameNotification.NotiCategory.Inventory, 1));
            }
            _heroDatabaseManager.SaveData();
        }


        /// <summary>
        /// Builds a hero with the given star, level and skill levels and routes it through
        /// AddHero(BaseHero). The popup is published even when the hero was already owned and
        /// nothing was added.
        /// </summary>
        public void AddHero(HeroId id, int star = 1, int level = 1, List<int> skillLevel = null, bool displayPopup = false)
        {
            // This fetch lets heroes be added before Start has assigned the database manager.
            if (_heroDatabaseManager == null)
            {
                _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            }
            var hero = _heroDatabaseManager.GetHero(id, star, level, null, skillLevel);

            AddHero(hero);
            if (displayPopup)
            {
                MessageBroker.Default.Publish(new ShowPopupHero(id, star, level));
            }
        }

        /// <summary>
        /// Each entry goes through AddHero(MinimalHeroData), so null or None entries are skipped
        /// and already-owned heroes stay as they are.
        /// </summary>
        public void AddHeros(List<MinimalHeroData> listHeroData)
        {
            foreach (var VARIABLE in listHeroData)
            {
                AddHero(VARIABLE);
            }
        }

        public void AddHero(MinimalHeroData heroData, bool displayPopup = false)
        {
            // Null data or HeroId.None returns at once, with no save and no popup.
            if (heroData == null || heroData.id == HeroId.None)
            {
                return;
            }
            if (_heroDatabaseManager == null)
            {
                _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            }
            var hero = _heroDatabaseManager.GetHero(heroData);

            AddHero(hero);

            if (displayPopup)
                MessageBroker.Default.Publish(new ShowPopupHero(hero.HeroId, hero.HeroStar, hero.HeroLevel));
        }

        /// <summary>
        /// Add path shared by several overloads. The passed object itself is stored, not a copy. A
        /// hero that is already owned is ignored entirely: no event, no analytics and no save.
        /// </summary>
        public void AddHero(BaseHero hero)
        {
            var id = hero.HeroId;
            if (!IsContainHero(id))
            {
                hero.StandaloneSkillLevel();
                _listHero[id] = hero;
                _eventDispatcher.Dispatch(new AddHeroEvent(hero.HeroId));
                _eventDispatcher.Dispatch(new RefreshHeroListEvent());
                MessageBroker.Default.Publish(new OnAddNotifiValue(GameNotification.NotiCategory.Inventory, 1));

                AnalyticsManager.LogUnlockHero(hero.HeroId, 1);
                if (_heroDatabaseManager == null)
                {
                    _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
                }

                _heroDatabaseManager.SaveData();
            }
        }

        /// <summary>
        /// Unlike the other add paths, this overwrites existing entries unconditionally and skips
        /// StandaloneSkillLevel, AddHeroEvent and SaveData. It raises the inventory notification by
        /// listId.Count, which counts duplicates and already-owned ids.
        /// </summary>
        public void AddHero(List<HeroId> listId)
        {
            foreach (var VARIABLE in listId)
            {
                _listHero[VARIABLE] = _heroDatabaseManager.GetHeroById(VARIABLE);
            }
            MessageBroker.Default.Publish(new OnAddNotifiValue(GameNotification.NotiCategory.Inventory, listId.Count));
            _eventDispatcher.Dispatch(new RefreshHeroListEvent());
        }



        /// <summary>
        /// True if any listed hero is owned, not all of them; an empty list gives false.
        /// </summary>
        public bool IsContainHeroes(List<MinimalHeroData> heroList)
        {
            foreach (var VARIABLE in heroList)
            {
                if (IsContainHero(VARIABLE.id))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Marks the hero as unowned by nulling its entry. No RefreshHeroListEvent is dispatched
        /// and SaveData is not called here.
        /// </summary>
        public void DeleteHero(HeroId heroId)
        {
            if (IsContainHero(heroId))
            {
                _listHero[heroId] = null;
                _eventDispatcher.Dispatch(new DeleteHeroEvent(heroId));
            }
        }

        /// <summary>
        /// Returns a new dictionary of owned heroes of the given type, skipping deleted (null)
        /// entries.
        /// </summary>
        public Dictionary<HeroId, BaseHero> GetListHeroByType(HeroType type)
        {
            Dictionary<HeroId, BaseHero> listHeroByType = new Dictionary<HeroId, BaseHero>();
            foreach (var hero in _listHero)
            {
                if (hero.Value != null && hero.Value.HeroType == type)
                {
                    listHeroByType[hero.Key] = hero.Value;
                }
            }

            return listHeroByType;
        }



        /// <summary>
        /// Builds the dictionary in team order. Each team id must be a key in _listHero or the
        /// indexer throws KeyNotFoundException, and a duplicate team id makes Add throw
        /// ArgumentException. A deleted member appears with a null value.
        /// </summary>
        public Dictionary<HeroId, BaseHero> GetTeam()
        {
            var team = new Dictionary<HeroId, BaseHero>();
            List<HeroId> heroTeam = _heroDatabaseManager.PlayerHeroData.Team;

            for (int i = 0; i < heroTeam.Count; i++)
            {
                var heroId = heroTeam[i];
                team.Add(heroId, _listHero[heroId]);
            }

            return team;
        }

        /// <summary>
        /// Raises one skill by one level for gold priced by GetGoldForSkillUpgrade(currentLevel).
        /// heroId must be owned and skillId must be a valid index into SkillLevel.
        /// </summary>
        public void UpgradeSkill(HeroId heroId, int skillId)
        {
            var hero = GetHero(heroId);
            var currentLevel = hero.SkillLevel[skillId];
            // The skill cap depends on star: star 1 gives 29, star 2 gives 59. With star 1, a
            // skill at level 28 can still be raised, while one at 29 only logs the max-level
            // message.
            var maxlevel = 30 * hero.HeroStar - 1;
            if (currentLevel < maxlevel)
            {
                int gold = _heroDatabaseManager.GetGoldForSkillUpgrade(currentLevel);
                if (_playerManager.IsValueVaild(PlayerResourceType.Gold, gold, true))
                {

                    // The consumption is passed as a negative amount.
                    _playerManager.ConsumeResourceValue(PlayerResourceType.Gold, -gold, true);
                    hero.SkillLevel[skillId] = currentLevel + 1;

                    _eventDispatcher.Dispatch(new HeroSkillUpgradedEvent(heroId, skillId, hero.SkillLevel[skillId]));
                    _heroDatabaseManager.SaveData();
                    AnalyticsManager.LogHeroSkillUpgradeEvent(heroId.ToString(), hero.HeroStar, skillId, currentLevel, currentLevel + 1);
                }
                else
                {
                    Debug.Log("Het tien");
                }
            }
            else
            {
                Debug.Log("This skill is max level");
            }
        }

        /// <summary>
        /// Upgrades in a single payment. Gold is priced for the whole range from currentLevel to
        /// maxlevel, finalLevel comes from PredicLelvelSkillUpgradeable, and the affordability
        /// check uses that full price.
        /// </summary>
        public void UpgradeSkillToMax(HeroId heroId, int skillId)
        {
            var hero = GetHero(heroId);
            var currentLevel = hero.SkillLevel[skillId];
            var maxlevel = 30 * hero.HeroStar - 1;
            if (currentLevel < maxlevel)
            {
                int gold = _heroDatabaseManager.GetGoldToUpgradeMaxSkill(currentLevel, maxlevel);
                int finalLevel = _heroDatabaseManager.PredicLelvelSkillUpgradeable(currentLevel, maxlevel);
                if (_playerManager.IsValueVaild(PlayerResourceType.Gold, gold, true))
                {

                    _playerManager.ConsumeResourceValue(PlayerResourceType.Gold, -gold, true);
                    hero.SkillLevel[skillId] = finalLevel;

                    _eventDispatcher.Dispatch(new HeroSkillUpgradedEvent(heroId, skillId, hero.SkillLevel[skillId]));
                    _heroDatabaseManager.SaveData();
                    AnalyticsManager.LogHeroSkillUpgradeEvent(heroId.ToString(), hero.HeroStar, skillId, currentLevel, maxlevel);
                }
                else
                {
                    Debug.Log("Het tien");
                }
            }
            else
            {
                Debug.Log("This skill is max level");
            }
        }

		/// <summary>
		/// Adds one star after checking the star cap, the hero fragments in inventory and the
		/// resource list; on success level and exp restart at 1 and 0. An unowned hero or
		/// unaffordable resources end silently, while too few fragments show a popup.
		/// </summary>
		public void UpgradeHero(HeroId heroId, HeroUpgradeMaterial upgradeMaterial)
        {
            if (IsContainHero(heroId))
            {
                List<PlayerResourceWithValue> ferentialUpgradeCostList = upgradeMaterial.UpgradeCostList;
                ItemIdWithvalue heroFragmentValue = upgradeMaterial.HeroFragmentValue;
                var hero = GetHero(heroId);
                var oldStar = hero.HeroStar;
                if (oldStar < Singleton<GameConfigManager>.Instance.GetValue().HERO_STAR_MAX)
                {
                    // Fragments are optional: a null value or a zero amount skips both this check
                    // and the later deduction.
                    if (heroFragmentValue != null && heroFragmentValue.ItemValue > 0)
                    {
                        if (Singleton<InventoryManager>.Instance.GetHeroFragementValue() < heroFragmentValue.ItemValue)
                        {
                            MessageBroker.Default.Publish(new OpenMessagePopupEvent("Need more Hero Fragment"));
                            return;
                        }

                    }
                    // Resources are checked before anything changes, so a failed check leaves
                    // star, level and inventory untouched.
                    if (_playerManager.IsValueVaild(ferentialUpgradeCostList, 1, false))
                    {
                        hero.HeroStar++;
                        hero.HeroLevel = 1;
                        hero.HeroExp = 0;
                        _playerManager.ConsumeResourceValue(ferentialUpgradeCostList, 1);
                        if (heroFragmentValue != null && heroFragmentValue.ItemValue > 0)
                            Singleton<InventoryManager>.Instance.ChangeItemValue(heroFragmentValue.ItemId, -heroFragmentValue.ItemValue, true);
                        _eventDispatcher.Dispatch(new RefreshHeroListEvent());
                        _eventDispatcher.Dispatch(new ReportQuestDataEvent(QuestSystem.EQuestType.UpgradeHero, 1));
                        _eventDispatcher.Dispatch(new Tutorial.TutorialClearStepsEvent(Tutorial.TutorialType.PowerUpHero));
                        _heroDatabaseManager.SaveData();
                        AnalyticsManager.LogHeroStarUpgradeEvent(heroId.ToString(), oldStar, oldStar + 1);
                    }
                }
                else
                {
                    Debug.Log("Full Star Me roi");
                }
            }
        }

		/// <summary>
		/// Picks up to numberHero random heroes the player does not own and returns copies. It
		/// stops at min(numberHero, available): with 3 requested and 2 unowned it returns 2, and a
		/// numberHero of 0 or less returns an empty map at once.
		/// </summary>
		public Dictionary<HeroId, BaseHero> GetExtraHero(int numberHero)
        {
            var allHero = _heroDatabaseManager.AllHero.Values.ToList();
            var allHeroCount = allHero.Count;
            var available = allHero.Count(h => !IsContainHero(h.HeroId));
            var heroListReal = new Dictionary<HeroId, BaseHero>();
            // A new System.Random is created on every call.
            System.Random random = new System.Random();

            while (true)
            {
                if (heroListReal.Count >= numberHero || heroListReal.Count >= available)
                {
                    return heroListReal;
                }
                // Rejection sampling: owned or already-picked ids are drawn again and skipped
                // until enough distinct unowned ids have been collected.
                var rand = random.Next(0, allHeroCount);
                var id = allHero[rand].HeroId;
                if (!IsContainHero(id) && !heroListReal.ContainsKey(id))
                {
                    heroListReal.Add(id, allHero[rand].GetCopy());
                }

            }
        }


        /// <summary>
        /// Adds every unowned hero at HERO_STAR_MAX and HERO_LEVEL_MAX with all four skill levels
        /// at 0. Each goes through AddHero(BaseHero), so each fires its own events and save.
        /// </summary>
        public void AddAllHero(bool fullstar = false)
        {

            var allHero = _heroDatabaseManager.AllHero.Values.ToList();
            for (int i = 0; i < allHero.Count; i++)
            {
                var id = allHero[i].HeroId;
                if (!IsContainHero(id))
                {
                    // GetCopy is a MemberwiseClone, so list fields of the copy, including
                    // _skillLevel, are shared with the database template.
                    var hero = allHero[i].GetCopy();
                    hero.HeroStar = Singleton<GameConfigManager>.Instance.GetValue().HERO_STAR_MAX;
                    hero.HeroLevel = Singleton<GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX;
                    hero.SkillLevel[0] = 0;
                    hero.SkillLevel[1] = 0;
                    hero.SkillLevel[2] = 0;
                    hero.SkillLevel[3] = 0;
                    AddHero(hero);
                }

            }
        }
        /// <summary>
        /// Adds the first unowned hero in AllHero's enumeration order and stops; if every hero is
        /// owned, it does nothing.
        /// </summary>
        public void AddRandomHero()
        {
            var allHero = _heroDatabaseManager.AllHero.Values.ToList();
            for (int i = 0; i < allHero.Count; i++)
            {
                var id = allHero[i].HeroId;
                if (!IsContainHero(id))
                {
                    AddHero(id);
                    break;
                }
            }
        }
    }
}
