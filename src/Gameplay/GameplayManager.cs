/*
 * Runs one battle from start to result. After a short delay it plays a Spine start animation, and
 * that animation's event named "2" starts the battle. The start launches a once-per-second
 * countdown whose length depends on the game mode and, in campaign, the star level. Win and lose
 * results pass through BroastCastGameEvent to GameplayEventCallback, which grants rewards,
 * dispatches quest and analytics events for each mode, and stops the countdown. The class also
 * keeps static state that other code reads (Instance, isGameOver, the game mode, the last-hit
 * event). It offers navigation methods that set the next map through StackSceneManager before
 * going back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CongSyvazaChien.TowerSystem;
using CommonComponents.Managers;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Contracts;
using Managers.Inventory;
using MapSystem.LogicManager;
using QuestSystem;
using Services;
using Spine;
using Spine.Unity;
using Tower.Logic;
using Tutorial;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Gameplay
{
    /// <summary>
    /// General game logic in gameplay, it contains:
    /// - Defeat and victory.
    /// - Other common stuff like counting down time to end game, communicate with other objects that launched by themselves.
    /// </summary>
    public class GameplayManager : MonoBehaviour
    {
        [SerializeField]
        private SkeletonGraphic startFightAnim;
        /// <summary>
        /// Start replaces the serialized value with the mode's limit, and the countdown resets it
        /// again when the battle begins.
        /// </summary>
        [SerializeField]
        private int timeLeft = 180;

        private GameplayParameters gameplayParameters;
        private InventoryManager inventoryManager;
        private MapDatabaseManager mapDatabaseManager;
        private GameplayComponentCacher gameplayComponentCacher;
        private GameSingleton gameSingleton;
        private EventDispatcher eventDispatcher;

        public static bool isAutoOnStart;

        //Form UI countdown until start game......
        [SerializeField]
        Text startCountDownText;

        //UI for toggle auto replay..........................
        [SerializeField]
        Toggle toggleAutoReplay;

        /// <summary>
        /// The full time limit in seconds for this battle. Analytics report elapsed time as
        /// gameLast - timeLeft; for example, 180 - 45 = 135.
        /// </summary>
        int gameLast;

        //Format class stuff to show on text..........................
        [SerializeField]
        Text textGameTimer;
        /// <summary>
        /// Cached TimeSpan, rebuilt by PresentGameTimer on every refresh.
        /// </summary>
        TimeSpan result;

        //Time so slow the stuff when the game finish..........................
        WaitForSeconds waitShortTime = new WaitForSeconds(0.8f);

        public static GameplayManager Instance { get; private set; }

        /// <summary>
        /// This flag is static and outlives the scene. Awake resets it to false for each new
        /// battle, and BroastCastGameEvent reads it to block a second result.
        /// </summary>
        public static bool isGameOver = false;
        /// <summary>
        /// Set before the result is dispatched, whereas isGameOver is set only after. A listener
        /// that broadcasts another result during that dispatch is therefore already blocked.
        /// </summary>
        private bool isGameOverSent;

        /// <summary>
        /// Starts with an empty handler, so CountdownToEndGame can call tickTock() without a null
        /// check.
        /// </summary>
        public event HandleOnSomethingHappen tickTock = () => { };
        public event GameEvents gameEvent;
        /// <summary>
        /// Static so that other code can read the mode through the GameMode property. Start sets it
        /// from the gameplay parameters.
        /// </summary>
        private static GameMode gameMode;
        private static HandleOnSomethingHappen azo;
        public static GameMode GameMode { get => gameMode; }

        /// <summary>
        /// Static event with an empty default handler. OnDestroy sets it to null, and
        /// DispatchLastHitEvent then skips dispatch until AddLastHitListener adds a listener again.
        /// </summary>
        private static event LastHitEvent onLastHit = (a, b, c) => {};

        /// <summary>
        /// Sets Instance and takes the singletons before any Start runs. GameplayEventCallback is
        /// subscribed here, so it precedes later gameEvent subscribers in the call order.
        /// </summary>
        private void Awake()
        {
            Instance = this;

            isGameOver = false;

            gameSingleton = GameSingleton.Instance;
            eventDispatcher = EventDispatcher.Instance;
            inventoryManager = InventoryManager.Instance;
            mapDatabaseManager = DatabaseManager.Instance.MapDatabaseManager;

            gameEvent += GameplayEventCallback;
            eventDispatcher.AddListener<FinishVideoRewardEvent>(OnFinishVideoReward);
        }

        /// <summary>
        /// gameMode must be assigned before SetUpTimeLimit, which switches on it and throws for an
        /// unknown mode.
        /// </summary>
        void Start()
        {
            gameplayComponentCacher = GameplayComponentCacher.Instance;
            gameplayParameters = gameplayComponentCacher.GameplayParameters;
            gameMode = gameplayParameters.GameMode;
            
            if (toggleAutoReplay != null)
            {
                toggleAutoReplay.isOn = gameplayParameters.isAutoReplayLoop;
            }
            
            // The coroutine's first step is a 0.5-second wait, so SetUpTimeLimit finishes before
            // the start animation is played.
            StartCoroutine(CountDownToStartGame());
            SetUpTimeLimit();
        }

        private void OnDestroy()
        {
            // Dropping gameEvent and the static onLastHit subscribers keeps this battle's handlers
            // from being called after the object is gone.
            gameEvent = null;
            //Make sure everything was disposed........
            onLastHit = null;
            
            // Unsubscribe listener here
            if (eventDispatcher != null)
            {
                // Inside this branch isAutoReplayLoop is false, so FinishAGameEvent always
                // receives false for that argument.
                if (gameMode == GameMode.Campaign && !gameplayParameters.isAutoReplayLoop)
                {
                    eventDispatcher.Dispatch<FinishAGameEvent>(new FinishAGameEvent(gameplayParameters.MapID, gameplayParameters.isAutoReplayLoop));
                }
                eventDispatcher.RemoveListener<FinishVideoRewardEvent>(OnFinishVideoReward);
            }
        }

        /// <summary>
        /// Runs AddWinReward again, which already ran on AllyWin and includes the campaign star
        /// reward, and then calls DoubleRewardFromWinAndBonus. Because of this order, the repeat
        /// grant reads the reward lists as they were before that call.
        /// </summary>
        private void OnFinishVideoReward(FinishVideoRewardEvent @event)
        {
            AddWinReward();
            gameplayParameters.DoubleRewardFromWinAndBonus();
        }

        /// <summary>
        /// In campaign, star level 0 gives 180 seconds, 1 gives 120, and 2 or 3 give 60. Any other
        /// star level leaves gameLast unchanged. Modes not listed throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void SetUpTimeLimit()
        {
            switch (gameMode)
            {
                case GameMode.Campaign:
                    switch (gameplayParameters.StarLevel)
                    {
                        case 0:
                            gameLast = 180;
                            break;
                        case 1:
                            gameLast = 120;
                            break;
                        case 2:
                        case 3:
                            gameLast = 60;
                            break;
                    }
                    break;
                case GameMode.WorldBoss:
                    gameLast = 180;
                    break;
                case GameMode.DarkTower:
                    gameLast = 60;
                    break;
                case GameMode.Arena:
                    gameLast = 90;
                    break;
                case GameMode.ARAM_Campaign:
                    gameLast = 300;
                    break;
                case GameMode.DailyBoss:
                case GameMode.Event:
                    gameLast = 180;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Shows the full limit on the timer text before the battle starts.
            timeLeft = gameLast;

            PresentGameTimer();
        }

        /// <summary>
        /// Plays the start animation once on track 0. The battle then starts from the Spine event
        /// handler, not when the animation finishes.
        /// </summary>
        IEnumerator CountDownToStartGame()
        {
            yield return CommonStaticFields.WaitForSeconds(0.5f);
            TrackEntry entry = startFightAnim.AnimationState.SetAnimation(0, "animation", false);
            entry.Event += Entry_Event;
        }

        private void Entry_Event(TrackEntry trackentry, Spine.Event e)
        {
            // Only the animation event named "2" starts the battle; all other events from the
            // entry are ignored.
            if (e.data.name == "2")
            {
                Destroy(startFightAnim.gameObject);
                StartBattle();
            }
        }

        void StartBattle()
        {
            BroastCastGameEvent(EGameplayEvents.Start);
        }

        /// <summary>
        /// Each tick waits one second, decrements timeLeft, raises tickTock and refreshes the text,
        /// so gameLast 90 gives 90 ticks. A win or loss ends the loop early through
        /// StopAllCoroutines in GameplayEventCallback.
        /// </summary>
        IEnumerator CountdownToEndGame()
        {
            timeLeft = gameLast;
            PresentGameTimer();
            while (timeLeft > 0)
            {
                yield return CommonStaticFields.WaitForSeconds(1f);
                timeLeft--;
                tickTock();
                PresentGameTimer();
            }

            if (gameMode == GameMode.Arena)
            {
                int myTotalHeroHealth = gameplayComponentCacher.AllyManager.GetTotalHeroHealth();
                int enemyTotalHeroHealth = gameplayComponentCacher.EnemyManager.GetTotalHeroHealth();
                
                // Compares each side's remaining health as a fraction of its total. For example,
                // 300/1000 = 0.3 against 250/500 = 0.5 is a loss, and equal ratios count as an
                // ally win.
                float myRatio = (float)gameplayComponentCacher.AllyManager.GetCurrentTotalHeroHealth() / myTotalHeroHealth;
                float enemyRatio = (float)gameplayComponentCacher.EnemyManager.GetCurrentTotalHeroHealth() / enemyTotalHeroHealth;

                if (myRatio >= enemyRatio)
                {
                    BroastCastGameEvent(EGameplayEvents.AllyWin);
                }
                else
                {
                    BroastCastGameEvent(EGameplayEvents.AllyLose);
                }
            }
            else
            {
                // Outside arena, running out of time always counts as a loss.
                BroastCastGameEvent(EGameplayEvents.AllyLose);
            }
        }

        void PresentGameTimer()
        {
            // TimeSpan.ToString gives "hh:mm:ss", and removing the first three characters drops
            // "hh:". For example, 125 seconds becomes "00:02:05", which is shown as "02:05".
            result = TimeSpan.FromSeconds(timeLeft);
            textGameTimer.text = result.ToString().Remove(0, 3);
        }

        /// <summary>
        /// Does nothing when gameEvent has no subscribers, as after OnDestroy. Start is passed on
        /// every time, while win or lose passes at most once per battle. Any other event value is
        /// ignored.
        /// </summary>
        public void BroastCastGameEvent(EGameplayEvents someEvent)
        {
            if (gameEvent != null)
                switch (someEvent)
                {
                    case EGameplayEvents.Start:
                        gameEvent(someEvent);
                        break;

                    case EGameplayEvents.AllyWin:
                    case EGameplayEvents.AllyLose:
                        if (!isGameOver && !isGameOverSent)
                        {
                            isGameOverSent = true;
                            gameEvent(someEvent);
                            isGameOver = true;
                        }
                        break;
                }
        }

        /// <summary>
        /// Start launches the countdown, requests ads and returns before the mode-wide join quest
        /// reports at the end. Win and lose both continue to those reports, so world boss and daily
        /// boss joins are counted once per result.
        /// </summary>
        void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            switch (receivedEvent)
            {
                case EGameplayEvents.Start:
                    StartCoroutine(CountdownToEndGame());
                    eventDispatcher.Dispatch<RequestAdsEvent>(new RequestAdsEvent());
                    return;
                case EGameplayEvents.AllyWin:
                    AddWinReward();
                    switch (gameMode)
                    {
                        case GameMode.Campaign:
                            // A campaign win reports the quest and the stage with its star level.
                            // Map IDs 0, 3 and 5 also clear tutorials, and IDs 5, 15 through 95
                            // log a chapter-pass analytics event with the first hero index.
                            eventDispatcher.Dispatch<ReportQuestDataEvent>(new ReportQuestDataEvent(EQuestType.WinCampain, 1));
                            eventDispatcher.Dispatch<WinAStageEvent>(new WinAStageEvent(gameplayParameters.MapID, gameplayParameters.StarLevel));
                            switch (gameplayParameters.MapID)
                            {
                                case 0:
                                    eventDispatcher.Dispatch<TutorialClearStepsEvent>(new TutorialClearStepsEvent(TutorialType.GetStart));
                                    break;
                                case 3:
                                    eventDispatcher.Dispatch<TutorialClearStepsEvent>(new TutorialClearStepsEvent(TutorialType.UseCreep));
                                    break;
                                case 5:
                                    eventDispatcher.Dispatch<TutorialClearStepsEvent>(new TutorialClearStepsEvent(TutorialType.Win16));
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter1", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    break;
                                case 15:
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter2", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    break;
                                case 25:
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter3", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    break;
                                case 35:
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter4", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    // The key is written only while it still reads 0, so once it
                                    // is set it stays 1.
                                    if (PlayerPrefs.GetInt("PassChapter4", 0) == 0)
                                    {
                                        PlayerPrefs.SetInt("PassChapter4", 1);
                                    }
                                    break;
                                case 45:
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter5", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    break;
                                case 55:
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter6", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    break;
                                case 65:
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter7", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    if (PlayerPrefs.GetInt("PassChapter7", 0) == 0)
                                    {
                                        PlayerPrefs.SetInt("PassChapter7", 1);
                                    }
                                    break;
                                case 75:
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter8", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    break;
                                case 85:
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter9", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    if (PlayerPrefs.GetInt("PassChapter9", 0) == 0)
                                    {
                                        PlayerPrefs.SetInt("PassChapter9", 1);
                                    }
                                    break;
                                case 95:
                                    AnalyticsManager.LogPassCampaignChapter("pass_chapter10", gameplayComponentCacher.AllyData.GetTheFirestHeroIndex().ToString());
                                    break;
                                default:
                                    break;
                            }
                            // Logs a completed map with elapsed seconds gameLast - timeLeft. For
                            // example, 120 - 37 = 83.
                            AnalyticsManager.LogMapCompleteEvent(gameplayParameters.MapID, 1, gameLast - timeLeft, 1);
                            break;
                        case GameMode.DailyBoss:
                            eventDispatcher.Dispatch<ReportQuestDataEvent>(new ReportQuestDataEvent(EQuestType.WinDailyBossMode, 1));
                            // Reports the ID of the first entry that GetDailyBoss returns.
                            AnalyticsManager.LogDailyBossEvent(DatabaseManager.Instance.BossDatabaseManager.GetDailyBoss()[0].Id, gameplayParameters.StarLevel, 1, 1);
                            break;
                        case GameMode.WorldBoss:
                            break;
                        case GameMode.DarkTower:
                            MessageBroker.Default.Publish(new WinFloorEvent(gameplayParameters.FloorId));
                            AnalyticsManager.LogDarkTowerCompleteEvent(gameplayParameters.FloorId, 1, gameLast - timeLeft, 1);
                            break;
                        case GameMode.Arena:
                            gameSingleton.PvpManager.PushMatchResult(1);
                            break;
                        case GameMode.Event:
                            AnalyticsManager.LogEventBossEvent(gameplayParameters.StarLevel);
                            break;
                        case GameMode.ARAM_Campaign:
                            CTManager.Instance.SetMapStar(gameplayParameters.MapID, 1);
                            break;
                    }
                    // Stops the countdown, which freezes timeLeft at the moment of the result. The
                    // analytics above have already read it by this point.
                    StopAllCoroutines();
                    break;
                case EGameplayEvents.AllyLose:
                    AddLoseReward();
                    switch (gameMode)
                    {
                        case GameMode.Campaign:
                            eventDispatcher.Dispatch<ReportQuestDataEvent>(new ReportQuestDataEvent(EQuestType.LoseCampain, 1));
                            // With stop-on-loss enabled, auto replay is switched off, so no later
                            // replay is scheduled from this loss.
                            if (GameSettingManager.isStopOnBattleLost)
                            {
                                ToggleOffAutoLoopCampain();
                            }
                            AnalyticsManager.LogMapCompleteEvent(gameplayParameters.MapID, 0, gameLast - timeLeft, 1);
                            break;
                        case GameMode.DailyBoss:
                            AnalyticsManager.LogDailyBossEvent(DatabaseManager.Instance.BossDatabaseManager.GetDailyBoss()[0].Id, gameplayParameters.StarLevel, 0, 1);
                            break;
                        case GameMode.WorldBoss:
                            // World boss analytics log only on a loss. A world boss battle ends as
                            // a loss when its timer runs out, since only arena compares health.
                            AnalyticsManager.LogWorldBossEvent(WorldBossPointShower.Score, gameLast - timeLeft, 1);
                            break;
                        case GameMode.DarkTower:
                            AnalyticsManager.LogDarkTowerCompleteEvent(gameplayParameters.FloorId, 0, gameLast - timeLeft, 1);
                            break;
                        case GameMode.Arena:
                            gameSingleton.PvpManager.PushMatchResult(0);
                            break;
                        case GameMode.Event:
                            break;
                        case GameMode.ARAM_Campaign:
                            Debug.Log("Lose ARAM");
                            break;
                    }
                    StopAllCoroutines();
                    break;
            }
            // Runs for both win and lose but not for Start, because that case returned earlier.
            switch (gameMode)
            {
                case GameMode.Campaign:
                    break;
                case GameMode.WorldBoss:
                    eventDispatcher.Dispatch<ReportQuestDataEvent>(new ReportQuestDataEvent(EQuestType.JoinWorldBoss, 1));
                    break;
                case GameMode.DailyBoss:
                    eventDispatcher.Dispatch<ReportQuestDataEvent>(new ReportQuestDataEvent(EQuestType.JoinDailyBossMode, 1));
                    break;
                default:
                    break;
            }
        }

        public void ToggleAutoReplay()
        {
            // Copies the UI toggle into the shared parameters, which AutoReplay and OnDestroy
            // read.
            gameplayParameters.isAutoReplayLoop = toggleAutoReplay.isOn;
        }
        
        public void AutoReplay(bool wonBattle)
        {
            // A win replays whenever looping is on. A loss also needs the stop-on-loss setting to
            // be off.
            if ((wonBattle && gameplayParameters.isAutoReplayLoop)
                || (!wonBattle && gameplayParameters.isAutoReplayLoop && !GameSettingManager.isStopOnBattleLost))
            {
                // Invoke looks the method up by name after three seconds, so renaming ReplayLevel
                // without updating this string would stop the replay.
                Invoke("ReplayLevel", 3);
            }
        }

        public void ToggleOffAutoLoopCampain()
        {
            gameplayParameters.isAutoReplayLoop = false;
        }

        public void ReplayLevel()
        {
            // Leaves MapScreenInfo as it is before going back, unlike the other navigation
            // methods, which change it first.
            StackSceneManager.Instance.BackPress(true);
        }

        public void BackToMapCampain()
        {
            // Reads MapScreenInfo, sets MapId to -1 on the copy and writes the whole value back
            // before going back.
            MapScreenInfoStruct a = StackSceneManager.Instance.MapScreenInfo;
            a.MapId = -1;
            StackSceneManager.Instance.MapScreenInfo = a;
            StackSceneManager.Instance.BackPress(true);
        }

        public void NextLevel()
        {
            var currentMapId = StackSceneManager.Instance.MapScreenInfo.MapId;
            // The next map ID is derived from the current one, and the stage lookup then uses that
            // new ID, so both parts of the new MapScreenInfo match.
            var id = mapDatabaseManager.GetNextMapId(currentMapId,true);
            var chapter = mapDatabaseManager.GetStageByMapId(id);
            
            StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(chapter, id);
            
            StackSceneManager.Instance.BackPress(true);
        }
        
        public void LastLevel()
        {
            var currentMapId = StackSceneManager.Instance.MapScreenInfo.MapId;
            // Does the same as NextLevel but uses the previous map ID.
            var id = mapDatabaseManager.GetPreviousMapId(currentMapId,true);
            var chapter = mapDatabaseManager.GetStageByMapId(id);
            
            StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(chapter, id);
            
            StackSceneManager.Instance.BackPress(true);
        }

        void AddWinReward()
        {
            if (gameMode == GameMode.Campaign)
            {
                // The star reward is indexed by star level and only granted below 3. For example,
                // StarLevel 1 grants ListStarReward[1], and StarLevel 3 grants none.
                int index = gameplayParameters.StarLevel;
                if (index < 3)
                {
                    inventoryManager.AddItem(gameplayParameters.ListStarReward[index].rewardID, gameplayParameters.ListStarReward[index].rewardValue);
                }
            }

            // Arena returns here, so it never receives the win or bonus lists.
            if (gameMode == GameMode.Arena)
            {
                return;
            }
            
            for (int i = 0; i < gameplayParameters.ListWinReward.Count; i++)
            {
                inventoryManager.AddItem(gameplayParameters.ListWinReward[i].rewardID, gameplayParameters.ListWinReward[i].rewardValue);
            }

            for (int i = 0; i < gameplayParameters.ListBonusReward.Count; i++)
            {
                inventoryManager.AddItem(gameplayParameters.ListBonusReward[i].rewardID, gameplayParameters.ListBonusReward[i].rewardValue);
            }
        }

        void AddLoseReward()
        {
            for (int i = 0; i < gameplayParameters.ListLoseReward.Count; i++)
            {
                // Each lose reward passes two extra true flags to AddItem, which the win rewards
                // do not.
                inventoryManager.AddItem(gameplayParameters.ListLoseReward[i].rewardID, gameplayParameters.ListLoseReward[i].rewardValue, true, true);
            }
        }

        /// <summary>
        /// Static, so listeners can register without an instance. OnDestroy discards every
        /// registered listener.
        /// </summary>
        public static void AddLastHitListener(LastHitEvent listener)
        {
            onLastHit += listener;
        }
        
        public static void DispatchLastHitEvent(ISkillAffectReceiver victim, ISkillAffectReceiver killer, ISkill skillImpact)
        {
            if (onLastHit != null)
            {
                onLastHit(victim, killer, skillImpact);
            }
        }
    }
}
