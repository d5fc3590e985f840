/*
 * Drives the arena screen by pairing UI actions with requests to the shared PvPManager and
 * reacting to its result callbacks. OnEnable subscribes to those callbacks and to ArenaEvents on
 * the message broker, then asks for the player's season info. When the broker reports that info
 * loaded, the record panel is refreshed and CheckSeasonInfo either loads the season (if joined) or
 * decides whether to show the rules panel. The handlers then chain further requests: season info
 * starts the countdown and asks for remaining fights, and remaining fights leads to the
 * leaderboard request. Requests publish ShowLoading and most result handlers publish HideLoading,
 * so the loading cover is toggled only through OnGetArenaEvents.
 */
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Common;
using GameEvent.Events.Popup;
using Hero.Manager;
using Inventory.UIControler;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Services;
using Arena_System.Logic;
using UniRx;
using System;
using Arena_System.Data;
using PlayerData;

namespace Arena_System.Ui {
    public class ArenaSceneManager : MonoBehaviour {
        [SerializeField] private Button btnBack;

        [SerializeField] private RectTransform arenaRankInfoPanel;
        [SerializeField] private RectTransform previewTeamPanel;
        [SerializeField] private RectTransform teamupPanel;
        [SerializeField] private RectTransform arenasRulesPanal;
        [SerializeField] private RectTransform arenaRewardShowCase;
        [SerializeField] private RectTransform helpPanel;

        [Space(10)]
        [SerializeField] private Button findOpponentBtn;

        [Space(10)]
        [SerializeField] private ArenaPreviewTeamPanelUi previewTeamPanelUi;
        [SerializeField] private ArenaRankUi arenaRankUi;
        [SerializeField] private ArenaUserRecordPanelUi userRecordPanel;

        [SerializeField] private Text arenaRankText;

        [Space(10)]
        [SerializeField] private Text stamina;
        [SerializeField] private Text staminaRegenTime;
        [SerializeField] private Text seasonResetTime;

        [Space(10)]
        [SerializeField] private GameObject loadingCover;

        /// <summary>
        /// Taken from GameSingleton in Awake, so it is set before OnEnable subscribes to its
        /// callbacks.
        /// </summary>
        private PvPManager pvpManager;

        /// <summary>
        /// Seconds-style countdowns kept by TimeCounter as differences from currentServerTime,
        /// which the coroutine advances by one per tick.
        /// </summary>
        private long timeToRegenStamina;
        private long timeToResetSeason;
        private long currentServerTime;

        /// <summary>
        /// Holds the broker subscription and the one-frame delayed refreshes; OnDisable clears it
        /// so none of them outlive the active screen.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable();
        private Coroutine timeCounterRoutine;

        private void Awake() {
            pvpManager = GameSingleton.Instance.PvpManager;
        }

        /// <summary>
        /// Shows the loading cover before the request; OnJoinSeason hides it again whatever the
        /// result.
        /// </summary>
        public void JoinSeason() {
            Debug.Log("JoinSeason");
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
            pvpManager.JoinSeason();
        }

        private void OnEnable() {
            pvpManager.onOpponentFound += OnOpponentFound;
            pvpManager.onSeasonInfoLoaded += OnSeasonInfoLoaded;
            pvpManager.onPvPRankBoardLoaded += OnPvPRankBoardLoaded;
            pvpManager.onJoinSeason += OnJoinSeason;
            pvpManager.onClaimSeasonReward += OnClaimSeasonReward;
            pvpManager.onUseStamina += OnUseStamina;
            pvpManager.onFightRemainLoaded += OnFightRemainLoaded;
            pvpManager.onPlayerRankLoaded += OnPlayerRankLoaded;
            pvpManager.onPvpUpdated += OnPvpUpdated;

            // Broker events come from any publisher, including this class, so
            // ShowLoading/HideLoading published by the handlers below end up in OnGetArenaEvents.
            MessageBroker.Default.Receive<ArenaEvents>()
                .Subscribe(OnGetArenaEvents)
                .AddTo(disposable);

            CallLoadPlayerSeasonInfo();
            staminaRegenTime.text = string.Empty;
            seasonResetTime.text = string.Empty;

            // Resets the opponent search counter that RefindOpponent uses to raise the gold cost.
            ArenaManager.Instance.FindCount = 0;

            // Routes the device back press to whatever btnBack's click already does.
            ApplicationHandler.AddBackPressListenner(() => {
                btnBack.onClick.Invoke();
            }, btnBack.gameObject);

            AnalyticsManager.LogEvent(AnalyticsEvent.ArenaScreen, "Enter Arena Screen", 1);
        }

        private void OnPvpUpdated() {
            if (pvpManager != null) {
                // The denominator is the fixed literal 3; the numerator is read straight from the
                // player's season info.
                stamina.text = string.Format("{0}/{1}", pvpManager.PlayerSeasonInfo.fightRemain, 3);
            }
        }

        private void OnPlayerRankLoaded(bool b) {
            if (b) {
                // Only the rank is pushed here; the rest of the record panel is refreshed in the
                // PlayerSeasonInfoLoaded case of OnGetArenaEvents.
                userRecordPanel.RefreshRank(pvpManager.PlayerSeasonInfo.rank);
            }
        }

        private void OnGetArenaEvents(ArenaEvents arenaEvents) {
            switch (arenaEvents.eventId) {
                case ArenaEvent.RewardPanelClosed:
                    // Closing the reward panel reloads season info, since the last-season state
                    // has changed.
                    CallLoadPlayerSeasonInfo();
                    break;

                case ArenaEvent.ShowLoading:
                    loadingCover.SetActive(true);
                    break;

                case ArenaEvent.HideLoading:
                    loadingCover.SetActive(false);
                    break;

                case ArenaEvent.PopupShowTierClosed:
                    break;

                case ArenaEvent.PlayerSeasonInfoLoaded:
                    Debug.Log("Player SeasonInfo loaded");
                    userRecordPanel.RefreshUi(pvpManager.PlayerSeasonInfo);
                    // Runs after the record panel refresh so the join check uses the season info
                    // just loaded.
                    CheckSeasonInfo();
                    break;
                case ArenaEvent.ShowRewardShowCase:
                    EventDispatcherPortal.ShowUIWithCoverEvent(arenaRewardShowCase, true, true, 230f);
                    break;
            }
        }

        private void OnDisable() {
            // Stops the countdown so it does not keep writing to the texts while the screen is
            // inactive.
            if (timeCounterRoutine != null) {
                StopCoroutine(timeCounterRoutine);
                timeCounterRoutine = null;
            }

            if (pvpManager != null) {
                pvpManager.onOpponentFound -= OnOpponentFound;
                pvpManager.onSeasonInfoLoaded -= OnSeasonInfoLoaded;
                pvpManager.onPvPRankBoardLoaded -= OnPvPRankBoardLoaded;
                pvpManager.onJoinSeason -= OnJoinSeason;
                pvpManager.onClaimSeasonReward -= OnClaimSeasonReward;
                pvpManager.onUseStamina -= OnUseStamina;
                pvpManager.onFightRemainLoaded -= OnFightRemainLoaded;
                pvpManager.onPlayerRankLoaded -= OnPlayerRankLoaded;
                pvpManager.onPvpUpdated -= OnPvpUpdated;
            }

            // Clear disposes the current subscriptions but leaves the CompositeDisposable usable,
            // so the next OnEnable can add to it again; Dispose would make later additions dispose
            // immediately.
            disposable.Clear();
        }

        private void CallLoadPlayerSeasonInfo() {
            if (pvpManager != null) {
                Debug.Log("Call Load Player SeasonInfo");
                pvpManager.LoadPlayerSeasonInfo();
            }
            // Published even when pvpManager is null, in which case nothing later publishes
            // HideLoading for this request.
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
        }

        private void OnFightRemainLoaded(bool b) {
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.HideLoading));
            if (b) {
                stamina.text = string.Format("{0}/{1}", pvpManager.PlayerSeasonInfo.fightRemain, 3);
                // The leaderboard is requested only after remaining fights arrive successfully,
                // continuing the load chain begun in OnSeasonInfoLoaded.
                pvpManager.LoadLeaderboards();
            }
        }

        private void OnUseStamina(bool b) {
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.HideLoading));
            if (b) {
                // Decrements the cached fightRemain locally instead of reloading it, then returns
                // from the team preview to the rank panel.
                stamina.text = string.Format("{0}/{1}", --pvpManager.PlayerSeasonInfo.fightRemain, 3);
                ShowRankinfoPanel();
            }
        }

        private void OnJoinSeason(bool isSuccess) {
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.HideLoading));

            if (isSuccess) {
                Debug.Log("Join Season Success");
                // A successful join reloads the player's info and rechecks the season, which now
                // takes the joined branch and loads season info.
                CallLoadPlayerSeasonInfo();
                CheckSeasonInfo();
            }
            else {
                MessageBroker.Default.Publish<OpenMessagePopupEvent>(new OpenMessagePopupEvent("Join Season fail!"));
            }
        }

        private void OnPvPRankBoardLoaded(bool isSuccess) {
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.HideLoading));
            Debug.Log("OnPvPRankBoardLoaded: " + isSuccess);

            if (isSuccess) {
                arenaRankText.text = string.Format("{0}", CommonStaticFields.GetTierName(pvpManager.PlayerSeasonInfo.tier));
                arenaRankUi.rankData = pvpManager.PvpRank;
                // Defers the rank list refresh by one frame; adding it to disposable cancels it if
                // the screen is disabled before that frame.
                Observable.TimerFrame(1)
                          .Subscribe(l => {
                              arenaRankUi.Refresh();
                          })
                          .AddTo(disposable);
            }
        }

        private void OnSeasonInfoLoaded(bool isSuccess) {
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.HideLoading));
            Debug.Log("Load Season Info: " + isSuccess);

            if (isSuccess) {
                Debug.Log("OnSeasonInfoLoaded");
                var playerInfo = pvpManager.PlayerSeasonInfo;
                var seasonInfo = pvpManager.SeasonInfo;
                var seasonId = seasonInfo.season_id;
                // An empty season id is treated like a failed load: the maintenance popup is shown
                // and no countdown or fight request starts.
                if (string.IsNullOrEmpty(seasonId)) {
                    MessageBroker.Default.Publish(new OpenMessagePopupEvent("Server is under maintenance, please wait next season start!"));
                    return;
                }
                // Shows 0/3 until the remaining-fights request below answers and
                // OnFightRemainLoaded writes the real count.
                stamina.text = string.Format("{0}/{1}", 0, 3);
                currentServerTime = seasonInfo.current_time;
                // Example: current_time 1000 and next_reset 4600 give 3600 left, which TimeCounter
                // then counts down.
                timeToRegenStamina = seasonInfo.next_reset - currentServerTime;
                timeToResetSeason = seasonInfo.next_season - currentServerTime;
                // Stops any earlier countdown so reloading season info never leaves two coroutines
                // writing the same texts.
                if (timeCounterRoutine != null) {
                    StopCoroutine(timeCounterRoutine);
                }
                timeCounterRoutine = StartCoroutine(TimeCounter());
                MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
                pvpManager.GetUserFightRemain();
            }
            else {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Server is under maintenance, please wait next season start!"));
            }
        }

        private void OnClaimSeasonReward(bool b) {
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.HideLoading));
            if (b) {
                Debug.Log("Nhan thuong syvaza cong");
            }
        }

        private void OnOpponentFound(bool isSuccess) {
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.HideLoading));
            Debug.Log("Find Opponent: " + isSuccess);

            if (isSuccess) {
                Debug.Log("OnOpponentFound");
                // Each found opponent raises FindCount, which increases the next refind price.
                ArenaManager.Instance.FindCount++;

                var heroManager = DatabaseManager.Instance.HeroDatabaseManager;
                // An opponent team that fails validation is reported and replaced with the default
                // arena team before it is previewed.
                if (!heroManager.ValidatePvpTeam(pvpManager.OpponentSeasonInfo.team)) {
                    pvpManager.ReportUserAsCheater(pvpManager.OpponentUID);
                    pvpManager.OpponentSeasonInfo.team = heroManager.GetDefaultArenaTeam();
                }
                ShowPreviewPanel();

                // Set after the preview panel is activated; the enemy team is drawn one frame
                // later through the delayed refresh.
                previewTeamPanelUi.enemyTeam = pvpManager.OpponentSeasonInfo.team;
                Observable.TimerFrame(1)
                          .Subscribe(l => {
                              Debug.Log("Refresh enemy Team");
                              previewTeamPanelUi.RefreshEnemyTeam();
                          })
                          .AddTo(disposable);

            }
            else {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Enemy team data error!"));
            }
        }

        private void CheckSeasonInfo() {
            var isJoinedSeason = pvpManager.IsJoinedSeason();
            // Joined players load the season info and hide the rules panel; others see the rules
            // panel only when last season's reward has been claimed.
            if (isJoinedSeason) {
                pvpManager.LoadSeasonInfo();
                Debug.Log("LoadSeasonInfo");
                MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
                arenasRulesPanal.gameObject.SetActive(false);
            }
            else {
                if (pvpManager.IsClaimedRewardLastSeason()) {
                    arenasRulesPanal.gameObject.SetActive(true);
                }
                else {
                    arenasRulesPanal.gameObject.SetActive(false);
                }

            }
        }

        private void CheckMatchHistory() {
            var isJoinedSeason = pvpManager.IsJoinedSeason();
            if (isJoinedSeason) {
                MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
            }
        }

        public void ShowRankinfoPanel() {
            previewTeamPanel.gameObject.SetActive(false);
            arenaRankInfoPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Spends a fight via UseStamina; OnUseStamina then decrements the shown count and returns
        /// to the rank panel.
        /// </summary>
        public void Surrender() {
            pvpManager.UseStamina();
            // Resets the refind counter so the next search starts at the base gold price.
            ArenaManager.Instance.FindCount = 0;
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
        }

        private void ShowPreviewPanel() {
            previewTeamPanel.gameObject.SetActive(true);
            arenaRankInfoPanel.gameObject.SetActive(false);
        }

        public void FindOpponent() {
            // Checks run in order season availability, ban, then stamina; the button click is
            // logged only once the first two pass.
            if (!pvpManager.IsSeasonAvailable()) {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Season is on maintain"));
                return;
            }
            if (pvpManager.IsBanned()) {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Your Account Is Banned!"));
                return;
            }
            AnalyticsManager.LogButtonClick(ButtonName.ArenaFindOpponent);
            if (pvpManager.PlayerSeasonInfo.fightRemain <= 0) {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Out of stamina!"));
                return;
            }

            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
            pvpManager.FindOpponent();
        }

        public void LoadMatchHistory() {
            pvpManager.LoadMatchesHistory();
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
        }

        public void RefindOpponent() {
            AnalyticsManager.LogButtonClick(ButtonName.ArenaRefind);
            int baseGold = ArenaManager.Instance.GetArenaConfig().BaseGoldRefind;
            int bonusGold = ArenaManager.Instance.GetArenaConfig().BonusGoldRefind;
            // Cost grows linearly with searches in this visit, e.g. base 100, bonus 50 and
            // FindCount 2 give 100 + 2 × 50 = 200 gold.
            int requiredGold = baseGold + ArenaManager.Instance.FindCount * bonusGold;
            if (PlayerManager.Instance.IsValueVaild(PlayerResourceType.Gold, requiredGold, false)) {
                // The cost is passed negated to ConsumeResourceValue, and gold is taken before the
                // search result is known.
                PlayerManager.Instance.ConsumeResourceValue(PlayerResourceType.Gold, -requiredGold, true);
                MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
                pvpManager.FindOpponent();
            }
            else {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("Out of gold"));
            }
        }

        public void TeamUpButtonClicked() {
            EventDispatcherPortal.ShowUIWithCoverEvent(teamupPanel, true, true, 230f);
            // Registers a back-press action that closes the team-up panel, tied to that panel's
            // game object.
            ApplicationHandler.AddBackPressListenner(() => {
                EventDispatcherPortal.ShowUIWithCoverEvent(teamupPanel, false, true, 230f);
            }, teamupPanel.gameObject);
        }

        public void ClaimSeasonReward() {
            MessageBroker.Default.Publish<ArenaEvents>(new ArenaEvents(ArenaEvent.ShowLoading));
            pvpManager.RequestSeasonReward();
        }

        public void ShowHelpPanel() {
            EventDispatcherPortal.ShowUIWithCoverEvent(helpPanel, true, true, 230f);
            // Same pattern as the team-up panel: the back press closes the help panel.
            ApplicationHandler.AddBackPressListenner(() => {
                EventDispatcherPortal.ShowUIWithCoverEvent(helpPanel, false, true, 230f);
            }, helpPanel.gameObject);
        }

        private IEnumerator TimeCounter() {
            while (true) {
                // Zero or negative remaining time clears the label instead of showing a countdown.
                if (timeToRegenStamina > 0) {
                    System.TimeSpan time = CommonStaticFields.TimeStampToTimeSpan(timeToRegenStamina);
                    var text = string.Format("{0:D2}h : {1:D2}m : {2:D2}s", time.Hours, time.Minutes, time.Seconds);
                    staminaRegenTime.text = text;
                }
                else {
                    staminaRegenTime.text = string.Empty;
                }

                if (timeToResetSeason > 0) {
                    System.TimeSpan time = CommonStaticFields.TimeStampToTimeSpan(timeToResetSeason);
                    // Shows only days, hours and minutes, so the season label changes once a
                    // minute even though the loop runs every second.
                    var text = string.Format("Season ends in: {0:D2}d: {1:D2}h : {2:D2}m", time.Days, time.Hours, time.Minutes);
                    seasonResetTime.text = text;
                }
                else {
                    seasonResetTime.text = string.Empty;
                }

                // Remaining times are recomputed from pvpManager.SeasonInfo each tick, so a newer
                // next_reset or next_season is picked up without restarting the coroutine.
                var seasonInfo = pvpManager.SeasonInfo;
                currentServerTime++;
                timeToRegenStamina = seasonInfo.next_reset - currentServerTime;
                timeToResetSeason = seasonInfo.next_season - currentServerTime;
                yield return CommonStaticFields.WaitForSeconds(1);
            }
        }
    }
}
