/*
 * Runs the player's side of a battle as a scene-wide singleton built on ArmyManager. Start sets
 * the side up according to the game mode. GameplayEventCallback then turns the component and its
 * UI input on when the match starts and off when it is won or lost. Keyboard keys, the on-screen
 * joystick and the pointer buttons are all passed to one selected hero, and Update stops early
 * while no hero is selected. Other code reads Instance and CurrentSelectedHero, and can listen to
 * the static allyUpdated event.
 */
using System;
using UnityEngine;
namespace Gameplay
{
    public class AllyManager : ArmyManager
    {
        [Space(10)]
        static AllyManager instance;
        [SerializeField] private AllyCreepDisplayManager creepDisplayManager;
        /// <summary>
        /// Null until InitFullTeam runs. ARAM_Campaign never calls InitFullTeam, so in that mode it
        /// stays null and Update does nothing.
        /// </summary>
        private HeroController currentSelectedHero;
        [HeaderAttribute("UI Components")]
        [SerializeField] private AutoToggleController toggleController;

        [SerializeField] private CanvasGroup playerControllerGroup;

        public delegate void AllyChange();
        /// <summary>
        /// Static, so subscribers outlive any one manager; OnDestroy sets it to null to drop them
        /// all.
        /// </summary>
        public static event AllyChange allyUpdated;

        public static AllyManager Instance
        {
            get
            {
                return instance;
            }
        }
        public HeroController CurrentSelectedHero
        {
            get
            {
                return currentSelectedHero;
            }
        }

        private void Awake()
        {
            instance = this;
        }

        protected override void InitFullTeam()
        {
            base.InitFullTeam();
            // Assumes the base call leaves at least one hero in armyHeroes; an empty roster makes
            // this index throw.
            currentSelectedHero = armyHeroes[0];
        }

        protected override void Start()
        {
            base.Start();
            GameplayParameters gameParams = GameplayComponentCacher.Instance.GameplayParameters;
            // Campaign lets the player switch auto mode, taking its start value from the
            // parameters. Boss, tower, arena and event modes force auto on and lock the toggle.
            // ARAM_Campaign spawns heroes and creeps in waves instead of building a full team.
            switch (gameMode)
            {
                case GameMode.Campaign:
                    InitCreepStuff();
                    InitDisplayerStats();
                    GameplayManager.isAutoOnStart = gameParams.isAutoOnStart;
                    toggleController.SetToggleState(GameplayManager.isAutoOnStart, true);
                    toggleController.SetInteractable(true);
                    InitFullTeam();
                    break;
                case GameMode.WorldBoss:
                case GameMode.DailyBoss:
                case GameMode.DarkTower:
                case GameMode.Arena:
                case GameMode.Event:
                    toggleController.SetToggleState(true, true);
                    toggleController.SetInteractable(false);
                    GameplayManager.isAutoOnStart = true;
                    InitFullTeam();
                    break;
                case GameMode.ARAM_Campaign:
                    InitCreepStuff();
                    SpawnBuilding();
                    // Passes the hero limit and the revive cooldown settings (start value, step
                    // time and increase) to the spawner.
                    heroSpawnManager.Init(this, armyData.listHeroes, false, gameParams.maxAliveHero, gameParams.invokeCooldown
                        , gameParams.startDeadCooldown, gameParams.timeStepToRaiseDeadCooldown, gameParams.deadCooldownIncreasement);
                    creepSpawnManager.GetARAMCreepData(this, listCreep, gameParams.delayEachWave, gameParams.delayEachUnit
                        , gameParams.waveCountToSpawnCannon, gameParams.bonusDamageAfterDestroyTower, gameParams.bonusArmorAfterDestroyTower);
                    break;
                default:
                    // Any mode added to GameMode without a case here stops Start with this
                    // exception.
                    throw new ArgumentOutOfRangeException();
            }
        }
        protected void Update()
        {
            if (currentSelectedHero == null)
            {
                return;
            }
            // The else-if chain handles at most one key change per frame; if A goes down in the
            // same frame D is released, only the A press is sent.
            if (Input.GetKeyDown(KeyCode.A))
            {
                OnPointerDownLeft();
            }
            else if (Input.GetKeyUp(KeyCode.A))
            {
                OnPointerUpLeft();
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                OnPointerDownRight();

            }
            else if (Input.GetKeyUp(KeyCode.D))
            {
                OnPointerUpRight();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            allyUpdated = null;
            instance = null;
        }

        public override void RemoveDeadHero(HeroController deadHero, Hero.Data.HeroId heroId = Hero.Data.HeroId.None)
        {
            // Heroes not in this roster are ignored, so a second call for the same hero does
            // nothing.
            if (armyHeroes.Contains(deadHero))
            {
                // Remove this dead hero from our roster.
                armyHeroes.Remove(deadHero);

                // Trigger lose event if there is no other hero left in this manager.
                if (armyHeroes.Count == 0)
                {
                    // In ARAM_Campaign an empty roster does not end the match here.
                    if (gameMode != GameMode.ARAM_Campaign)
                    {
                        GameplayManager.Instance.BroastCastGameEvent(EGameplayEvents.AllyLose);
                    }
                }

                if (onHeroDead != null)
                {
                    onHeroDead.Invoke(heroId);
                }

            }
        }

        public void ChangeHandleMode()
        {
            CurrentSelectedHero.ChangeControlMode();
        }

        private void InitDisplayerStats()
        {
            creepDisplayManager.InitEnergyBarStats(armyData.maxEnergyCreep, armyData.startEnergy, armyData.energyRechargeSpeed, armyData.listCreeps);
        }

        private void SetSelectedSignParent(Transform parent)
        {
        }

        public override void BroastCastChangeEvent()
        {
            if (allyUpdated != null)
            {
                allyUpdated();
            }
        }

        /// <summary>
        /// Counts alive units that can be targeted, plus the turret and nexus in ARAM_Campaign.
        /// Example: three alive units with two targetable, a targetable turret and an untargetable
        /// nexus give 3.
        /// </summary>
        public int GetTargetableAllyCount()
        {
            int value = 0;
            for (int i = 0; i < aliveArmy.Count; i++)
            {
                if (aliveArmy[i].IsTargetable)
                {
                    value++;
                }
            }

            if (gameMode == GameMode.ARAM_Campaign)
            {
                if (turret.IsTargetable)
                {
                    value++;
                }

                if (nexus.IsTargetable)
                {
                    value++;
                }
            }

            return value;
        }

        protected override void AddSpawnedArmy(ICharacterObject icb)
        {
            // Marks the unit as an ally before the base class records it.
            icb.SetParty(true);
            base.AddSpawnedArmy(icb);
        }

        /// <summary>
        /// Campaign only: the first hero in the roster becomes the manually controlled, selected
        /// hero.
        /// </summary>
        private void SetControlHeroOnStart()
        {
            if (armyHeroes.Count > 0)
            {
                currentSelectedHero = armyHeroes[0];
                currentSelectedHero.SetAsManualMode();
                currentSelectedHero.SelectedInHandle = true;
                SetSelectedSignParent(currentSelectedHero.transform);
            }
        }
        protected override void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            switch (receivedEvent)
            {
                case EGameplayEvents.Start:
                    // Turning the component on lets Update read the keyboard; win and lose turn it
                    // off again.
                    enabled = true;
                    if (GameplayManager.GameMode == GameMode.Campaign)
                    {
                        SetControlHeroOnStart();
                    }
                    else if (gameMode == GameMode.ARAM_Campaign)
                    {
                        creepSpawnManager.StartAutoSpawnARAMCreep();
                    }

                    // Lets the player control UI receive touches only while the match runs.
                    playerControllerGroup.blocksRaycasts = true;
                    break;
                case EGameplayEvents.AllyWin:
                    enabled = false;
                    playerControllerGroup.blocksRaycasts = false;
                    creepSpawnManager.StopAutoInvokeCreep();
                    break;
                case EGameplayEvents.AllyLose:
                    enabled = false;
                    playerControllerGroup.blocksRaycasts = false;
                    creepSpawnManager.StopAutoInvokeCreep();
                    break;
            }
        }

        public void OnJoystickMove(Vector2 value)
        {
            // Only the sign of x reaches the hero. Unity's Mathf.Sign gives 1 for zero, so (-0.3,
            // 0.8) sends -1 and (0, 0) sends 1.
            CurrentSelectedHero.OnJoystickMove(Mathf.Sign(value.x));
        }

        public void OnJoystickTouchUp()
        {
            CurrentSelectedHero.OnJoystickTouchUp();
        }

        public void OnJoystickTouchDown()
        {
            CurrentSelectedHero.OnJoystickTouchDown();
        }

        public void OnPointerDownLeft()
        {
            currentSelectedHero.OnPointerDownLeft();
        }

        public void OnPointerUpLeft()
        {
            currentSelectedHero.OnPointerUpLeft();
        }

        public void OnPointerDownRight()
        {
            currentSelectedHero.OnPointerDownRight();

        }

        public void OnPointerUpRight()
        {
            currentSelectedHero.OnPointerUpRight();
        }
    }
}
