/*
 * Drives the end-of-match and pause UI. It subscribes to GameplayManager's gameplay events in
 * Awake. On a win or loss, unless a game over is already flagged, it starts a mode-specific
 * coroutine that plays timed effects, dispatches ClearRectOnGameOverEvent and ad requests, then
 * loads a panel prefab from Resources by its configured path. Every panel it loads is parented to
 * the main canvas and reset by StandardPanelView. gameMode and gameplayParameters are cached in
 * Start, so win and loss handling relies on Start having run first. Daily boss, event and ARAM
 * wins collect rewards into listBonusItems, publish them, and open the win panel only after the
 * reward popup reports it closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Database;
using DG.Tweening;
using Scene_Main_Menu.Special_Shop.Data;
using Inventory.Models;
using Assets.Scripts.BossSystem.Data;
using GameEvent.Contracts;
using Common.Utilities;
using Services;
using PlayerData;
using GameConfigs;
using GameEvent.Events.Common;
using UniRx;
using UnityEngine;

namespace Gameplay
{
    public class GameplayPopUpManager : MonoBehaviour
    {
        #region Members

        /// <summary>
        /// Resources path of the win panel used only for Campaign wins; the other modes use the
        /// paths below.
        /// </summary>
        [SerializeField]
        protected string winPanelPrefabPath = string.Empty;
        
        /// <summary>
        /// Win panel path shared by DailyBoss, Event, ARAM_Campaign and WorldBoss wins.
        /// </summary>
        [Header("Daily Boss")]
        [SerializeField]
        protected string winDailyBossPanelPrefabPath = string.Empty;

        /// <summary>
        /// One prefab serves both DarkTower outcomes; the instance's IsVitory flag is set true on a
        /// win and false on a loss.
        /// </summary>
        [Header("DarkTower")]
        [SerializeField]
        protected string gameoverDarkTowerPanelPrefabPath = string.Empty;

        /// <summary>
        /// One prefab serves both Arena outcomes, told apart by IsVitory just like the DarkTower
        /// panel.
        /// </summary>
        [Header("Arena")]
        [SerializeField]
        protected string gameoverArenaPanelPrefabPath = string.Empty;
        
        /// <summary>
        /// Loaded by ShowExpHeroBonus, which runs only in the Campaign and DarkTower win sequences.
        /// </summary>
        [Space(10)]
        [SerializeField]
        protected string bonusExpPanelPrefabPath = string.Empty;
        /// <summary>
        /// Loss panel for every mode except DarkTower and Arena.
        /// </summary>
        [SerializeField]
        protected string losePanelPrefabPath = string.Empty;
        
        [SerializeField]
        protected string pausePanelPrefabPath = string.Empty;
        /// <summary>
        /// Loaded only after a Campaign win; the win panel follows once CloseCardRewardPanel is
        /// called.
        /// </summary>
        [SerializeField]
        protected string cardRewardPanelPrefabPath = string.Empty;
        
        /// <summary>
        /// Scene objects switched on briefly during the win or loss sequence and switched off again
        /// before any panel opens.
        /// </summary>
        [SerializeField]
        protected GameObject victoryWord, defeatWord;

        /// <summary>
        /// Seconds before the win panel opens; only the WorldBoss win path reads it.
        /// </summary>
        [Space(10)]
        [SerializeField]
        protected float delayOpenGameoverPanel = 3.0f;

        /// <summary>
        /// Holds the most recent bonus-exp or card-reward panel; each open replaces the reference
        /// with a new instance.
        /// </summary>
        protected RectTransform goPanel = new RectTransform();
        /// <summary>
        /// Created on the first pause and reused after that, so an instance assigned in the
        /// Inspector is shown as is.
        /// </summary>
        [SerializeField]
        protected RectTransform pausePanel;
        /// <summary>
        /// Null until first opened; the null checks in OpenWinPanel, OpenLosePanel and
        /// DeOpenLosePanel stop a second copy being built while one exists.
        /// </summary>
        protected RectTransform winPanel, losePanel;
        /// <summary>
        /// Filled lazily by Instance from the scene; Awake does not set it.
        /// </summary>
        protected static GameplayPopUpManager instance;
        protected GameEvent.EventDispatcher eventDispatcher;
        protected GameplayParameters gameplayParameters;
        /// <summary>
        /// Selects which win coroutine runs and which prefab each panel method loads.
        /// </summary>
        protected GameMode gameMode;

        /// <summary>
        /// Handed to bonusItemGenerator.InitPool when the bonus items are created.
        /// </summary>
        [HideInInspector]
        public Vector3 bossPosition;

        [SerializeField]
        protected DailyBossBonusRewardEffector bonusItemGenerator;

        /// <summary>
        /// Star-indexed boss reward table searched in CreateVisualBonusItems.
        /// </summary>
        [SerializeField]
        protected BossRewardDatabase bossRewardData;

        /// <summary>
        /// Filled from the win and bonus reward lists and published to the reward popup; entries
        /// are appended on each call and never cleared here.
        /// </summary>
        [SerializeField]
        protected List<ItemIdWithvalue> listBonusItems = new List<ItemIdWithvalue>();
        #endregion

        #region Methods
        /// <summary>
        /// Searches the scene with FindObjectOfType only while the cached reference is null or
        /// destroyed (Unity's bool conversion treats a destroyed object as false); returns null if
        /// none exists.
        /// </summary>
        public static GameplayPopUpManager Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<GameplayPopUpManager>();
                }
                return instance;
            }
        }

        /// <summary>
        /// GameplayManager.Instance must already exist here, since the event subscription is made
        /// before this object's Start.
        /// </summary>
        void Awake()
        {
            GameplayManager.Instance.gameEvent += GameplayEventCallback;
            eventDispatcher = Singleton<GameEvent.EventDispatcher>.Instance;
        }

        /// <summary>
        /// Registers the back-press listener with this GameObject on every enable; OpenPausePanel
        /// registers it again each time it runs.
        /// </summary>
        void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(OpenPausePanel, this.gameObject);
        }

        void Start()
        {
            gameplayParameters = GameplayComponentCacher.Instance.GameplayParameters;
            gameMode = gameplayParameters.GameMode;
        }

        /// <summary>
        /// Removes the reward-popup listener added by DoOpenPanelOnWinDailyBoss and the app-pause
        /// listener added on the Start event; the null check covers destruction before Awake set
        /// the dispatcher.
        /// </summary>
        void OnDestroy()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<GameEvent.Events.LuckySummonBox.ClosePopupShowRewardEvent>(this.OnCloseMultiRewardPanelHandler);
            }

            ApplicationHandler.UnListenToApplicationPause(OnAppPause);
        }

        /// <summary>
        /// Start begins listening for app pause, AllyWin picks the win sequence by mode, AllyLose
        /// starts the loss sequence; other events are ignored.
        /// </summary>
        private void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            switch (receivedEvent)
            {
                case EGameplayEvents.Start:
                    ApplicationHandler.ListenToApplicationPause(OnAppPause);
                    break;

                case EGameplayEvents.AllyWin:
                    // Skips the whole win sequence when GameplayManager already flags the game
                    // over.
                    if (!GameplayManager.isGameOver)
                    {
                        switch (gameMode)
                        {
                            case GameMode.Campaign:
                                StartCoroutine(DoOpenPanelOnWinCampain());
                                break;
                            case GameMode.DailyBoss:
                            // The expression passed below is always true for these two modes, so
                            // their reward popup is told to show ads; ARAM passes false.
                            case GameMode.Event:
                                {
                                    eventDispatcher.Dispatch(new ShowInterAdsEvent(1f));
                                    StartCoroutine(DoOpenPanelOnWinDailyBoss(gameMode == GameMode.Event || gameMode == GameMode.DailyBoss));
                                }
                                break;
                            case GameMode.WorldBoss:
                                {
                                    eventDispatcher.Dispatch(new ShowInterAdsEvent(1f));
                                    // Invoke calls OpenWinPanel by its name string, so renaming
                                    // that method would stop this call without a compile error.
                                    Invoke("OpenWinPanel", delayOpenGameoverPanel);
                                }
                                break;
                            case GameMode.DarkTower:
                                StartCoroutine(DoOpenPanelOnWinDarkTower());
                                break;
                            case GameMode.Arena:
                                StartCoroutine(DoOpenArenaGameoverPanel());
                                break;
                            // ARAM reuses the daily-boss reward flow, but without ads in the
                            // popup.
                            case GameMode.ARAM_Campaign:
                                Debug.Log("Open Panel Win ARAM");
                                StartCoroutine(DoOpenPanelOnWinDailyBoss(false));
                                break;
                        }
                    }

                    break;

                case EGameplayEvents.AllyLose:
                    // Same game-over guard as the win branch.
                    if (!GameplayManager.isGameOver)
                        StartCoroutine(DeOpenLosePanel());
                    break;
            }
        }

        /// <summary>
        /// In campaign mode only
        /// </summary>
        IEnumerator DoOpenPanelOnWinCampain()
        {
            // Timeline: 2 s, clear event and victory word, 0.5 s, interstitial unless auto-replay
            // loop, 0.5 s, hide word, bonus exp panel held 3 s, end-game ad check, then the card
            // reward panel; 6 s of waits in all before the ad check.
            yield return CommonStaticFields.WaitForSeconds(2f);
            eventDispatcher.Dispatch(new ClearRectOnGameOverEvent());

            victoryWord.SetActive(true);

            yield return CommonStaticFields.WaitForSeconds(0.5f);
            if (!gameplayParameters.isAutoReplayLoop)
                eventDispatcher.Dispatch(new ShowInterAdsEvent());

            yield return CommonStaticFields.WaitForSeconds(0.5f);
            victoryWord.SetActive(false);

            // Waiting on the started coroutine holds this sequence for the 3 s inside
            // ShowExpHeroBonus.
            yield return StartCoroutine(ShowExpHeroBonus());
            ShowAds();
            OpenCardsRewardPanel();
        }

        /// <summary>
        /// Counts one play toward the end-game ad and shows the Game_Over Unity ad once the count
        /// reaches the configured PlayCount threshold. Example with threshold 3: counts 1 and 2
        /// return with no ad, count 3 shows it if available.
        /// </summary>
        private void ShowAds()
        {
            // Runs only in Campaign, outside the auto-replay loop, on maps with an ID at or above
            // AdsEndGameMapID.
            if (gameplayParameters.isAutoReplayLoop || gameplayParameters.GameMode != GameMode.Campaign ||
                gameplayParameters.MapID < UnityAdsManager.AdsEndGameMapID)
                return;

            Singleton<PlayerManager>.Instance.AddPlayCountValue(1);

            int currentPlayCount = Singleton<PlayerManager>.Instance.GetUserPlayCountValue();
            int playCountThreshhold = Singleton<GameConfigManager>.Instance.PlayCount;

            // If the ad is unavailable the stored count stays at or above the threshold, so every
            // later counted play tries again.
            if (currentPlayCount >= playCountThreshhold)
            {
                if (UnityAdsManager.IsAvailable("Game_Over"))
                {
                    // Time is frozen and game events are disabled while the ad plays; both
                    // callbacks below restore them.
                    Time.timeScale = 0f;
                    GameEventSystem.Enable = false;
                    UnityAdsManager.ShowUnityAds("Game_Over",
                    new Action(() =>
                    {
                        currentPlayCount = 0;
                        // Only this first callback resets the stored count to 0; the second
                        // restores time and events but keeps the count.
                        Singleton<PlayerManager>.Instance.SetPlayCountValue(0);
                        Time.timeScale = 1f;
                        GameEventSystem.Enable = true;
                    }),
                    new Action(() =>
                    {
                        Time.timeScale = 1f;
                        GameEventSystem.Enable = true;
                    }
                    ));
                }
                else
                {
                    Debug.Log("No Ads Available");
                }
            }
        }

        // Use in daily boss, event and ARAM modes
        IEnumerator DoOpenPanelOnWinDailyBoss(bool isShowAds = false)
        {
            // Timeline: 0.5 s, build bonus list, clear event, 0.7 s, dark screen, 0.3 s, screen
            // shake and item drop, 7 s, then publish the rewards; 8.5 s in all before the popup.
            yield return CommonStaticFields.WaitForSeconds(0.5f);

            // Runs InitPool on the effector ahead of DropItem below and fills listBonusItems
            // before it is published.
            CreateVisualBonusItems();

            eventDispatcher.Dispatch(new ClearRectOnGameOverEvent());

            yield return CommonStaticFields.WaitForSeconds(0.7f);
            GameplayEffector.ShowDarkScreenEffect(new SDarkScreenEffect { fadeSpeed = 0.3f, darkDuration = 1f });

            yield return CommonStaticFields.WaitForSeconds(0.3f);
            GameplayEffector.ShakeScreen(new SShakeScreenEffect { duration = 2f, strength = 3f, vibrato = 100 });

            bonusItemGenerator.DropItem();

            yield return CommonStaticFields.WaitForSeconds(7f);

            MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event(listBonusItems, isShowAds));            
            // Listening starts only after publishing, and OnCloseMultiRewardPanelHandler then
            // opens the win panel 0.5 s after the popup's close event.
            eventDispatcher.AddListener<GameEvent.Events.LuckySummonBox.ClosePopupShowRewardEvent>(this.OnCloseMultiRewardPanelHandler);
        }

        // Use in darktower mode only
        IEnumerator DoOpenPanelOnWinDarkTower()
        {
            // Same opening as the Campaign win, but after the exp bonus it opens the DarkTower
            // panel directly, with no card reward or end-game ad check.
            yield return CommonStaticFields.WaitForSeconds(2f);
            eventDispatcher.Dispatch(new ClearRectOnGameOverEvent());

            victoryWord.SetActive(true);

            yield return CommonStaticFields.WaitForSeconds(0.5f);
            if (!gameplayParameters.isAutoReplayLoop)
                eventDispatcher.Dispatch(new ShowInterAdsEvent());

            yield return CommonStaticFields.WaitForSeconds(0.5f);
            victoryWord.SetActive(false);

            yield return StartCoroutine(ShowExpHeroBonus());
            OpenWinPanel();
        }

        // Use in arena mode only
        IEnumerator DoOpenArenaGameoverPanel()
        {
            // Shortest win path: 2 s, victory word for 1 s, 0.5 s, then the arena result panel; no
            // ads and no exp bonus.
            yield return CommonStaticFields.WaitForSeconds(2f);
            eventDispatcher.Dispatch(new ClearRectOnGameOverEvent());

            victoryWord.SetActive(true);

            yield return CommonStaticFields.WaitForSeconds(1f);
            victoryWord.SetActive(false);

            yield return CommonStaticFields.WaitForSeconds(0.5f);
            OpenWinPanel();
        }

        /// <summary>
        /// Ignores the event's data and opens the win panel 0.5 s later.
        /// </summary>
        void OnCloseMultiRewardPanelHandler(GameEvent.Events.LuckySummonBox.ClosePopupShowRewardEvent @event)
        {
            Invoke("OpenWinPanel", 0.5f);
        }

        /// <summary>
        /// Builds a fresh bonus-exp panel into goPanel, shows it under a cover, and holds the
        /// caller for 3 s; this method does not hide or destroy the panel.
        /// </summary>
        protected IEnumerator ShowExpHeroBonus()
        {
            goPanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(bonusExpPanelPrefabPath));
            this.StandardPanelView(goPanel);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(goPanel, true, false, 0f));
            yield return CommonStaticFields.WaitForSeconds(3f);
        }

        /// <summary>
        /// Does nothing once the game is over; otherwise freezes time, builds the pause panel once
        /// and shows it under a cover.
        /// </summary>
        public void OpenPausePanel()
        {
            if (GameplayManager.isGameOver)
                return;

            ApplicationHandler.AddBackPressListenner(OpenPausePanel, this.gameObject);
            
            SetTimeScale(0f);

            if (pausePanel == null)
            {
                pausePanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(pausePanelPrefabPath));
                this.StandardPanelView(pausePanel);
            }

            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(pausePanel, true, true, 230f));
        }

        protected void OpenCardsRewardPanel()
        {
            goPanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(cardRewardPanelPrefabPath));
            this.StandardPanelView(goPanel);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(goPanel, true, false, 230f));
        }

        /// <summary>
        /// Opens the win panel 0.5 s after being called; the Campaign win sequence reaches the win
        /// panel only this way.
        /// </summary>
        public void CloseCardRewardPanel()
        {
            Invoke("OpenWinPanel", 0.5f);
        }

        /// <summary>
        /// Builds the mode's win panel once; later calls do nothing while winPanel is set.
        /// </summary>
        protected void OpenWinPanel()
        {
            if (winPanel == null)
            {
                // Turns off the cover canvas before the panel is created.
                GameSingleton.Instance.ScreenCoverManager.DisableCoverCanvas();
                switch (gameMode)
                {
                    case GameMode.Campaign:
                        winPanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(winPanelPrefabPath));
                        break;
                    
                    case GameMode.DailyBoss:
                    case GameMode.Event:
                    case GameMode.ARAM_Campaign:
                        winPanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(winDailyBossPanelPrefabPath));
                        break;
                    case GameMode.WorldBoss:
                        winPanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(winDailyBossPanelPrefabPath));
                        break;
                    case GameMode.DarkTower:
                        winPanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(gameoverDarkTowerPanelPrefabPath));
                        // DarkTower and Arena reuse their shared gameover prefab, marked as a win.
                        winPanel.GetComponent<PanelGameoverDarkTowerController>().IsVitory = true;
                        break;
                    case GameMode.Arena:
                        winPanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(gameoverArenaPanelPrefabPath));
                        winPanel.GetComponent<ArenaResultPanelController>().IsVitory = true;
                        break;
                }
                this.StandardPanelView(winPanel);
                winPanel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Loads the loss panel once by mode, marking DarkTower and Arena panels as a loss, and
        /// dispatches the clear event after showing it.
        /// </summary>
        protected void OpenLosePanel()
        {
            if (losePanel == null)
            {
                GameSingleton.Instance.ScreenCoverManager.DisableCoverCanvas();
                switch (gameMode)
                {
                    case GameMode.Campaign:
                    case GameMode.WorldBoss:
                    case GameMode.DailyBoss:
                    case GameMode.Event:
                    case GameMode.ARAM_Campaign:
                        losePanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(losePanelPrefabPath));
                        break;
                    case GameMode.DarkTower:
                        losePanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(gameoverDarkTowerPanelPrefabPath));
                        losePanel.GetComponent<PanelGameoverDarkTowerController>().IsVitory = false;
                        break;
                    case GameMode.Arena:
                        losePanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(gameoverArenaPanelPrefabPath));
                        losePanel.GetComponent<ArenaResultPanelController>().IsVitory = false;
                        break;
                }

                this.StandardPanelView(losePanel);
                losePanel.gameObject.SetActive(true);
                eventDispatcher.Dispatch(new ClearRectOnGameOverEvent());
            }
        }

        /// <summary>
        /// Timeline: 2 s, clear event and defeat word, a Campaign-only 0.75 s and end-game ad
        /// check, 0.5 s, hide word, then the one-time panel build; 3.25 s in Campaign, 2.5 s in
        /// other modes.
        /// </summary>
        IEnumerator DeOpenLosePanel()
        {
            yield return CommonStaticFields.WaitForSeconds(2f);
            eventDispatcher.Dispatch(new ClearRectOnGameOverEvent());

            defeatWord.SetActive(true);
            //Show Ads on lose in campaign mode
            if (gameMode == GameMode.Campaign)
            {
                yield return CommonStaticFields.WaitForSeconds(0.75f);
                ShowAds();
            }

            yield return CommonStaticFields.WaitForSeconds(0.5f);
            defeatWord.SetActive(false);


            // Shares losePanel with OpenLosePanel, so whichever runs first builds the only copy.
            if (losePanel == null)
            {
                GameSingleton.Instance.ScreenCoverManager.DisableCoverCanvas();
                switch (gameMode)
                {
                    case GameMode.Campaign:
                    case GameMode.WorldBoss:
                    case GameMode.DailyBoss:
                    case GameMode.Event:
                    case GameMode.ARAM_Campaign:
                        losePanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(losePanelPrefabPath));
                        break;
                    case GameMode.DarkTower:
                        losePanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(gameoverDarkTowerPanelPrefabPath));
                        losePanel.GetComponent<PanelGameoverDarkTowerController>().IsVitory = false;
                        break;
                    case GameMode.Arena:
                        losePanel = Instantiate<RectTransform>(Resources.Load<RectTransform>(gameoverArenaPanelPrefabPath));
                        losePanel.GetComponent<ArenaResultPanelController>().IsVitory = false;
                        break;
                }

                this.StandardPanelView(losePanel);
                losePanel.gameObject.SetActive(true);
                // The clear event fires a second time here, after the panel is active.
                eventDispatcher.Dispatch(new ClearRectOnGameOverEvent());
            }

            yield return null;
        }

        private void SetTimeScale(float timeScale)
        {
            Time.timeScale = timeScale;
        }

        /// <summary>
        /// SetParent keeps world position by default, so the lines below overwrite the scale and
        /// position it carried over from world space.
        /// </summary>
        protected void StandardPanelView(RectTransform panel)
        {
            panel.SetParent(GameMainCanvas.Instance);
            panel.localScale = new Vector3(1, 1, 1);
            panel.localPosition = new Vector3(0, 0);
            panel.sizeDelta = new Vector2(1, 1);
        }

        /// <summary>
        /// Sets up the effector's pool at bossPosition, then appends every win reward followed by
        /// every bonus reward to listBonusItems as id/value pairs.
        /// </summary>
        void CreateVisualBonusItems()
        {
            bonusItemGenerator.InitPool(bossPosition);

            var winRewardList = this.gameplayParameters.ListWinReward;
            var bonusRewardList = this.gameplayParameters.ListBonusReward;

            BaseItem item = new BaseItem();

            BossRewardData bossRewardData = new BossRewardData();
            // Takes the first table row whose BossStar equals the current StarLevel, keeping the
            // new empty BossRewardData when none matches.
            for (int count = 0; count < this.bossRewardData.RewardDataList.Count; count++)
            {
                if (this.bossRewardData.RewardDataList[count].BossStar == gameplayParameters.StarLevel)
                {
                    bossRewardData = this.bossRewardData.RewardDataList[count];
                    break;
                }
            }

            // Win rewards are added first, so they lead the published list.
            for (int count = 0; count < winRewardList.Count; count++)
            {
                listBonusItems.Add(new ItemIdWithvalue()
                {
                    ItemId = winRewardList[count].rewardID,
                    ItemValue = winRewardList[count].rewardValue
                });
            }

            for (int count = 0; count < bonusRewardList.Count; count++)
            {
                listBonusItems.Add(new ItemIdWithvalue() { ItemId = bonusRewardList[count].rewardID, ItemValue = bonusRewardList[count].rewardValue });
            }
        }

        /// <summary>
        /// Only pausing opens the pause panel; resuming does nothing here, and OpenPausePanel
        /// itself skips after game over.
        /// </summary>
        private void OnAppPause(bool isPause)
        {
            if (isPause)
            {
                OpenPausePanel();
            }
        }

        #endregion
    }
}
