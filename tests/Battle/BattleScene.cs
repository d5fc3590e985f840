using System.Collections.Generic;
using System.Linq;
using Gameplay;
using Hero.Data;
using Hero.UI_Controler;
using MapSystem.UI_Controler;
using MapSystem.UI_Controler.PrepareBattlePanel;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Tests.Battle
{
    // Builds the "Gameplay" scene's objects and a hero prefab as the scene and prefabs hold them.
    public class BattleScene
    {
        public readonly GameplayParameters Parameters = ScriptableObject.CreateInstance<GameplayParameters>();
        public readonly PartyDataGameplay Allies = ScriptableObject.CreateInstance<PartyDataGameplay>();
        public readonly PartyDataGameplay Enemies = ScriptableObject.CreateInstance<PartyDataGameplay>();
        public readonly List<EGameplayEvents> Events = new List<EGameplayEvents>();
        public GameplayManager Manager;
        public GameplayPopUpManager PopUps;
        public GroupButtonCreep CreepButton;
        public readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();

        static BattleScene()
        {
            // Project layer matrix: a side's skill triggers hit only the other side's bodies.
            Physics2D.IgnoreLayerCollision(CommonStaticFields.allyAttackerLayer, CommonStaticFields.allyBodyLayer);
            Physics2D.IgnoreLayerCollision(CommonStaticFields.enemyAttackerLayer, CommonStaticFields.enemyBodyLayer);
            Physics2D.IgnoreLayerCollision(CommonStaticFields.allyAttackerLayer, CommonStaticFields.enemyAttackerLayer);
            Physics2D.IgnoreLayerCollision(CommonStaticFields.allyAttackerLayer, CommonStaticFields.allyAttackerLayer);
            Physics2D.IgnoreLayerCollision(CommonStaticFields.enemyAttackerLayer, CommonStaticFields.enemyAttackerLayer);
        }

        public BattleScene()
        {
            Parameters.GameMode = GameMode.Campaign;
            Parameters.gameplayBackground = GameplayBackground.Forest;
            Parameters.isAutoOnStart = true;
            // The prepare panel always gives three star rewards.
            for (int i = 0; i < 3; i++) Parameters.ListStarReward.Add(new RewardAndGiftStruct { rewardID = 196, rewardValue = 7 });
        }

        // Stats as the game makes them from a hero attribute.
        public static CharacterBaseStats Stats(int health, float damage, float armor = 0, float moveSpeed = 3, float attackSpeed = 1) =>
            new Hero.Models.HeroAttribute { Health = health, Damage = damage, Armor = armor, MoveventSpeed = moveSpeed, AttackSpeed = attackSpeed, CritDamage = 1.5f }
                .GetCharacterBaseStats();

        public static SingleValueConfig Config(params float[] values)
        {
            var config = ScriptableObject.CreateInstance<SingleValueConfig>();
            return EngineHost.Set(config, "affectDuration", values);
        }

        static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

        public static GameObject Child(GameObject parent, string name, int layer = 0)
        {
            var go = new GameObject(name) { layer = layer };
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = Vector3.zero;
            return go;
        }

        static BoxCollider2D Body(GameObject root)
        {
            var box = Add<BoxCollider2D>(Child(root, "Body", CommonStaticFields.allyBodyLayer));
            box.size = new Vector2(1, 2);
            return box;
        }

        // A skill's hit box: a trigger reaching `range` in front, shut until the skill opens it.
        static SkillAffectSender HitBox(GameObject skillGo, float range)
        {
            var affect = Child(skillGo, "Affect", CommonStaticFields.allyAttackerLayer);
            var trigger = Add<BoxCollider2D>(affect);
            trigger.isTrigger = true;
            trigger.size = new Vector2(range, 2);
            trigger.offset = new Vector2(range / 2, 0);
            var sender = Add<SkillAffectSender>(affect);
            affect.SetActive(false);
            return sender;
        }

        // A hero as its prefab holds it: body collider, stats, controller, skill manager and one damage skill
        // (the normal attack) whose trigger reaches `range` in front of the hero.
        public static GameObject HeroPrefab(string name, float skillDamage, float range = 2f, float cooldown = 1f)
        {
            var root = EngineHost.CreatePrefab(name);
            var rigid = Add<Rigidbody2D>(root);
            var skeleton = Add<SkeletonAnimation>(root);
            var components = Add<HeroComponents>(root);
            var controller = Add<HeroController>(root);
            var stats = Add<HeroStatsManager>(root);
            var box = Body(root);
            var layerSetter = Add<CharacterLayerSetter>(box.gameObject);
            var solid = Child(root, "Solid");
            var skill = AddSkill<HeroSkillDamage>(root, SkillNumber.NORMAL, skillDamage, range, cooldown);
            var skills = Add<HeroSkillManager>(root);
            skills.HeroSkills.Add(skill);
            Add<BuffedManager>(root);
            Add<DebuffedManager>(root);
            EngineHost.Set(components, "trans", root.transform);
            EngineHost.Set(components, "statsManager", stats);
            EngineHost.Set(components, "mecanimBox", box);
            EngineHost.Set(components, "buffedManager", root.GetComponent<BuffedManager>());
            EngineHost.Set(components, "debuffedManager", root.GetComponent<DebuffedManager>());
            EngineHost.Set(components, "rigid2D", rigid);
            EngineHost.Set(components, "solidBox", solid);
            EngineHost.Set(components, "skeletonAnimation", skeleton);
            EngineHost.Set(components, "characterLayerSetter", layerSetter);
            EngineHost.Set(components, "heroController", controller);
            EngineHost.Set(components, "heroStatsManager", stats);
            EngineHost.Set(components, "heroSkillManager", skills);
            EngineHost.Set(controller, "heroComponents", components);
            EngineHost.Set(stats, "heroComponents", components);
            EngineHost.Set(stats, "characterType", ECharacterType.Hero);
            return root;
        }

        // A creep as its pooled prefab holds it: body collider, stats, controller and one damage skill.
        public static GameObject CreepPrefab(string name, float skillDamage, float range = 1.5f)
        {
            var root = EngineHost.CreatePrefab(name);
            var rigid = Add<Rigidbody2D>(root);
            var skeleton = Add<SkeletonAnimation>(root);
            var components = Add<CreepComponents>(root);
            var controller = Add<CreepController>(root);
            var stats = Add<CreepStatsManager>(root);
            var skills = Add<CreepSkillManager>(root);
            Add<BuffedManager>(root);
            Add<DebuffedManager>(root);
            var box = Body(root);
            var skillGo = Child(root, "Attack");
            var skill = Add<CreepSkillDamage>(skillGo);
            skill.affectSenders.Add(HitBox(skillGo, range));
            skill.horizontalRange = range;
            EngineHost.Set(skill, "components", components);
            EngineHost.Set(skill, "skillDamages", new SSkillDamages { type = DamagesType.Physic, value = skillDamage, isBaseAttack = true });
            EngineHost.Set(skills, "creepSkills", new List<CreepSkill> { skill });
            foreach (var (field, value) in new (string, object)[] {
                ("trans", root.transform), ("statsManager", stats), ("mecanimBox", box), ("buffedManager", root.GetComponent<BuffedManager>()),
                ("debuffedManager", root.GetComponent<DebuffedManager>()), ("rigid2D", rigid), ("solidBox", Child(root, "Solid")),
                ("skeletonAnimation", skeleton), ("characterLayerSetter", Add<CharacterLayerSetter>(box.gameObject)), ("controller", controller),
                ("creepStatsManager", stats), ("creepSkillManager", skills) })
                EngineHost.Set(components, field, value);
            EngineHost.Set(controller, "creepComponents", components);
            EngineHost.Set(stats, "components", components);
            EngineHost.Set(stats, "characterType", ECharacterType.Creep);
            return root;
        }

        // A damage skill as a hero prefab's child holds it, with its trigger reaching `range` in front.
        public static T AddSkill<T>(GameObject hero, SkillNumber number, float damage, float range, float cooldown) where T : HeroSkillDamage
        {
            var skillGo = Child(hero, number.ToString());
            var skill = Add<T>(skillGo);
            var sender = HitBox(skillGo, range);
            EngineHost.Set(skill, "components", hero.GetComponent<HeroComponents>());
            EngineHost.Set(skill, "skillNumber", number);
            EngineHost.Set(skill, "horizontalRange", range);
            EngineHost.Set(skill, "affectSenders", new List<SkillAffectSender> { sender });
            EngineHost.Set(skill, "cooldownData", Config(cooldown));
            EngineHost.Set(skill, "damageData", Config(damage));
            EngineHost.Set(skill, "skillDamages", new SSkillDamages { type = DamagesType.Physic, isBaseAttack = number == SkillNumber.NORMAL });
            var skills = hero.GetComponent<HeroSkillManager>();
            if (skills != null) skills.HeroSkills.Add(skill);
            return skill;
        }

        public static HeroUnitData Unit(HeroId id, GameObject prefab, CharacterBaseStats stats)
        {
            var unit = new HeroUnitData { HeroID = id, BaseStats = stats, LevelSkills = new List<int> { 1 } };
            return EngineHost.Set(unit, "characterPrefab", prefab);
        }

        public static T Part<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        static CreepSlotVisualUi CreepSlot(GameObject parent, string name)
        {
            var slot = Part<CreepSlotVisualUi>(parent, name);
            EngineHost.Set(slot, "icon", Part<Image>(slot.gameObject, "Icon"));
            EngineHost.Set(slot, "textLevel", Part<Text>(slot.gameObject, "Level"));
            EngineHost.Set(slot, "starManager", Part<HeroStarManager>(slot.gameObject, "Stars"));
            EngineHost.Set(slot, "selectedMark", new GameObject("Mark"));
            return slot;
        }

        // The map's prepare panel as the map screen holds it, sharing the battle's parameter and party assets.
        public static PanelPrepareBattle PreparePanel(GameplayParameters parameters, PartyDataGameplay allies, PartyDataGameplay enemies)
        {
            var go = new GameObject("PreparePanel");
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            var panel = go.AddComponent<PanelPrepareBattle>();
            EngineHost.Set(panel, "_btnNextMap", Part<Button>(go, "Next"));
            EngineHost.Set(panel, "_btnPreMap", Part<Button>(go, "Prev"));
            EngineHost.Set(panel, "_textMap", Part<Text>(go, "MapText"));
            EngineHost.Set(panel, "_allyTeamCreep", Enumerable.Range(0, 4).Select(i => CreepSlot(go, "AllyCreep" + i)).ToList());
            EngineHost.Set(panel, "_enemyTeamCreep", Enumerable.Range(0, 4).Select(i => CreepSlot(go, "EnemyCreep" + i)).ToList());
            EngineHost.Set(panel, "partyAllyData", allies);
            EngineHost.Set(panel, "partyEnemyData", enemies);
            EngineHost.Set(panel, "_allyHeroVisual", Part<HeroVisualUIManager>(go, "AllyHero"));
            EngineHost.Set(panel, "_enemyHeroVisual", new[] { Part<HeroVisualUIManager>(go, "EnemyHero") });
            EngineHost.Set(panel, "enemyHeroSlot", new[] { new GameObject("EnemySlot") });
            EngineHost.Set(panel, "_gameplayParameters", parameters);
            EngineHost.Set(panel, "_starMapManager", Part<StarMapManager>(go, "Stars"));
            EngineHost.Set(panel, "settingPanelRect", Part<RectTransform>(go, "Settings"));
            EngineHost.Set(panel, "toggleLoop", Part<Toggle>(go, "Loop"));
            EngineHost.Set(panel, "textToggleNameFunc", Part<Text>(go, "LoopName"));
            EngineHost.Set(panel, "textSecondCountDown", Part<Text>(go, "CountDown"));
            EngineHost.Set(panel, "showEnemyInfoButton", Part<Button>(go, "EnemyInfo"));
            EngineHost.Set(panel, "enemyPanelRectTransform", Part<RectTransform>(go, "EnemyPanel"));
            go.SetActive(true);
            return panel;
        }

        // Loads the "Gameplay" scene, directly or through `start` (the caller that loads it in the game).
        public void Load(System.Action start = null)
        {
            EngineHost.RegisterScene("Gameplay", Build);
            (start ?? (() => SceneManager.LoadScene("Gameplay")))();
            Xunit.Assert.True(EngineHost.RunUntil(() => Manager != null, 5f));
            EngineHost.Step();
            Manager.gameEvent += e => Events.Add(e);
        }

        GameObject Go(string name)
        {
            var go = new GameObject(name);
            Named[name] = go;
            return go;
        }

        T UiPart<T>(string name) where T : Component => Add<T>(Go(name));

        void Build()
        {
            Manager = Add<GameplayManager>(Go("GameplayManager"));
            var startAnim = UiPart<SkeletonGraphic>("StartFight");
            EngineHost.Set(Manager, "startFightAnim", startAnim);
            EngineHost.Set(Manager, "textGameTimer", UiPart<Text>("Timer"));
            Add<GeneralObjectPool>(Go("Pool"));
            var effector = Add<GameplayEffector>(Go("Effector"));
            EngineHost.Set(effector, "allyHealthBarPrefab", HealthBarPrefab());
            EngineHost.Set(effector, "enemyHealthBarPrefab", HealthBarPrefab());
            EngineHost.Set(effector, "headMarksPrefab", HeadMarksPrefab());
            foreach (var mark in new[] { "stunMark", "charmMark", "poisonMark", "moveSlowMark", "silentMark" })
                EngineHost.Set(effector, mark, Add<GeneralPoolMember>(EngineHost.CreatePrefab(mark)));

            var cacher = Add<GameplayComponentCacher>(Go("Cacher"));
            var camera = Add<Camera>(Go("Main Camera"));
            var cam = Add<CamFollow>(camera.gameObject);
            EngineHost.Set(cam, "mainCamera", camera);
            var bounds = Add<BackgroundBoundaries>(Go("Bounds"));
            EngineHost.Set(bounds, "leftBound", Go("Left").transform);
            EngineHost.Set(bounds, "rightBound", Go("Right").transform);
            var ally = Army<AllyManager>("Ally", Allies, true);
            var enemy = Army<EnemyManager>("Enemy", Enemies, false);
            var toggle = Add<AutoToggleController>(Go("AutoToggle"));
            var button = Add<Button>(toggle.gameObject);
            Add<Image>(toggle.gameObject);
            EngineHost.Set(toggle, "toggleButton", button);
            EngineHost.Set(toggle, "allyManager", ally);
            EngineHost.Set(ally, "toggleController", toggle);
            EngineHost.Set(ally, "playerControllerGroup", UiPart<CanvasGroup>("PlayerInput"));
            var creepDisplay = Add<AllyCreepDisplayManager>(Go("CreepDisplay"));
            EngineHost.Set(creepDisplay, "allyManager", ally);
            EngineHost.Set(ally, "creepDisplayManager", creepDisplay);
            CreepButton = UiPart<GroupButtonCreep>("CreepButton");
            EngineHost.Set(CreepButton, "myRectTransform", Add<RectTransform>(CreepButton.gameObject));
            CreepButton.avatarCreep = UiPart<Image>("CreepAvatar");
            CreepButton.cooldownImage = UiPart<Image>("CreepCooldown");
            CreepButton.cooldownText = UiPart<Text>("CreepCooldownText");
            CreepButton.energyText = UiPart<Text>("CreepEnergy");
            EngineHost.Set(creepDisplay, "listButtonCreep", new[] { CreepButton });
            EngineHost.Set(creepDisplay, "energyBarSlider", UiPart<Slider>("EnergyBar"));
            EngineHost.Set(creepDisplay, "currentEnergyText", UiPart<Text>("Energy"));
            EngineHost.Set(creepDisplay, "maxEnergyText", UiPart<Text>("MaxEnergy"));
            EngineHost.Set(creepDisplay, "manualSelectedSign", UiPart<RectTransform>("NextCreepSign"));

            EngineHost.Set(cacher, "gameplayParameters", Parameters);
            EngineHost.Set(cacher, "allyData", Allies);
            EngineHost.Set(cacher, "enemyData", Enemies);
            foreach (var group in new[] { "campaignComponents", "dailyBossComponents", "worldBossComponents", "darkTowerComponents", "arenaComponents", "aramCampaignComponents", "armyCounter" })
                EngineHost.Set(cacher, group, Go(group));
            EngineHost.Set(cacher, "backgroundBoundaries", bounds);
            EngineHost.Set(cacher, "canvasController", UiPart<RectTransform>("Canvas"));
            EngineHost.Set(cacher, "camFollow", cam);
            EngineHost.Set(cacher, "allyManager", ally);
            EngineHost.Set(cacher, "enemyManager", enemy);
            EngineHost.Set(cacher, "gameplayManager", Manager);
            EngineHost.Set(cacher, "entryPrefab", EngineHost.CreatePrefab("Entry").transform);

            PopUps = Add<GameplayPopUpManager>(Go("PopUps"));
            EngineHost.Set(PopUps, "victoryWord", Go("Victory"));
            EngineHost.Set(PopUps, "defeatWord", Go("Defeat"));
            Named["Victory"].SetActive(false);
            Named["Defeat"].SetActive(false);
        }

        T Army<T>(string name, PartyDataGameplay party, bool isAlly) where T : ArmyManager
        {
            var army = Add<T>(Go(name));
            var heroRoot = Go(name + "HeroRoot");
            var creepRoot = Go(name + "CreepRoot");
            var heroSpot = Go(name + "HeroSpot");
            heroSpot.transform.SetParent(heroRoot.transform);
            var creepSpots = new List<Transform>();
            var fx = new List<ParticleSystem>();
            for (int i = 0; i < 4; i++)
            {
                var spot = Go(name + "CreepSpot" + i);
                spot.transform.SetParent(creepRoot.transform);
                creepSpots.Add(spot.transform);
                fx.Add(Add<ParticleSystem>(spot));
            }
            EngineHost.Set(army, "armyData", party);
            EngineHost.Set(army, "isAlly", isAlly);
            EngineHost.Set(army, "creepSpawnManager", Add<CreepSpawnManager>(Go(name + "CreepSpawner")));
            army.heroSpawnRoot = heroRoot.transform;
            army.creepSpawnRoot = creepRoot.transform;
            army.nexusSpawnRoot = Go(name + "NexusRoot").transform;
            EngineHost.Set(army, "heroSpawnPosition", new[] { heroSpot.transform });
            EngineHost.Set(army, "spawnPosition", creepSpots.ToArray());
            EngineHost.Set(army, "fxSpawn", fx.ToArray());
            EngineHost.Set(army, "armyTextCount", UiPart<Text>(name + "Count"));
            return army;
        }

        static HealthBarPresentation HealthBarPrefab()
        {
            var bar = EngineHost.CreatePrefab("HealthBar");
            var fill = new GameObject("Fill");
            fill.transform.SetParent(bar.transform);
            return EngineHost.Set(Add<HealthBarPresentation>(bar), "fill", fill.transform);
        }

        static OnHeadEffectMarks HeadMarksPrefab()
        {
            var go = EngineHost.CreatePrefab("HeadMarks");
            var member = Add<GeneralPoolMember>(go);
            var marks = Add<OnHeadEffectMarks>(go);
            EngineHost.Set(marks, "thisPrototype", member);
            foreach (var mark in new[] { "buffsArmor", "debuffsArmor", "buffsMoveSpeed", "buffsPhysicDamage", "debuffsPhysicDamage", "debuffsAttackSpeed" })
            {
                var child = new GameObject(mark);
                child.transform.SetParent(go.transform);
                child.SetActive(false);
                EngineHost.Set(marks, mark, child);
            }
            return marks;
        }
    }
}
