/*
 * Builds the hero catalog from Unity resources and keeps the player's owned heroes and team
 * lineups, persisting them to a local file. The constructor runs in a fixed order. Visual data
 * loads first because InitHeroData copies heroes from VisualCategory. Saved player data loads
 * before InitHeroData, so the starter hero is added only when nothing was saved. MappingHero then
 * rebuilds owned heroes from the catalog with saved progress applied. Team and ownership methods
 * edit _playerHeroData and call SaveData, which rewrites HeroList from _listHero before writing
 * the file.
 */
using System.Collections.Generic;
using System.Linq;
using Arena_System.Data;
using GameConfigs;
using GameEvent;
using GameEvent.Events.Popup;
using Gameplay;
using Hero.Config;
using Hero.Data;
using Hero.Models;
using Newtonsoft.Json;
using Services;
using SkillSystem.Data;
using UnityEngine;

namespace Hero.Manager {
	public class HeroDatabaseManager {
		/// <summary>
		/// Catalog keyed by HeroId, filled by InitHeroData with ready heroes only; every
		/// AllHero[id] lookup in this class throws KeyNotFoundException for an id that is not in
		/// it.
		/// </summary>
		public Dictionary<HeroId, BaseHero> AllHero = new Dictionary<HeroId, BaseHero> ();
		/// <summary>
		/// Filled by InitHeroVisualData with each hero's skill visuals; stays empty if the
		/// HeroVisual resource fails to load.
		/// </summary>
		public Dictionary<HeroId, List<SkillVisualData>> HeroSkillVisualCategory = new Dictionary<HeroId, List<SkillVisualData>>();
		public HeroVisualCategory VisualCategory;
		public Dictionary<HeroId, HeroVisual> HeroVisualsDataBase = new Dictionary<HeroId, HeroVisual>();

		/// <summary>
		/// Maps star count 1 to 6 to the per-level experience config, set in InitExpConfig.
		/// </summary>
		public LevelFormula LevelFormula;
		/// <summary>
		/// Owned heroes, rebuilt by MappingHero; SaveData serializes HeroList back from this
		/// dictionary, so it is the source of truth for hero progress.
		/// </summary>
		private Dictionary<HeroId, BaseHero> _listHero = new Dictionary<HeroId, BaseHero>();

		/// <summary>
		/// Persisted player state: HeroList, the single-list Team and the per-TeamId lineups
		/// returned by GetTeam.
		/// </summary>
		private global::Models.Hero.HeroData _playerHeroData = new global::Models.Hero.HeroData();

		private SkillSetDatabase _skillSetDatabase;
		private SingleValueConfig heroSkillUpgradeConfig;
		private Assets.Scripts.Hero.Data.HeroUpgradeData upgradeData;
		/// <summary>
		/// Relative path; DeleteData prefixes it with Application.persistentDataPath, and the
		/// FileHelper calls receive it as is.
		/// </summary>
		public static string storageFile = "/her.dat";

		public HeroDatabaseManager() {
			InitHeroVisualData ();
			InitExpConfig ();

			// InitTeamData runs after InitHeroData so that a first launch already has the starter
			// hero to place in Team.
			InitHeroSkillData ();
			LoadPlayerData ();
			InitHeroData ();
			InitTeamData ();
			MappingHero ();
		}

		public Dictionary<HeroId, BaseHero> ListHero {
			get { return _listHero; }
			set { _listHero = value; }
		}

		/// <summary>
		/// The getter serializes the current player data; the setter replaces it with the given
		/// JSON, remaps owned heroes and writes the file.
		/// </summary>
		public string JsonDataFormat {
			get { return JsonConvert.SerializeObject (_playerHeroData); }
			set {
				// Null or empty input keeps the current data untouched.
				if (string.IsNullOrEmpty (value)) {
					Debug.LogWarning ("HeroData json value IsNullOrEmpty");
					return;
				}

				_playerHeroData = new global::Models.Hero.HeroData ();
				_playerHeroData = JsonConvert.DeserializeObject<global::Models.Hero.HeroData> (value);
				// Each deserialized entry runs StandaloneSkillLevel before MappingHero copies its
				// SkillLevel onto the owned hero.
				for (int i = 0; i < _playerHeroData.HeroList.Count; i++) {
					_playerHeroData.HeroList [i].StandaloneSkillLevel ();
				}

				MappingHero ();
				// Writes _playerHeroData directly rather than through SaveData, so HeroList is
				// stored exactly as it was deserialized; teams are not reinitialized here.
				Common.Utilities.FileHelper.SaveDataToFile (_playerHeroData, storageFile);
			}
		}

	    /// <summary>
	    /// Resets the player to a single Jug hero, seeds Team with it, remaps, saves and then has
	    /// HeroManager reinitialize its heroes; Jug must be in AllHero, so it must be marked ready.
	    /// </summary>
	    public void ReInitData()
	    {
            _playerHeroData = new global::Models.Hero.HeroData();
	        if (_playerHeroData.HeroList.Count == 0)
	        {
	            _playerHeroData.HeroList = new List<global::Models.Hero.HeroDataSerializable>()
	            {
	                AllHero[HeroId.Jug].GetSerializable()
	            };
	        }

            InitTeamData();
            MappingHero();
            Common.Utilities.FileHelper.SaveDataToFile(_playerHeroData, storageFile);
            Common.Utilities.Singleton<HeroManager>.Instance.InitHeros();
	    }

        public global::Models.Hero.HeroData PlayerHeroData {
			get { return _playerHeroData; }
			set { _playerHeroData = value; }
		}

		public SkillSetDatabase SkillSetDatabase {
			get { return _skillSetDatabase; }
			set { _skillSetDatabase = value; }
		}

		/// <summary>
		/// Each saved entry becomes a catalog copy with its Exp, Star, Level and SkillLevel
		/// applied; a duplicate HeroId in HeroList makes Add throw, and a saved id missing from
		/// AllHero makes the lookup throw.
		/// </summary>
		public void MappingHero() {
			List<global::Models.Hero.HeroDataSerializable> heroData = _playerHeroData.HeroList;
			_listHero = new Dictionary<HeroId, BaseHero>();
			var b = new BaseHero (HeroId.None, 0, 1, 1);
			for (int i = 0; i < heroData.Count; i++)
			{
				var p = heroData [i];
				b = AllHero [p.HeroId].GetCopy ();
				b.HeroExp = p.HeroExp;
				b.HeroStar = p.HeroStar;
				b.HeroLevel = p.HeroLevel;
				b.SkillLevel = p.SkillLevel;
				_listHero.Add (p.HeroId, b);
			}
			if (_listHero.Count == 0) { }
		}

	    public void InitHeroData()
	    {
            // Needs VisualCategory loaded by InitHeroVisualData; heroes whose IsReady is false are
            // left out of the catalog.
            List<BaseHero> listHero = new List<BaseHero>(VisualCategory.HeroList);
            AllHero = new Dictionary<HeroId, BaseHero>();
            for (int i = 0; i < listHero.Count; i++)
            {
                if(listHero[i].IsReady)
                    AllHero.Add(listHero[i].HeroId, listHero[i].GetCopy());
            }

            // With no saved heroes, Jug becomes the only owned hero.
            if (_playerHeroData.HeroList.Count == 0)
            {
                _playerHeroData.HeroList = new List<global::Models.Hero.HeroDataSerializable>()
                {
                    AllHero[HeroId.Jug].GetSerializable()
                };
            }
        }

		/// <summary>
		/// Each star config is keyed by its star number; `as` yields null for a missing or mistyped
		/// resource, which is stored without a check.
		/// </summary>
		private void InitExpConfig() {
			var starLevel1 = Resources.Load("Data/HeroData/StarLevel 1") as SingleValueConfig;
			var starLevel2 = Resources.Load("Data/HeroData/StarLevel 2") as SingleValueConfig;
			var starLevel3 = Resources.Load("Data/HeroData/StarLevel 3") as SingleValueConfig;
			var starLevel4 = Resources.Load("Data/HeroData/StarLevel 4") as SingleValueConfig;
			var starLevel5 = Resources.Load("Data/HeroData/StarLevel 5") as SingleValueConfig;
		    var starLevel6 = Resources.Load("Data/HeroData/StarLevel 6") as SingleValueConfig;

            LevelFormula = new LevelFormula();
			LevelFormula.ExpPerLevelConfig.Add (1, starLevel1);
			LevelFormula.ExpPerLevelConfig.Add (2, starLevel2);
			LevelFormula.ExpPerLevelConfig.Add (3, starLevel3);
			LevelFormula.ExpPerLevelConfig.Add (4, starLevel4);
			LevelFormula.ExpPerLevelConfig.Add (5, starLevel5);
		    LevelFormula.ExpPerLevelConfig.Add (6, starLevel6);

            // Gold cost per skill level, read by GetGoldForSkillUpgrade.
            heroSkillUpgradeConfig = Resources.Load("Data/Hero Skill Database/SkillUpgradeConfig") as SingleValueConfig;
			// Upgrade materials per star, indexed by star minus one in GetupgradeData.
			upgradeData = Resources.Load ("Data/HeroData/Hero Upgrade Data") as Assets.Scripts.Hero.Data.HeroUpgradeData;
		}

		/// <summary>
		/// Cost of the upgrade step taken from skill level `level`; the two methods below sum it
		/// over a range of levels.
		/// </summary>
		public int GetGoldForSkillUpgrade(int level) {
			return (int)heroSkillUpgradeConfig.GetIndexValue (level);
		}

		/// <summary>
		/// Walks levels from currentLevel while the running total fits the player's gold and
		/// returns the last affordable level plus one. Example: currentLevel 3, threshold 6, costs
		/// 10, 20, 40 at levels 3, 4, 5, and gold 35: totals 10 and 30 fit, 70 breaks, result 4,
		/// returns 5.
		/// </summary>
		public int PredicLelvelSkillUpgradeable(int currentLevel, int skillLevelThreshold) {

			var gold = Common.Utilities.Singleton<PlayerData.PlayerManager>.Instance.GetValue (GameEvent.Events.PlayerResourceType.Gold);
			int investGold = 0;
			int result = currentLevel;
			for (int i = currentLevel; i < skillLevelThreshold; i++) {
				
				investGold += GetGoldForSkillUpgrade (i);
				if (investGold <= gold) {
					result = i;
				} else {
					break;
				}
			}

			return result + 1;
		}

		/// <summary>
		/// Gold needed to reach the level predicted above; with the example there, levels 3 and 4
		/// cost 10 + 20 = 30.
		/// </summary>
		public int GetGoldToUpgradeMaxSkill(int currentLevel, int skillLevelThreshold) {
			int reachableLevel = PredicLelvelSkillUpgradeable (currentLevel, skillLevelThreshold);
			return GetTotalGoldForUpgradeSkillTo (currentLevel, reachableLevel);


		}

		/// <summary>
		/// Produces a key such as "Jug Desc".
		/// </summary>
		public string GetHeroDes(HeroId id) {
			return id.ToString () + " Desc";
		}

		/// <summary>
		/// A team that is empty or holds only None is auto-filled from owned heroes unless
		/// allowEmptyTeam is set.
		/// </summary>
		public List<HeroId> GetTeam(TeamId id,bool allowEmptyTeam=false) {
			//Ensure data
			List<HeroId> team = _playerHeroData.GetTeam (id);

			//set default
			if (IsEmptyTeam (team)&&!allowEmptyTeam) {
				AutoSetupBossTeam (id);
			}
			return team;
		}

		public SkillTextDataStruct GetSkillTextData(HeroId id, int skillId) {
			// skillId is zero-based, so skill 0 of Jug gives "Jug Skill1 Name".
			string name = string.Format ("{0} Skill{1} Name", id.ToString (), skillId + 1);
			string des = string.Format ("{0} Skill{1}", id.ToString (), skillId + 1);
			return new SkillTextDataStruct (name, des);
		}

		/// <summary>
		/// Sums the step costs for levels currentLevel up to level − 1; returns 0 when level is not
		/// above currentLevel.
		/// </summary>
		public int GetTotalGoldForUpgradeSkillTo(int currentLevel, int level) {
			var gold = 0;
			for (int i = currentLevel; i < level; i++) {
				gold += GetGoldForSkillUpgrade (i);
			}

			return gold;
		}

		/// <summary>
		/// Keeps order and duplicates, so a buff listed twice is applied twice by GetHeroUnitData.
		/// </summary>
		public List<BuffType> GetListBuffs(List<Services.ArenaBuff> buffList) {
			var buffs = new List<BuffType> ();
			buffList.ForEach (buff => {
				buffs.Add (buff.buff);
			});
			return buffs;
		}

		public Gameplay.HeroUnitData GetHeroUnitData(BaseHero hero, List<Services.ArenaBuff> buffList) {
			return GetHeroUnitData (hero, GetListBuffs(buffList));
		}

		/// <summary>
		/// Each buff multiplies one stat by 1 + item.Value / 100, compounding, and integer stats
		/// are truncated: with Value 20, Damage 150 becomes 180. Buff types without a case leave
		/// the attributes unchanged.
		/// </summary>
		public Gameplay.HeroUnitData GetHeroUnitData(BaseHero hero, List<BuffType> buffList) {
			var itemman = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager;
			var heroVisual = HeroVisualsDataBase [hero.HeroId];
			var heroAttribute = hero.GetHeroBaseAttribute (1f);
			foreach (var buff in buffList) {
				var item = itemman.GetItem (buff);
				var factor = 1f + item.Value / 100f;
				switch (buff) {
				case BuffType.Damage:
					heroAttribute.Damage = (int)(heroAttribute.Damage * factor);
					break;
				case BuffType.Armor:
					heroAttribute.Armor = heroAttribute.Armor * factor;
					break;
				case BuffType.MagicResist:
					heroAttribute.MagicResist = heroAttribute.MagicResist * factor;
					break;
				case BuffType.MagicDamage:
					heroAttribute.MagicDamage *= factor;
					break;
				case BuffType.HP:
					heroAttribute.Health = (int)(heroAttribute.Health * factor);
					break;
				case BuffType.AtkSpeed:
					heroAttribute.AttackSpeed = heroAttribute.AttackSpeed * factor;
					break;
				}
			}


			// Item bonuses are added after the buffs, so buffs never scale item stats.
			var heroAttributeItem = heroAttribute + hero.GetAttributeItemBouns ();
			return new Gameplay.HeroUnitData {
				HeroID = hero.HeroId,
				BaseStats = heroAttributeItem.GetCharacterBaseStats (),
				LevelSkills = hero.SkillLevel.ToList()
			};
		}

		/// <summary>
		/// Scales only the base attributes by factor and applies no buffs.
		/// </summary>
		public Gameplay.HeroUnitData ToHeroUnit(BaseHero hero, float factor = 1f) {
			var heroVisual = HeroVisualsDataBase [hero.HeroId];
			var heroAttribute = hero.GetHeroBaseAttribute (factor) + hero.GetAttributeItemBouns ();

			return new Gameplay.HeroUnitData {
				HeroID = hero.HeroId,
				BaseStats = heroAttribute.GetCharacterBaseStats (),
				LevelSkills = hero.SkillLevel.ToList ()
			};
		}

		/// <summary>
		/// Rejects a team when any hero's level or star exceeds the configured maximum; lower
		/// bounds and ids are not checked, and an empty team passes.
		/// </summary>
		public bool ValidatePvpTeam(List<MinimalHeroData> team) {
			foreach (var data in team) {
				if (data.level > Common.Utilities.Singleton<GameConfigManager>.Instance.Config.HERO_LEVEL_MAX
				    || data.star > Common.Utilities.Singleton<GameConfigManager>.Instance.Config.HERO_STAR_MAX) {
					return false;
				}
			}

			return true;
		}

		public List<MinimalHeroData> GetDefaultArenaTeam() {
			return new List<MinimalHeroData> {
				new MinimalHeroData {
					id = HeroId.Jug,
					level = 1,
					star = 1
				}
			};
		}

		/// <summary>
		/// Resolves the hero with its star, level and skill levels, attaches items looked up from
		/// its item ids, then applies each attribute modifier in list order on top of base plus
		/// item attributes.
		/// </summary>
		public Gameplay.HeroUnitData GetHeroUnitData(MinimalHeroData minimalHeroData, int factor = 1) {
			var itemman = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager;
			var hero = GetHero (minimalHeroData.id, minimalHeroData.star, minimalHeroData.level, null, minimalHeroData.skillLevel);
			var items = itemman.GetItemList (minimalHeroData.items.ToArray ());
			hero.HeroItems = items;
			var heroVisual = HeroVisualsDataBase [hero.HeroId];
			var heroAttribute = hero.GetHeroBaseAttribute (factor) + hero.GetAttributeItemBouns ();
			if (minimalHeroData.AttributeFactorList != null && minimalHeroData.AttributeFactorList.Count > 0) {
				foreach (var af in minimalHeroData.AttributeFactorList) {
					heroAttribute = heroAttribute.ModifiAttribute (af);
				}
			}

			return new Gameplay.HeroUnitData {
				HeroID = hero.HeroId,
				BaseStats = heroAttribute.GetCharacterBaseStats (),
				LevelSkills = hero.SkillLevel.ToList()
			};
		}

		public Assets.Scripts.Hero.Data.HeroUpgradeMaterial GetupgradeData(int star) {
			// Star is one-based: star 1 reads entry 0.
			return upgradeData.UpgradeDataList[star - 1];
		}

		/// <summary>
		/// Fills the single-list Team only when it is empty, putting the first owned hero in it;
		/// with no owned heroes Team stays empty.
		/// </summary>
		private void InitTeamData() {
			//load team
			List<global::Models.Hero.HeroDataSerializable> heroes = _playerHeroData.HeroList;
			if (_playerHeroData.Team.Count <= 0) {
				//init team is hero list
				if (heroes.Count >= 1) {
					_playerHeroData.Team.Add (heroes [0].HeroId);
				} else {
					for (int i = 0; i < heroes.Count; i++) {
						_playerHeroData.Team.Add (heroes [i].HeroId);
					}

				}
			}
		}

		/// <summary>
		/// Removes the first occurrence from the single-list Team and saves; otherwise only logs.
		/// </summary>
		public bool RemoveHeroFromTeam(HeroId heroId) {
			if (_playerHeroData.Team.Contains (heroId)) {
				_playerHeroData.Team.Remove (heroId);
				SaveData ();
				return true;
			} else {
				Debug.Log ("Khong Co Hero " + heroId + " trong team");
				return false;
			}
		}

		/// <summary>
		/// Overwrites slot 0 of Team, which therefore needs at least one entry; always returns
		/// true.
		/// </summary>
		public bool AssignHeroToTeam(HeroId id) {
            _playerHeroData.Team[0] = id;
            SaveData();
            return true;
		}

		public bool IsHeroInTeam(HeroId id) {
			// Checks slot 0 only.
			return _playerHeroData.Team [0] == id;
		}

		/// <summary>
		/// Returns the catalog objects themselves, not copies, so changes to them alter AllHero.
		/// </summary>
		public Dictionary<HeroId, BaseHero> GetHeroForFirstTimePlay()
		{
			Dictionary<HeroId, BaseHero> newHeroDic = new Dictionary<HeroId, BaseHero>();
			newHeroDic.Add(HeroId.Seven, AllHero[HeroId.Seven]);
			newHeroDic.Add(HeroId.Chaos, AllHero[HeroId.Chaos]);
			newHeroDic.Add(HeroId.Drow, AllHero[HeroId.Drow]);
			return newHeroDic;
		}

		/// <summary>
		/// An empty list counts as empty, the same as a list of only None.
		/// </summary>
		public bool IsEmptyTeam(List<HeroId> team) {
			foreach (var heroId in team) {
				if (heroId != HeroId.None) {
					return false;
				}
			}

			return true;
		}

		public bool IsEmptyTeam(List<MinimalHeroData> team) {
			foreach (var heroId in team) {
				if (heroId.id != HeroId.None) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Catalog copy with ResetData applied.
		/// </summary>
		public BaseHero GetHeroById(HeroId heroId) {
			BaseHero hero = AllHero [heroId].GetCopy ();
			hero.ResetData ();
			return hero;
		}

		/// <summary>
		/// Returns a deep clone by default; with isClone false it returns the live entry, whose
		/// changes are written by the next SaveData. Returns null for a hero the player does not
		/// own.
		/// </summary>
		public BaseHero GetHeroOwn(HeroId id, bool isClone = true) {
			if (_listHero.ContainsKey (id)) {
				if (isClone) {
					return (BaseHero)Common.Utilities.Utilities.DeepClone (_listHero [id]);
				}

				return _listHero [id];
			}

			return null;
		}

		public List<BaseHero> GetAllHerOwn(bool isClone = true) {
			if (isClone) {
				return (List<BaseHero>) Common.Utilities.Utilities.DeepClone (_listHero.Values.ToList ());
			}

			return _listHero.Values.ToList ();
		}

		/// <summary>
		/// Throws for an id missing from AllHero; items are cleared and skill levels come from the
		/// data.
		/// </summary>
		public BaseHero GetHero(MinimalHeroData data) {
			if (AllHero != null) {
				BaseHero hero = AllHero [data.id].GetCopy ();
				if (hero != null) {
					hero.HeroStar = data.star;
					hero.HeroLevel = data.level;
					hero.HeroItems = null;
					hero.SkillLevel = data.skillLevel;

					return hero;
				}
			}

			return null;
		}

		/// <summary>
		/// upgradeLevel is the star count; when omitted, items and skill levels stay null.
		/// </summary>
		public BaseHero GetHero(HeroId heroId, int upgradeLevel = 1, int level = 1,
			List<Inventory.Models.BaseItem> items = null, List<int> skillLevel = null) {
			if (AllHero != null) {
				BaseHero hero = AllHero [heroId].GetCopy ();
				if (hero != null) {
					hero.HeroStar = upgradeLevel;
					hero.HeroLevel = level;
					hero.HeroItems = items;
					hero.SkillLevel = skillLevel;

					return hero;
				}
			}

			return null;
		}

		/// <summary>
		/// Uses the arena lineup, which GetTeam auto-fills when it is empty.
		/// </summary>
		public TeamPvP GetPvpMinimalData() {
			return new TeamPvP() {
				team = GetMinimalHeroDatas (GetTeam (TeamId.Arena))
			};
		}

		/// <summary>
		/// Unowned ids are skipped; a hero listing more than six item ids is sent with no items at
		/// all, so seven items become zero.
		/// </summary>
		public List<MinimalHeroData> GetMinimalHeroDatas(List<HeroId> ids) {
			Managers.Inventory.InventoryManager inventoryManager = Common.Utilities.Singleton < Managers.Inventory.InventoryManager>.Instance;
			List<MinimalHeroData> list = new List<MinimalHeroData> ();
			foreach (var id in ids) {
				BaseHero hero = GetHeroOwn (id);
				if (hero != null) {
					MinimalHeroData data = hero.GetMinimalData ();
					List<int> items = inventoryManager.GetHeroItemIdList (id);
					data.items = items;
					if (data.items.Count > 6) {
						data.items = new List<int> ();
					}

					list.Add (data);
				}
			}

			return list;
		}

		/// <summary>
		/// No ownership check; each hero gets the given star and level with null items and skill
		/// levels.
		/// </summary>
		public List<BaseHero> GetListBaseHero(List<MinimalHeroData> list) {
			List<BaseHero> heroList = new List<BaseHero> ();
			foreach (var data in list) {
				heroList.Add (GetHero (data.id, data.star, data.level));
			}

			return heroList;
		}
		public BaseHero GetBaseHeroForPreview(MinimalHeroData minimalHeroData)
		{
			BaseHero hero = GetHero(minimalHeroData.id, minimalHeroData.star, minimalHeroData.level);
			return hero;
		}

		/// <summary>
		/// LoadHeroIcon and SetHeroPrefabPath run before the lists are read; a missing resource
		/// leaves VisualCategory null and both dictionaries empty.
		/// </summary>
		private void InitHeroVisualData() {
			VisualCategory = Resources.Load ("HeroVisual") as HeroVisualCategory;
			if (VisualCategory != null) {
				VisualCategory.LoadHeroIcon ();
				VisualCategory.SetHeroPrefabPath ();
				var listHeroVisual = VisualCategory.ListHeroVisual;
				var listHeroSkillVisual = VisualCategory.ListHeroSkillVisual;

				// Distinct drops only equal entries, so two different entries with the same HeroId
				// make ToDictionary throw.
				HeroVisualsDataBase = listHeroVisual.Distinct()
					.ToDictionary(x => x.HeroId, x => x);

				HeroSkillVisualCategory = listHeroSkillVisual.Distinct ()
					
					.ToDictionary (x => x.heroId, x => x.Skills);
				
			}
		}

		public HeroVisual GetHeroVisual(HeroId id) {
			if (HeroVisualsDataBase.ContainsKey (id)) {
				return HeroVisualsDataBase [id];
			}

			return null;
		}

		/// <summary>
		/// Star is one-based: star 1 reads sprite 0, as in GetLevelBorder.
		/// </summary>
		public Sprite GetHeroIconBg(int star) {
			return VisualCategory.HeroIconBg [star - 1];
		}

		public Sprite GetLevelBorder(int star) {
			return VisualCategory.BgLevelBorderSprites [star - 1];
		}

		/// <summary>
		/// Picks a uniformly random catalog hero whose StageId matches; at least one must match,
		/// since an empty list makes index 0 out of range.
		/// </summary>
		public BaseHero GetRandomHeroByStage(int stageId) {
			List<BaseHero> listHeroByStage = new List<BaseHero> ();
			List<BaseHero> listHero = AllHero.Values.ToList ();
			for (int i = 0; i < listHero.Count; i++) {
				if (listHero [i].StageId == stageId) {
					listHeroByStage.Add (listHero [i]);
				}
			}

			int index = Random.Range (0, listHeroByStage.Count);
			return listHeroByStage [index].GetCopy ();
		}

		private void InitHeroSkillData() {
			_skillSetDatabase = new SkillSetDatabase ();
		}


		public void SaveData() {
			//create Hero Data to Save
			_playerHeroData.HeroList = new List<global::Models.Hero.HeroDataSerializable> ();
			if (_listHero.Count > 0) {
				foreach (var data in _listHero) {
					_playerHeroData.HeroList.Add (data.Value.GetSerializable ());
				}
			}
			Common.Utilities.FileHelper.SaveDataToFile (_playerHeroData, storageFile);
		}

		private void LoadPlayerData() {
			var loadData = Common.Utilities.FileHelper.LoadPlayerResourceFromFile<global::Models.Hero.HeroData>(storageFile);
			// A missing or unreadable file yields null, replaced by fresh empty data.
			_playerHeroData = loadData ?? new global::Models.Hero.HeroData();
		}

		/// <summary>
		/// Deletes only the file; in-memory data is left as it is.
		/// </summary>
		public static void DeleteData() {
			if (System.IO.File.Exists (Application.persistentDataPath + storageFile)) {
				System.IO.File.Delete (Application.persistentDataPath + storageFile);
			}


		}

		//New Data for Team
		public int GetPositionOfHeroInBossTeam(TeamId tid, HeroId id) {
			// Returns the first slot holding the hero, or −1.
			var heroes = _playerHeroData.GetTeam (tid);
			int index = -1;
			if (heroes.Contains (id)) {
				index = heroes.IndexOf (id);
			}

			return index;
		}

		public bool IsHeroInTeam(TeamId tid, HeroId id) {
			return _playerHeroData.GetTeam (tid).Exists (heroId => heroId == id);
		}

		/// <summary>
		/// A negative slot means the first free one; only an empty slot is filled, and only then is
		/// the team saved and TeamDataChangedEvent sent, so an occupied slot or a full team changes
		/// nothing.
		/// </summary>
		public void SetHeroToBossTeam(TeamId tid, HeroId id, int slot = -1) {
			var heroes = _playerHeroData.GetTeam (tid);

			if (slot < 0) {
				slot = GetAvailableSlot (tid);
			}

			if (slot >= 0) {
				if (heroes [slot] == HeroId.None) {
					heroes [slot] = id;
					SaveData ();
					Common.Utilities.Singleton<GameEvent.EventDispatcher>.Instance.Dispatch (new GameEvent.Events.Hero.TeamDataChangedEvent ());
				}
			} else {

			}
		}

		/// <summary>
		/// Clears the hero's first slot. If that empties the team and allowEmpty is false, the hero
		/// is put back. In both cases the data is saved, the toast may show and no
		/// TeamDataChangedEvent is sent. Otherwise the team is saved and the event is dispatched.
		/// </summary>
		public void RemoveHeroFromBossTeam(TeamId tid, HeroId id, bool isShowMessage=true,bool allowEmpty=false) {
			var heroes = _playerHeroData.GetTeam (tid);
			if (heroes.Contains (id)) {
				int index = heroes.IndexOf (id);
				heroes [index] = HeroId.None;
				if (IsBossTeamEmpty (tid)) {
					//auto restore
					if(!allowEmpty)
					heroes [index] = id;
					SaveData();
					if (isShowMessage)
					{
						EventDispatcherPortal.Dispatch(new ShowToastEvent("Boss team does not empty"));
					}
					
				} else {
					SaveData ();
					Common.Utilities.Singleton<GameEvent.EventDispatcher>.Instance.Dispatch (new GameEvent.Events.Hero.TeamDataChangedEvent ());
				}
			} else {
				Debug.Log ("Khong co trong team");
			}
		}

		public bool IsBossTeamEmpty(TeamId id) {
			var heroes = _playerHeroData.GetTeam (id);
			//check team
			for (int i = 0; i < heroes.Count; i++) {
				if (heroes [i] != HeroId.None) {
					return false;
				}
			}

			return true;
		}

		public bool IsAvailableTeamSlot(TeamId id) {
			var heroes = _playerHeroData.GetTeam (id);

			//check team

			for (int i = 0; i < heroes.Count; i++) {
				if (heroes [i] == HeroId.None) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// First slot holding None, or −1 when the team is full.
		/// </summary>
		public int GetAvailableSlot(TeamId id) {
			var heroes = _playerHeroData.GetTeam (id);
			for (int i = 0; i < heroes.Count; i++) {
				if (heroes [i] == HeroId.None) {
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Orders owned heroes by BaseHero's own comparison, reversed to descending, and fills
		/// slots in that order, setting the rest to None; two heroes in three slots give [first,
		/// second, None]. The team length never changes.
		/// </summary>
		public void AutoSetupBossTeam(TeamId id) {
			var hs = _listHero.Values.ToList ();
			hs.Sort ();
			hs.Reverse ();
			int num = hs.Count;
			var heroes = _playerHeroData.GetTeam (id);
			for (int i = 0; i < heroes.Count; i++) {
				if (i < num) {
					heroes [i] = hs [i].HeroId;
				} else {
					heroes [i] = HeroId.None;
				}
			}
			SaveData ();
			Common.Utilities.Singleton<GameEvent.EventDispatcher>.Instance.Dispatch (new GameEvent.Events.Hero.TeamDataChangedEvent ());
		}

		/// <summary>
		/// Copies ids by position: extra ids beyond the team length are dropped and missing ones
		/// become None; null input is ignored without saving.
		/// </summary>
		public void SetTeam(List<HeroId> teamData, TeamId teamId) {
			if (teamData == null) {
				return;
			}

			var num = teamData.Count;
			var heroes = _playerHeroData.GetTeam (teamId);
			for (int i = 0; i < heroes.Count; i++) {
				if (i < num) {
					heroes [i] = teamData [i];
				} else {
					heroes [i] = HeroId.None;
				}
			}

			SaveData ();
			Common.Utilities.Singleton<GameEvent.EventDispatcher>.Instance.Dispatch (new GameEvent.Events.Hero.TeamDataChangedEvent ());
		}
	}
}
