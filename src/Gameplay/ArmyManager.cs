/*
 * Runs one side of a battle: it spawns that side's heroes, pooled creeps, turret and nexus, and
 * answers nearest-target queries by x distance. Start reads the game mode and subscribes to
 * gameplay and targetability events; a subclass then picks which spawn methods run. Every spawn
 * path ends in AddSpawnedArmy, which here only broadcasts a change and refreshes the count text.
 * The hero and alive lists grow only through AddHero and AddArmy and shrink through the RemoveDead
 * methods. Spawn roots and the turret offset must be set before spawning, and ARAM queries need
 * the turret and nexus to exist.
 */
using System;
using System.Collections.Generic;
using Gameplay.Combat;
using Hero.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class ArmyManager : MonoBehaviour
    {
        /// <summary>
        /// Source of hero, creep, turret and nexus data plus the creep energy settings for this
        /// side.
        /// </summary>
        [SerializeField]
        protected PartyDataGameplay armyData;
        /// <summary>
        /// Side flag: it decides mirroring, turret automation and which of AllyWin or AllyLose this
        /// side's defeat raises.
        /// </summary>
        [SerializeField]
        protected bool isAlly;

        /// <summary>
        /// Holds the components of the most recently spawned hero; each SpawnHero call overwrites
        /// it.
        /// </summary>
        protected HeroComponents cacheHeroComponents;
        protected CreepComponents cacheCreepComponents;
        protected CreepSystem.Manager.CreepDatabaseManager creepDatabaseManager;

        /// <summary>
        /// Filled by InitCreepStuff; SpawnCreep indexes into it with a creep type index.
        /// </summary>
        protected List<CreepUnitData> listCreep;

        /// <summary>
        /// Heroes of this side; when it empties outside ARAM the match ends.
        /// </summary>
        protected List<HeroController> armyHeroes = new List<HeroController>();
        /// <summary>
        /// Every tracked unit of this side; its size feeds the count text and the max army check.
        /// </summary>
        protected List<ICharacterObject> aliveArmy = new List<ICharacterObject>();
        protected List<HeroUnitData> listHero;

        [SerializeField]
        protected HeroSpawnManager heroSpawnManager;
        [SerializeField]
        protected CreepSpawnManager creepSpawnManager;

        protected Nexus nexus;
        protected Turret turret;

        public Transform heroSpawnRoot;
        [SerializeField]
        protected Transform[] heroSpawnPosition;
        /// <summary>
        /// Starts at -1 so the first read of HeroSpawnPosition yields index 0.
        /// </summary>
        protected int heroSpawnIndex = -1;

        public Transform creepSpawnRoot;
        [SerializeField]
        protected Transform[] spawnPosition;
        /// <summary>
        /// Starts at -1 and steps by 2, so the first creep uses index 1 when there is more than one
        /// point.
        /// </summary>
        protected int creepSpawnIndex = -1;

        public Transform nexusSpawnRoot;

        /// <summary>
        /// Distance along +x from the nexus root to the turret, set by SetUpNexusTurretPosition.
        /// </summary>
        protected float turretOffset;

        [SerializeField]
        protected ParticleSystem[] fxSpawn;

        [SerializeField]
        protected Text armyTextCount;

        /// <summary>
        /// Cap used by IsNotReachMaxArmyCount.
        /// </summary>
        [SerializeField]
        protected int maxArmyCount = 30;

        /// <summary>
        /// Holds its default value until Start reads the configured mode.
        /// </summary>
        protected GameMode gameMode;

        public virtual List<HeroController> ArmyHeroes
        {
            get
            {
                return armyHeroes;
            }
        }

        /// <summary>
        /// Each read advances the index, so every read takes the next point in turn; with 3 points
        /// successive reads give 0, 1, 2, 0.
        /// </summary>
        protected Vector3 HeroSpawnPosition
        {
            get
            {
                heroSpawnIndex = (heroSpawnIndex + 1) % heroSpawnPosition.Length;
                return heroSpawnPosition[heroSpawnIndex].position;
            }
        }

        /// <summary>
        /// Each read moves two points ahead; with 5 points reads give 1, 3, 0, 2, 4, while with 4
        /// points they alternate 1 and 3 only.
        /// </summary>
        protected Vector3 CreepSpawnPosition
        {
            get
            {
                creepSpawnIndex = (creepSpawnIndex + 2) % spawnPosition.Length;
                return spawnPosition[creepSpawnIndex].position;
            }
        }

        /// <summary>
        /// Takes the hero list from armyData and hooks the static Character events that OnDestroy
        /// later removes.
        /// </summary>
        protected virtual void Start()
        {
            gameMode = GameplayComponentCacher.Instance.GameplayParameters.GameMode;
            GameplayManager.Instance.gameEvent += GameplayEventCallback;
            listHero = armyData.listHeroes;
            Character.OnCharacterTargetableChanged += OnCharacterTargetableChanged;
            Character.OnBuildingTargetableChanged += OnBuildingTargetableChanged;
        }

        protected virtual void OnDestroy()
        {
            Character.OnCharacterTargetableChanged -= OnCharacterTargetableChanged;
            Character.OnBuildingTargetableChanged -= OnBuildingTargetableChanged;
        }

        /// <summary>
        /// Receives building changes from both sides. Losing this side's turret opens its nexus to
        /// attack, losing the other side's turret powers up this side's creeps, and losing this
        /// side's nexus ends the match. The other side's nexus falls here too but does nothing, and
        /// any other character type throws.
        /// </summary>
        protected virtual void OnBuildingTargetableChanged(ICharacter building)
        {
            switch (building.CharacterType)
            {
                case ECharacterType.Turret:
                    if (building.IsAlly == isAlly && !building.IsTargetable)
                    {
                        nexus.IsTargetable = true;
                    }
                    else if (building.IsAlly != isAlly && !building.IsTargetable)
                    {
                        creepSpawnManager.PowerUpArmy();
                    }
                    break;
                case ECharacterType.Nexus:
                    if (building.IsAlly == isAlly && !building.IsTargetable)
                    {
                        // The event is phrased from the ally's view, so an enemy nexus falling is
                        // an ally win.
                        if (isAlly)
                        {
                            GameplayManager.Instance.BroastCastGameEvent(EGameplayEvents.AllyLose);
                        }
                        else
                        {
                            GameplayManager.Instance.BroastCastGameEvent(EGameplayEvents.AllyWin);
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Any unit becoming untargetable or targetable counts as an army change for listeners.
        /// </summary>
        protected virtual void OnCharacterTargetableChanged(ICharacter deadCharacted)
        {
            BroastCastChangeEvent();
        }

        /// <summary>
        /// UpdatePrototypeID runs before the creep list is read and pooled, so the pool and
        /// SpawnCreep see the updated entries.
        /// </summary>
        protected virtual void InitCreepStuff()
        {
            creepDatabaseManager = Database.DatabaseManager.Instance.CreepDatabaseManager;
            armyData.UpdatePrototypeID();
            listCreep = armyData.listCreeps;
            CreateCreepPool();
        }

        protected virtual void InitFullTeam()
        {
            for (int i = 0; i < armyData.listHeroes.Count; i++)
            {
                SpawnHero(armyData.listHeroes[i]);
            }
        }

        /// <summary>
        /// Registers each creep prefab's pool member as a prototype, which TakeInstance needs
        /// before it can hand out instances.
        /// </summary>
        protected virtual void CreateCreepPool()
        {
            for (int i = 0; i < listCreep.Count; i++)
            {
                GeneralObjectPool.Current.PushPrototype<GeneralPoolMember>(listCreep[i].CreepPrefab.GetComponent<GeneralPoolMember>());
            }
        }

        /// <summary>
        /// Hook for subclasses; the base class ignores gameplay events.
        /// </summary>
        protected virtual void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
        }

        /// <summary>
        /// Instantiates a fresh hero rather than pooling it, applies stats and skill levels, places
        /// it at the next hero spawn point, then adds any skill items and mirrors it by side.
        /// </summary>
        protected virtual void SpawnHero(HeroUnitData heroData)
        {
            GameObject _temp;
            _temp = Instantiate(heroData.CharacterPrefab);
            _temp.SetActive(true);
            cacheHeroComponents = _temp.GetComponent<HeroComponents>();
            cacheHeroComponents.StatsManager.GetBaseStats(heroData.BaseStats);
            cacheHeroComponents.HeroSkillManager.GetSkillsLevel(heroData.LevelSkills);
            cacheHeroComponents.HeroTransform.position = HeroSpawnPosition;
            cacheHeroComponents.HeroController.heroId = heroData.HeroID;
            AddSpawnedArmy(cacheHeroComponents.HeroController);
            if (heroData.SkillItems != null)
            {
                for (int i = 0; i < heroData.SkillItems.Count; i++)
                {
                    cacheHeroComponents.AddSkillItem(heroData.SkillItems[i]);
                }
            }
            // Taking the absolute x first means the sign set below depends only on isAlly:
            // positive for the ally side, negative for the other.
            Vector3 scale = new Vector3(Mathf.Abs(cacheHeroComponents.HeroTransform.localScale.x), cacheHeroComponents.HeroTransform.localScale.y);
            cacheHeroComponents.HeroTransform.localScale = new Vector3(isAlly ? scale.x : -scale.x, scale.y, scale.z);
        }

        /// <summary>
        /// Spawns the first list entry with a matching id; if none matches, nothing is spawned.
        /// </summary>
        public virtual void SpawnHero(HeroId heroId)
        {
            for (int i = 0; i < listHero.Count; i++)
            {
                if (listHero[i].HeroID == heroId)
                {
                    SpawnHero(listHero[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Places the turret turretOffset units along +x from the nexus root, so
        /// SetUpNexusTurretPosition must run first. Only the non-ally turret is automatic, and it
        /// is mirrored by forcing its x scale negative.
        /// </summary>
        protected virtual void SpawnTurret(TurretUnitData turretUnitData)
        {
            GameObject _temp;
            _temp = Instantiate(turretUnitData.TurretPrefab);
            _temp.SetActive(true);
            _temp.transform.position = nexusSpawnRoot.position + Vector3.right * turretOffset;
            turret = _temp.GetComponent<Turret>();
            turret.GetCharacterData(turretUnitData.BaseStats, turretUnitData.LevelSkills);
            turret.SetParty(isAlly);
            turret.OnCharacterSpawned();
            turret.IsAuto = !isAlly;
            if (!isAlly)
            {
                turret.Transform.localScale = new Vector3(-Mathf.Abs(turret.Transform.localScale.x), turret.Transform.localScale.y, turret.Transform.localScale.z);
            }
        }

        /// <summary>
        /// The nexus is placed exactly on the nexus root and gets no skill levels; a non-ally nexus
        /// is mirrored like the turret.
        /// </summary>
        protected virtual void SpawnNexus(NexusUnitData nexusData)
        {
            GameObject _temp;
            _temp = Instantiate(nexusData.NexusPrefab);
            _temp.SetActive(true);
            _temp.transform.position = nexusSpawnRoot.position;
            nexus = _temp.GetComponent<Nexus>();
            nexus.GetCharacterData(nexusData.BaseStats, null);
            nexus.SetParty(isAlly,nexusData.NexusId,nexusData.NexusLevel);
            nexus.OnCharacterSpawned();
            if (!isAlly)
            {
                nexus.Transform.localScale = new Vector3(-Mathf.Abs(nexus.Transform.localScale.x), nexus.Transform.localScale.y);
            }
        }

        protected virtual void SpawnBuilding()
        {
            SpawnTurret(armyData.turretData);
            SpawnNexus(armyData.nexusData);
        }

        /// <summary>
        /// Detaching each root before moving it keeps the given world position fixed even if the
        /// former parent moves later.
        /// </summary>
        public void SetUpArmySpawnPosition(Vector3 heroPos, Vector3 creepPos)
        {
            heroSpawnRoot.SetParent(null);
            heroSpawnRoot.position = heroPos;
            creepSpawnRoot.SetParent(null);
            creepSpawnRoot.position = creepPos;
        }

        public void SetUpNexusTurretPosition(Vector3 nexusPos, float turretOffsetX)
        {
            nexusSpawnRoot.SetParent(null);
            nexusSpawnRoot.position = nexusPos;
            turretOffset = turretOffsetX;
        }

        /// <summary>
        /// Takes CountPerWave instances of one creep type from the pool, each on the next creep
        /// spawn point with that point's spawn effect, so fxSpawn must have an entry for every
        /// index the point cycle reaches. The skill level passed is CreepLevel minus one, so a
        /// level 1 creep gets skill level 0.
        /// </summary>
        public virtual void SpawnCreep(int creepIndex)
        {
            GeneralPoolMember _temp = null;
            CreepUnitData data = listCreep[creepIndex];
            int count = data.CountPerWave;
            int prototypeId = data.prototypeID;
            int level = data.CreepLevel;
            for (int i = 0; i < count; i++)
            {
                _temp = GeneralObjectPool.Current.TakeInstance(prototypeId, true);
                cacheCreepComponents = _temp.GetComponent<CreepComponents>();
                cacheCreepComponents.Trans.position = CreepSpawnPosition;
                fxSpawn[creepSpawnIndex].Play();
                cacheCreepComponents.StatsManager.GetBaseStats(data.BaseStats);
                cacheCreepComponents.CreepSkillManager.GetSkillLevel(level - 1);
                AddSpawnedArmy(_temp.GetComponent<ICharacterObject>());
            }
        }

        /// <summary>
        /// Same setup as SpawnCreep for a single unit, taking its data directly instead of by
        /// index.
        /// </summary>
        public virtual void SpawnARAMCreep(CreepUnitData creepUnit)
        {
            int prototypeId = creepUnit.prototypeID;
            int level = creepUnit.CreepLevel;
            GeneralPoolMember _temp = GeneralObjectPool.Current.TakeInstance(prototypeId, true);
            cacheCreepComponents = _temp.GetComponent<CreepComponents>();
            cacheCreepComponents.Trans.position = CreepSpawnPosition;
            fxSpawn[creepSpawnIndex].Play();
            cacheCreepComponents.StatsManager.GetBaseStats(creepUnit.BaseStats);
            cacheCreepComponents.CreepSkillManager.GetSkillLevel(level - 1);
            AddSpawnedArmy(_temp.GetComponent<ICharacterObject>());
        }


        /// <summary>
        /// Fetches the database manager lazily, since InitCreepStuff may not have run in modes
        /// without regular creeps.
        /// </summary>
        public virtual CreepComponents SpawnHenchman(GameObject prefab, CreepSystem.Models.CreepId id, int level, float timeLife = -1f)
        {
            if (creepDatabaseManager == null)
            {
                creepDatabaseManager = Database.DatabaseManager.Instance.CreepDatabaseManager;
            }

            return SpawnSpecialCreepWithStats(prefab, creepDatabaseManager.GetHenchmanBaseStats(id, level), timeLife);
        }

        /// <summary>
        /// Looks up the pool prototype from the prefab, so the prefab must already be registered
        /// with the pool. The unit is not moved to a spawn point; timeLife, -1 by default, is
        /// passed on with the stats.
        /// </summary>
        public virtual CreepComponents SpawnSpecialCreepWithStats(GameObject prefab, CharacterBaseStats baseStats, float timeLife = -1f)
        {
            GeneralPoolMember _temp = null;
            int prototypeId = prefab.GetComponent<GeneralPoolMember>().PrototypeId;
            _temp = GeneralObjectPool.Current.TakeInstance(prototypeId, true);
            _temp.GetComponent<StatsManager>().GetBaseStats(baseStats, timeLife);
            AddSpawnedArmy(_temp.GetComponent<ICharacterObject>());

            return _temp.gameObject.GetComponent<CreepComponents>();
        }

        public void AddHero(HeroController addedHero)
        {
            armyHeroes.Add(addedHero);
        }

        public void AddArmy(ICharacterObject addedArmy)
        {
            aliveArmy.Add(addedArmy);
        }

        public void AddArmy(CharacterController characterController, ECharacterType character)
        {
            aliveArmy.Add(characterController);
        }

        public virtual int GetAliveArmyCount()
        {
            return aliveArmy.Count;
        }

        public virtual int GetAliveHeroCount()
        {
            return armyHeroes.Count;
        }

        /// <summary>
        /// Derived by subtraction, so it is a creep count only when each hero is also in aliveArmy;
        /// 10 alive units with 3 heroes give 7.
        /// </summary>
        public virtual int GetAliveCreepCount()
        {
            return GetAliveArmyCount() - GetAliveHeroCount();
        }

        /// <summary>
        /// Notifies and refreshes the count text only; adding the unit to a list is left to AddArmy
        /// and AddHero.
        /// </summary>
        protected virtual void AddSpawnedArmy(ICharacterObject icb)
        {
            BroastCastChangeEvent();
            PresentArmyTextCount();
        }

        public virtual void BroastCastChangeEvent()
        {
        }

        /// <summary>
        /// Needs armyTextCount assigned in the inspector.
        /// </summary>
        public virtual void PresentArmyTextCount()
        {
            armyTextCount.text = CommonStaticFields.NumberToString(aliveArmy.Count);
        }

        /// <summary>
        /// The Contains check makes removing an untracked or already removed unit a no-op, with no
        /// broadcast.
        /// </summary>
        public virtual void RemoveDeadArmy(ICharacterObject unit)
        {
            if (aliveArmy.Contains(unit))
            {
                aliveArmy.Remove(unit);
                BroastCastChangeEvent();
                PresentArmyTextCount();
            }
        }

        public Action<HeroId> onHeroDead;
        /// <summary>
        /// Removing the last hero ends the match outside ARAM. onHeroDead receives the heroId
        /// argument, which is None unless the caller passes one, and fires only when the hero was
        /// in the list.
        /// </summary>
        public virtual void RemoveDeadHero(HeroController deadHero, HeroId heroId = HeroId.None)
        {
            if (armyHeroes.Contains(deadHero))
            {
                armyHeroes.Remove(deadHero);
                if (armyHeroes.Count <= 0)
                {
                    if (gameMode != GameMode.ARAM_Campaign)
                    {
                        GameplayManager.Instance.BroastCastGameEvent(isAlly ? EGameplayEvents.AllyLose : EGameplayEvents.AllyWin);
                    }
                }
                if (onHeroDead != null) onHeroDead.Invoke(heroId);
            }
        }

        public virtual void RemoveDeadUnit(CharacterController characterController, ECharacterType characterType)
        {
            if (aliveArmy.Contains(characterController))
            {
                aliveArmy.Remove(characterController);
                BroastCastChangeEvent();
                PresentArmyTextCount();
            }
        }

        /// <summary>
        /// Scans x distance only and considers only targetable units strictly closer than 100; ties
        /// keep the earlier unit. With finder at 5 and units at 2 and 9, distances 3 and 4 pick the
        /// first. In ARAM the turret, then the nexus, wins when strictly closer than that best
        /// unit. Returns null when nothing qualifies; other modes throw.
        /// </summary>
        public virtual Transform GetTheNearstTargetableArmy(float finderPosition)
        {
            float _minRange = 100;
            int _nearestIndex = -1;
            float _diff = 0;
            float _tempPos = 0;
            for (int i = 0; i < aliveArmy.Count; i++)
            {
                if (!aliveArmy[i].IsTargetable)
                {
                    continue;
                }
                _tempPos = aliveArmy[i].GetXPosition();
                _diff = Mathf.Abs(finderPosition - _tempPos);
                if (_diff < _minRange)
                {
                    _minRange = _diff;
                    _nearestIndex = i;
                }
            }

            switch (gameMode)
            {
                case GameMode.Campaign:
                case GameMode.WorldBoss:
                case GameMode.DailyBoss:
                case GameMode.DarkTower:
                case GameMode.Arena:
                case GameMode.Event:
                    if (_nearestIndex >= 0)
                        return aliveArmy[_nearestIndex].GetTransform();
                    break;
                case GameMode.ARAM_Campaign:
                    if (turret.IsTargetable)
                    {
                        float turretDiff = Mathf.Abs(finderPosition - turret.Transform.position.x);
                        if (turretDiff < _minRange)
                        {
                            // The return right after means the nexus test is never reached with
                            // this value.
                            _minRange = turretDiff;
                            return turret.Transform;
                        }
                    }
                    if (nexus.IsTargetable)
                    {
                        float nexusDiff = Mathf.Abs(finderPosition - nexus.Transform.position.x);
                        if (nexusDiff < _minRange)
                        {
                            return nexus.Transform;
                        }
                    }
                    if (_nearestIndex >= 0)
                        return aliveArmy[_nearestIndex].GetTransform();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return null;
        }

        /// <summary>
        /// Same x-distance scan over heroes only, using the isTargetable field. With a hero found,
        /// ARAM still prefers a closer turret or nexus; with none, the search falls back to the
        /// whole army, ARAM first checking buildings within 100.
        /// </summary>
        public virtual Transform GetTheNearstTargetableHero(float finderPosition)
        {
            float _minRange = 100;
            int _nearestIndex = -1;
            float _diff = 0;
            float _tempPos = 0;
            for (int i = 0; i < armyHeroes.Count; i++)
            {
                if (!armyHeroes[i].isTargetable)
                {
                    continue;
                }
                _tempPos = armyHeroes[i].GetXPosition();
                _diff = Mathf.Abs(finderPosition - _tempPos);
                if (_diff < _minRange)
                {
                    _minRange = _diff;
                    _nearestIndex = i;
                }
            }
            if (_nearestIndex >= 0)
            {
                switch (gameMode)
                {
                    case GameMode.Campaign:
                    case GameMode.WorldBoss:
                    case GameMode.DailyBoss:
                    case GameMode.DarkTower:
                    case GameMode.Arena:
                    case GameMode.Event:
                        return armyHeroes[_nearestIndex].GetTransform();
                    case GameMode.ARAM_Campaign:
                        if (turret.IsTargetable)
                        {
                            float turretDiff = Mathf.Abs(finderPosition - turret.Transform.position.x);
                            if (turretDiff < _minRange)
                            {
                                return turret.Transform;
                            }
                        }
                        if (nexus.IsTargetable)
                        {
                            float nexusDiff = Mathf.Abs(finderPosition - nexus.Transform.position.x);
                            if (nexusDiff < _minRange)
                            {
                                return nexus.Transform;
                            }
                        }
                        return armyHeroes[_nearestIndex].GetTransform(); ;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                switch (gameMode)
                {
                    case GameMode.Campaign:
                    case GameMode.WorldBoss:
                    case GameMode.DailyBoss:
                    case GameMode.DarkTower:
                    case GameMode.Arena:
                    case GameMode.Event:
                        return GetTheNearstTargetableArmy(finderPosition);
                    case GameMode.ARAM_Campaign:
                        if (turret.IsTargetable)
                        {
                            float turretDiff = Mathf.Abs(finderPosition - turret.Transform.position.x);
                            if (turretDiff < _minRange)
                            {
                                return turret.Transform;
                            }
                        }
                        if (nexus.IsTargetable)
                        {
                            float nexusDiff = Mathf.Abs(finderPosition - nexus.Transform.position.x);
                            if (nexusDiff < _minRange)
                            {
                                return nexus.Transform;
                            }
                        }
                        return GetTheNearstTargetableArmy(finderPosition);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Expects at least one hero; the integer Random.Range excludes its upper bound, so any
        /// index from 0 to Count minus 1 can be picked.
        /// </summary>
        public virtual Vector3 GetRandomHeroPosition()
        {
            return armyHeroes[UnityEngine.Random.Range(0, armyHeroes.Count)].GetPosition();
        }

        /// <summary>
        /// Unlike GetRandomHeroPosition, an empty hero list yields 0 here.
        /// </summary>
        public virtual float GetRandomHeroXPosition()
        {
            if (armyHeroes.Count > 0)
            {
                return armyHeroes[UnityEngine.Random.Range(0, armyHeroes.Count)].GetXPosition();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// With the default cap of 30, 29 alive units still return true and 30 return false.
        /// </summary>
        public bool IsNotReachMaxArmyCount()
        {
            return aliveArmy.Count < maxArmyCount;
        }

        /// <summary>
        /// Sums current health over heroes still in the list, so dead heroes already removed add
        /// nothing.
        /// </summary>
        public int GetCurrentTotalHeroHealth()
        {
            int _totalCurHealth = 0;
            for (int i = 0; i < armyHeroes.Count; i++)
            {
                _totalCurHealth += armyHeroes[i].CurrentHealth;
            }
            return _totalCurHealth;
        }

        /// <summary>
        /// Sums max health of the same heroes, giving the denominator for a team health ratio.
        /// </summary>
        public int GetTotalHeroHealth()
        {
            int _totalCurHealth = 0;
            for (int i = 0; i < armyHeroes.Count; i++)
            {
                _totalCurHealth += armyHeroes[i].MaxHealth;
            }
            return _totalCurHealth;
        }

        /// <summary>
        /// Valid only after SpawnTurret has run.
        /// </summary>
        public virtual Transform GetTurretTransform()
        {
            return turret.Transform;
        }

        public virtual Transform GetNexusTransform()
        {
            return nexus.Transform;
        }
    }
}
