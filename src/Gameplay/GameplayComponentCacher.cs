/*
 * Builds a battle scene from the GameMode stored in the serialized GameplayParameters and exposes
 * the scene's managers and UI through a static Instance. On Awake it stores itself as Instance and
 * runs SceneInitialization, a fixed sequence of setup steps that each switch on the same GameMode.
 * These steps enable UI groups, size the camera, set map boundaries and spawn points, instantiate
 * the background and entry objects, and show arena buff flags. Five steps throw
 * ArgumentOutOfRangeException for an unhandled mode, the control-button step only logs an error,
 * and the flag step ignores it.
 */
using System;
using Arena_System.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Gameplay
{
	public class GameplayComponentCacher : MonoBehaviour
	{
		[Header("Gameplay Data")]
		[SerializeField] private GameplayParameters gameplayParameters;
		/// <summary>
		/// Besides being exposed as properties, these supply listArenaBuff to SetUpFlagShower in
		/// Arena mode.
		/// </summary>
		[SerializeField] private PartyDataGameplay allyData;
		[SerializeField] private PartyDataGameplay enemyData;
		/// <summary>
		/// Each flag shower receives one sprite per arena buff entry of its side.
		/// </summary>
		[SerializeField] private PartyFlagShower allyFlagShower;
		[SerializeField] private PartyFlagShower enemyFlagShower;

		[Header("UI Components")]
		[SerializeField] private GroupButtonSkill buttonNormalAttack;
		[SerializeField] private GroupButtonSkill buttonSkill1;
		[SerializeField] private GroupButtonSkill buttonSkill2;
		[SerializeField] private GroupButtonSkill buttonSkill3;
		/// <summary>
		/// Returned by GetTurretButtonSkillVisual, and only while the mode is ARAM_Campaign.
		/// </summary>
		[SerializeField] private GroupButtonSkill turretButtonSkill1;
		[SerializeField] private GroupButtonSkill turretButtonSkill2;

		/// <summary>
		/// SetUpControlButtons activates one of these roots per mode, with Event reusing
		/// dailyBossComponents; this class never deactivates any of them.
		/// </summary>
		[SerializeField] private GameObject campaignComponents;
		[SerializeField] private GameObject dailyBossComponents;
		[SerializeField] private GameObject worldBossComponents;
		[SerializeField] private GameObject darkTowerComponents;
		[SerializeField] private GameObject arenaComponents;
		[SerializeField] private GameObject aramCampaignComponents;

		[Space(10)]
		[SerializeField] private BackgroundBoundaries backgroundBoundaries;
		[SerializeField] private RectTransform canvasController;
		[SerializeField] private CamFollow camFollow;
		[SerializeField] private AllyManager allyManager;
		[SerializeField] private EnemyManager enemyManager;
		[SerializeField] private GameplayManager gameplayManager;
		[SerializeField] private BossHealthBarUI bossHealthBarUI;
		/// <summary>
		/// Activated in every handled mode except DarkTower and Arena.
		/// </summary>
		[SerializeField] private GameObject armyCounter;
		/// <summary>
		/// SetUpEntries instantiates this in mirrored pairs, one per side.
		/// </summary>
		[SerializeField] private Transform entryPrefab;

		[Header("Arena Flags")]
		[SerializeField] private Sprite damageBuffFlag;
		[SerializeField] private Sprite magicDamageBuffFlag;
		[SerializeField] private Sprite hpBuffFlag;
		[SerializeField] private Sprite atkSpeedBuffFlag;
		[SerializeField] private Sprite armorBuffFlag;
		[SerializeField] private Sprite magicResistBuffFlag;

		/// <summary>
		/// Instance is assigned before the setup steps run, so it is already set while they
		/// execute; a second instance awakening later overwrites it.
		/// </summary>
		private void Awake()
		{
			Instance = this;
			SceneInitialization();
		}


		public RectTransform CanvasController { get { return canvasController; } }
		/// <summary>
		/// Set only in Awake, so it stays null until some instance has awakened.
		/// </summary>
		public static GameplayComponentCacher Instance { get; private set; }
		public CamFollow CamFollow { get { return camFollow; } }
		public AllyManager AllyManager { get { return allyManager; } }
		public EnemyManager EnemyManager { get { return enemyManager; } }
		public GameplayManager GameplayManager { get { return gameplayManager; } }
		public PartyDataGameplay AllyData { get { return allyData; } }
		public PartyDataGameplay EnemyData { get { return enemyData; } }
		public GameplayParameters GameplayParameters { get { return gameplayParameters; } }
		public BossHealthBarUI BossHealthBarUI { get { return bossHealthBarUI; } }
		public BackgroundBoundaries Boundaries { get { return backgroundBoundaries; } }

		/// <summary>
		/// The mode check comes before the switch, so outside Campaign every input returns null,
		/// including values that would otherwise throw. In Campaign, NORMAL and Skill1 to Skill3
		/// map to buttons, while Skill4 and PASSIVE have none. For example, ARAM_Campaign with
		/// Skill1 returns null here but a turret button from the next method.
		/// </summary>
		public GroupButtonSkill GetButtonSkillVisual(SkillNumber skillNumber)
		{
			if (gameplayParameters.GameMode != GameMode.Campaign)
				return null;
			switch (skillNumber) {
				case SkillNumber.NORMAL: return buttonNormalAttack;
				case SkillNumber.Skill1: return buttonSkill1;
				case SkillNumber.Skill2: return buttonSkill2;
				case SkillNumber.Skill3: return buttonSkill3;

				case SkillNumber.Skill4:
				case SkillNumber.PASSIVE:
				return null;
				default:
				throw new ArgumentOutOfRangeException("skillNumber", skillNumber, null);
			}
		}

		/// <summary>
		/// Only Skill1 and Skill2 have turret buttons; every other known skill number returns null,
		/// and unknown values throw only when the mode is ARAM_Campaign.
		/// </summary>
		public GroupButtonSkill GetTurretButtonSkillVisual(SkillNumber skillNumber)
		{
			if (gameplayParameters.GameMode != GameMode.ARAM_Campaign)
				return null;
			switch (skillNumber) {
				case SkillNumber.NORMAL: return null;
				case SkillNumber.Skill1: return turretButtonSkill1;
				case SkillNumber.Skill2: return turretButtonSkill2;
				case SkillNumber.Skill3: return null;
				case SkillNumber.Skill4: return null;
				case SkillNumber.PASSIVE: return null;
				default:
				throw new ArgumentOutOfRangeException("skillNumber", skillNumber, null);
			}
		}

		/// <summary>
		/// Public, so it can run again after Awake; a second run instantiates another background
		/// and another pair of entries. SetUpControlButtons goes first and only logs on an unknown
		/// mode, so that mode's error appears before SetUpOrthographicCamera throws and halts the
		/// remaining steps.
		/// </summary>
		public void SceneInitialization()
		{
			SetUpControlButtons();
			SetUpOrthographicCamera();
			SetMapLength();
			SetUpDropArmyPosition();
			SetUpBackground();
			SetUpEntries();
			SetUpFlagShower();
		}

		private void SetUpBackground()
		{
			// The prefab is looked up under a Background folder inside Resources by the name in
			// gameplayBackground. If it is missing, only an error is logged; SceneInitialization
			// still runs the later steps, so the scene simply has no background.
			var backgroundPrefab = Resources.Load<Transform>("Background/" + gameplayParameters.gameplayBackground);
			if (backgroundPrefab == null) {
				Debug.LogError("Wrong Gameplay Background Path");
				return;
			}
			var background = Instantiate(backgroundPrefab);
			switch (gameplayParameters.GameMode) {
				case GameMode.Campaign:
				background.localScale = new Vector3(1.5f, 1.5f, 1f);
				break;
				case GameMode.WorldBoss:
				background.localScale = new Vector3(1.3f, 1.3f, 1f);
				break;
				case GameMode.DailyBoss:
				background.localScale = new Vector3(1.5f, 1.5f, 1f);
				break;
				case GameMode.DarkTower:
				background.localScale = new Vector3(1.3f, 1.3f, 1f);
				break;
				case GameMode.Arena:
				background.localScale = new Vector3(1.3f, 1.3f, 1f);
				break;
				case GameMode.Event:
				background.localScale = new Vector3(1.5f, 1.5f, 1f);
				break;
				case GameMode.ARAM_Campaign:
				// ARAM_Campaign gets the largest scale and is also raised 2.5 units, unlike every
				// other mode.
				background.localScale = new Vector3(2.5f, 2.5f, 1f);
				background.transform.position += Vector3.up * 2.5f;
				break;
				default:
				throw new ArgumentOutOfRangeException();
			}
		}

		private void SetUpControlButtons()
		{
			switch (gameplayParameters.GameMode) {
				case GameMode.Campaign:
				campaignComponents.SetActive(true);
				armyCounter.SetActive(true);
				break;
				case GameMode.WorldBoss:
				worldBossComponents.SetActive(true);
				armyCounter.SetActive(true);
				break;
				case GameMode.DailyBoss:
				dailyBossComponents.SetActive(true);
				armyCounter.SetActive(true);
				break;
				case GameMode.DarkTower:
				darkTowerComponents.SetActive(true);
				break;
				case GameMode.Arena:
				arenaComponents.SetActive(true);
				break;
				case GameMode.Event:
				dailyBossComponents.SetActive(true);
				armyCounter.SetActive(true);
				break;
				case GameMode.ARAM_Campaign:
				aramCampaignComponents.SetActive(true);
				armyCounter.SetActive(true);
				break;
				
				default:
				Debug.LogError("Lack of case " + gameplayParameters.GameMode);
				break;
			}
		}

		private void SetUpOrthographicCamera()
		{
			// Every case either assigns size or throws, so the initial 0 is never applied to the
			// camera.
			float size = 0;
			switch (gameplayParameters.GameMode) {
				case GameMode.Campaign:
				size = 7f;
				break;
				case GameMode.WorldBoss:
				size = 6f;
				break;
				case GameMode.DailyBoss:
				size = 7f;
				break;
				case GameMode.DarkTower:
				size = 6f;
				break;
				case GameMode.Arena:
				size = 6f;
				break;
				case GameMode.Event:
				size = 7f;
				break;
				case GameMode.ARAM_Campaign:
				size = 8f;
				break;
				default:
				throw new ArgumentOutOfRangeException();
			}
			camFollow.OrthographicSize = size;
		}

		/// <summary>
		/// The two arguments are the left and right x limits. WorldBoss alone is asymmetric (-15 to
		/// 5), and ARAM_Campaign is the widest at ±33.
		/// </summary>
		private void SetMapLength()
		{
			switch (gameplayParameters.GameMode) {
				case GameMode.Campaign:
				backgroundBoundaries.SetBoundariesPosition(-22.5f, 22.5f);
				break;
				case GameMode.DailyBoss:
				backgroundBoundaries.SetBoundariesPosition(-26f, 26f);
				break;
				case GameMode.WorldBoss:
				backgroundBoundaries.SetBoundariesPosition(-15f, 5f);
				break;
				case GameMode.DarkTower:
				backgroundBoundaries.SetBoundariesPosition(-15f, 15f);
				break;
				case GameMode.Arena:
				backgroundBoundaries.SetBoundariesPosition(-15f, 15f);
				break;
				case GameMode.Event:
				backgroundBoundaries.SetBoundariesPosition(-20f, 20f);
				break;
				case GameMode.ARAM_Campaign:
				backgroundBoundaries.SetBoundariesPosition(-33f, 33f);
				break;
				default:
				throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Each mode places the ally and enemy spawn points and clamps the camera. Only Campaign
		/// and ARAM_Campaign pass a non-zero second position. The clamp stays inside the map from
		/// SetMapLength: Campaign clamps to ±14 on a ±22.5 map, and ARAM_Campaign to ±26 on ±33.
		/// </summary>
		private void SetUpDropArmyPosition()
		{
			switch (gameplayParameters.GameMode) {
				case GameMode.Campaign:
				allyManager.SetUpArmySpawnPosition(new Vector3(-8f, -4f, 0), new Vector3(-20, -2.05f, 0));
				enemyManager.SetUpArmySpawnPosition(new Vector3(8f, -3.5f, 0), new Vector3(20, -2f, 0));
				camFollow.SetClamp(-14f, 14f);
				break;
				case GameMode.WorldBoss:
				allyManager.SetUpArmySpawnPosition(new Vector3(-12f, -3.05f, 0), Vector3.zero);
				enemyManager.SetUpArmySpawnPosition(new Vector3(7f, -3f, 0), Vector3.zero);
				camFollow.SetClamp(-6.5f, 6.5f);
				break;
				case GameMode.DailyBoss:
				allyManager.SetUpArmySpawnPosition(new Vector3(-12f, -3.05f, 0), Vector3.zero);
				enemyManager.SetUpArmySpawnPosition(new Vector3(12f, -3f, 0), Vector3.zero);
				camFollow.SetClamp(-14f, 14f);
				break;
				case GameMode.DarkTower:
				allyManager.SetUpArmySpawnPosition(new Vector3(-12f, -3.05f, 0), Vector3.zero);
				enemyManager.SetUpArmySpawnPosition(new Vector3(12f, -3f, 0), Vector3.zero);
				camFollow.SetClamp(-6.5f, 6.5f);
				break;
				case GameMode.Arena:
				allyManager.SetUpArmySpawnPosition(new Vector3(-12f, -3.05f, 0), Vector3.zero);
				enemyManager.SetUpArmySpawnPosition(new Vector3(12f, -3f, 0), Vector3.zero);
				camFollow.SetClamp(-6.5f, 6.5f);
				break;
				case GameMode.Event:
				allyManager.SetUpArmySpawnPosition(new Vector3(-12f, -3.05f, 0), Vector3.zero);
				enemyManager.SetUpArmySpawnPosition(new Vector3(12f, -3f, 0), Vector3.zero);
				camFollow.SetClamp(-14f, 14f);
				break;
				case GameMode.ARAM_Campaign:
				allyManager.SetUpArmySpawnPosition(new Vector3(-28f, -3.05f, 0), new Vector3(-31, -2.05f, 0) );
				enemyManager.SetUpArmySpawnPosition(new Vector3(28f, -3f, 0), new Vector3(31, -2f, 0));
				// The nexus turrets sit at x = ±33, the exact map edges that SetMapLength sets for
				// this mode. The numeric argument has opposite signs for the two sides.
				allyManager.SetUpNexusTurretPosition(new Vector3(-33f,-2.05f,0),20);
				enemyManager.SetUpNexusTurretPosition(new Vector3(33f,-2f,0), -20);
				camFollow.SetClamp(-26f, 26f);
				break;
				default:
				throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Creates an entry for each side in Campaign, DarkTower, Arena and Event, and none in
		/// WorldBoss, DailyBoss or ARAM_Campaign. The x offsets track the map limits: Campaign ±23
		/// against ±22.5, DarkTower and Arena ±15.5 against ±15, and Event ±20 against ±20.
		/// </summary>
		private void SetUpEntries()
		{
			Transform entry;
			Transform belongToRival = null;

			switch (gameplayParameters.GameMode) {
				case GameMode.Campaign:
				entry = Instantiate(entryPrefab);
				entry.localScale = new Vector3(1, 1);
				entry.position = new Vector3(-23f, -2.65f);

				belongToRival = Instantiate(entryPrefab);
				// A negative x scale mirrors the rival's entry so it faces the opposite way from
				// the ally one.
				belongToRival.localScale = new Vector3(-1, 1);
				belongToRival.position = new Vector3(23f, -2.65f);
				break;
				case GameMode.WorldBoss:
				break;
				case GameMode.DailyBoss:
				break;
				case GameMode.DarkTower:
				case GameMode.Arena:
				entry = Instantiate(entryPrefab);
				entry.localScale = new Vector3(1, 1);
				entry.position = new Vector3(-15.5f, -2.65f);

				belongToRival = Instantiate(entryPrefab);
				belongToRival.localScale = new Vector3(-1, 1);
				belongToRival.position = new Vector3(15.5f, -2.65f);
				break;
				case GameMode.Event:
				entry = Instantiate(entryPrefab);
				entry.localScale = new Vector3(1, 1);
				entry.position = new Vector3(-20f, -2.65f);

				belongToRival = Instantiate(entryPrefab);
				belongToRival.localScale = new Vector3(-1, 1);
				belongToRival.position = new Vector3(20f, -2.65f);
				break;
				case GameMode.ARAM_Campaign:
				break;
				default:
				throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Only Arena shows flags. AddFlags is called once per list entry in list order, so a
		/// repeated buff type is added twice, and a None entry passes a null sprite.
		/// </summary>
		private void SetUpFlagShower()
		{
			switch (gameplayParameters.GameMode) {
				case GameMode.Arena:
				foreach (var buffType in allyData.listArenaBuff) {
					allyFlagShower.AddFlags(GetFlagSprite(buffType));
				}
				foreach (var buffType in enemyData.listArenaBuff) {
					enemyFlagShower.AddFlags(GetFlagSprite(buffType));
				}
				break;
				case GameMode.Campaign:
				case GameMode.WorldBoss:
				case GameMode.DailyBoss:
				case GameMode.DarkTower:
				case GameMode.Event:
				case GameMode.ARAM_Campaign:
				default:
				break;
			}
		}

		/// <summary>
		/// None breaks out of the switch and falls through to return null, while a value outside
		/// the enum throws.
		/// </summary>
		private Sprite GetFlagSprite(BuffType type)
		{
			switch (type) {
				case BuffType.Damage: return damageBuffFlag;
				case BuffType.MagicDamage: return magicDamageBuffFlag;
				case BuffType.HP: return hpBuffFlag;
				case BuffType.AtkSpeed: return atkSpeedBuffFlag;
				case BuffType.Armor: return armorBuffFlag;
				case BuffType.MagicResist: return magicResistBuffFlag;
				case BuffType.None:
				break;
				default:
				throw new ArgumentOutOfRangeException("type", type, null);
			}
			return null;
		}
	}
}
