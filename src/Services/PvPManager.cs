/*
 * Front for PvP features. Public methods forward to an IPvPManager backend created in Start, or
 * report failure through the matching Action callback when there is none. The backend pushes
 * player season fields key by key into OnPvpUpdated and hands over whole history lists. Results
 * reach listeners through the Dispatch methods, and the coroutines turn WWW requests against the
 * URL constants into those same dispatches. Start has to run before the other methods, because it
 * sets gameSingleton and manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP.Extensions;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Contracts;
using Hero.Manager;
using UnityEngine;

namespace Services
{
    public class PvPManager : MonoBehaviour
    {
        /// <summary>
        /// The endpoints ending in "uid=" expect the user ID appended, as ReportUserAsCheater does
        /// with reportCheaterUrl + userId; seasonInfoUrl and requestUseMedalUrl take nothing
        /// appended.
        /// </summary>
        public const string joinSeasonUrl = "https://pvp-functions.example/joinUserToPvP?uid=";
        public const string findOpponentUrl = "https://pvp-functions.example/findOpponentInPvP?uid=";
        public const string seasonInfoUrl = "https://pvp-functions.example/getInfoInPvP";
        public const string startBattleUrl = "https://pvp-functions.example/startMatchInPvP?uid=";
        public const string claimSeasonRewardsUrl = "https://pvp-functions.example/updateRewardStatusInPvP?uid=";
        public const string fightRemainUrl = "https://pvp-functions.example/getFightRemainInPvP?uid=";
        public const string reportCheaterUrl = "https://pvp-functions.example/banUser?uid=";
        public const string requestUseMedalUrl = "https://pvp-functions.example/updateMedalInPvP";

        private GameSingleton gameSingleton;
        public List<string> listTestUID;
        /// <summary>
        /// Stays null until Start. Most public methods check it and fall back to a failure dispatch
        /// when it is missing.
        /// </summary>
        private IPvPManager manager;

        /// <summary>
        /// FindOpponent clears it, and DoFindOpponent sets it from the response body.
        /// </summary>
        [SerializeField] private string opponentUID;
        /// <summary>
        /// Each callback starts as a no-op, so invoking it never meets null unless someone assigns
        /// null. Assigning with = rather than += replaces every other subscriber.
        /// </summary>
        public Action<bool> onJoinSeason = (a) => { };
        public Action<bool> onPvPRankBoardLoaded = (a) => { };
        public Action<bool> onHistoryLoaded = (a) => { };
        public Action<bool> onUseStamina = (a) => { };
        public Action<bool> onClaimSeasonReward = (a) => { };
        public Action<bool> onFightRemainLoaded = (a) => { };
        public Action<bool> onPvPTeamUpdated = (a) => { };
        public Action<bool> onArenaBuffUpdated = (a) => { };
        public Action<bool> onPlayerRankLoaded = (a) => { };
        public Action<bool> onOpponentFound = (a) => { };
        public Action<bool> onPushMatchResult = (a) => { };
        public Action<bool> onPlayerSeasonInfoLoaded = (a) => { };
        public Action<bool> onSeasonInfoLoaded = (a) => { };
        public Action<bool, UserProfile> onPlayerProfileLoaded = (a, b) => { };
        /// <summary>
        /// Raised together with the requested medal value, so listeners can tell which request
        /// answered.
        /// </summary>
        public Action<bool, int> onRequestUseMedal = (a, b) => { };
        public Action onPvpUpdated = () => { };

        [SerializeField] private SeasonInfo seasonInfo = new SeasonInfo();

        [SerializeField] private PlayerPvPSeasonInfo playerSeasonInfo = new PlayerPvPSeasonInfo();
        public TeamPvP myTeam = new TeamPvP();
        public string myTestUID = "TEST_USER_UID";

        [SerializeField] private PlayerPvPSeasonInfo opponentSeasonInfo = new PlayerPvPSeasonInfo();

        [SerializeField] private List<PlayerInfo> pvpRank = new List<PlayerInfo>();

        [SerializeField] private List<MatchResult> matchHistory = new List<MatchResult>();
        [SerializeField] private List<MatchResult> offlineHistory = new List<MatchResult>();

        /// <summary>
        /// Number of rounds DoFakeSeason plays over listTestUID.
        /// </summary>
        [SerializeField] private int turn = 1;
        public string OpponentUID => opponentUID;

        public SeasonInfo SeasonInfo => seasonInfo;

        public List<PlayerInfo> PvpRank { get => pvpRank; set => pvpRank = value; }
        public PlayerPvPSeasonInfo PlayerSeasonInfo { get => playerSeasonInfo; set => playerSeasonInfo = value; }
        public List<MatchResult> MatchHistory { get => matchHistory; set => matchHistory = value; }
        public List<MatchResult> OfflineHistory
        {
            get => offlineHistory;
            // Replaced only through OnOfflineHistoryUpdated, with the list the backend supplies.
            private set => offlineHistory = value;
        }

        public PlayerPvPSeasonInfo OpponentSeasonInfo { get => opponentSeasonInfo; set => opponentSeasonInfo = value; }

        private void Start()
        {
            // Must come before InitFirebasePvpManager, which reads AuthenticationManager through
            // it.
            gameSingleton = GameSingleton.Instance;
            manager = new FirebasePvPManager();
            InitFirebasePvpManager();
            Singleton<EventDispatcher>.Instance.AddListener<PreSignOutEvent>((PreSignOutEvent @event) =>
            {
                manager.StopListeningToDB();
            });
            // Running init again on each auth change covers a player who was not signed in when
            // Start ran.
            gameSingleton.AuthenticationManager.onAuthStateChange += AuthenticationManagerOnOnAuthStateChange;
        }

        private void InitFirebasePvpManager()
        {
            if (manager == null)
            {
                return;
            }

            // Outside the editor, init waits for authentication; inside the editor it runs
            // regardless.
            if (!Application.isEditor && !gameSingleton.AuthenticationManager.IsAuthenticated)
            {
                return;
            }

            Debug.Log("InitFirebasePvpManager");
            manager.Init();
            // Removing before adding keeps each handler subscribed once, although init can run on
            // every auth change.
            manager.OnPvpUpdated -= OnPvpUpdated;
            manager.OnPvpUpdated += OnPvpUpdated;
            manager.OnHistoryUpdated -= OnHistoryUpdated;
            manager.OnHistoryUpdated += OnHistoryUpdated;
            manager.OnOfflineHistoryUpdated -= OnOfflineHistoryUpdated;
            manager.OnOfflineHistoryUpdated += OnOfflineHistoryUpdated;
        }

        private void OnOfflineHistoryUpdated(List<MatchResult> matchResults)
        {
            offlineHistory = new List<MatchResult>();
            // The stored field now refers to the backend's list itself.
            offlineHistory = matchResults;
        }

        private void OnHistoryUpdated(List<MatchResult> matchResults)
        {
            matchHistory = new List<MatchResult>();
            matchHistory = matchResults;
        }

        private void AuthenticationManagerOnOnAuthStateChange()
        {
            InitFirebasePvpManager();
        }

        /// <summary>
        /// Copies one backend field into playerSeasonInfo per call. The (int)(long) casts unbox, so
        /// numeric values must arrive boxed as long; a boxed int or double throws
        /// InvalidCastException.
        /// </summary>
        private void OnPvpUpdated(string keyChild, object valueChild)
        {
            switch (keyChild)
            {
                case "avatarId":
                    playerSeasonInfo.avatarId = (int) (long) valueChild;
                    break;
                case "bestWin":
                    playerSeasonInfo.bestWin = (int) (long) valueChild;
                    break;
                case "countWin":
                    playerSeasonInfo.countWin = (int) (long) valueChild;
                    break;
                case "fightRemain":
                    playerSeasonInfo.fightRemain = (int) (long) valueChild;
                    break;
                case "lose":
                    playerSeasonInfo.lose = (int) (long) valueChild;
                    break;
                case "name":
                    playerSeasonInfo.name = (string) valueChild;
                    break;
                case "point":
                    playerSeasonInfo.point = (int) (long) valueChild;
                    break;
                case "rank":
                    playerSeasonInfo.rank = (int) (long) valueChild;
                    break;
                case "season":
                    playerSeasonInfo.season = (string) valueChild;
                    break;
                case "table":
                    playerSeasonInfo.table = (string) valueChild;
                    break;
                case "tier":
                    playerSeasonInfo.tier = (string) valueChild;
                    break;
                case "timeOfDay":
                    playerSeasonInfo.timeOfDay = (int) (long) valueChild;
                    break;
                case "update":
                    playerSeasonInfo.update = (long) valueChild;
                    break;
                case "win":
                    playerSeasonInfo.win = (int) (long) valueChild;
                    break;
                case "medal":
                    playerSeasonInfo.medal = (int) (long) valueChild;
                    break;
                case "buff":
                    // Round-trips through JSON to turn the loosely typed value into a
                    // List<ArenaBuff>.
                    var buffStr = Newtonsoft.Json.JsonConvert.SerializeObject(valueChild);
                    playerSeasonInfo.buff = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ArenaBuff>>(buffStr);
                    break;
                // These keys arrive but change nothing here.
                case "historys":
                    break;
                case "matches":
                    break;
                case "team":
                    break;
                case "finished":
                    // Signals that the backend has finished its batch of field updates.
                    onPvpUpdated();
                    break;
            }
        }

        private void OnRequestUseMedalsResult(bool isSucess, int value)
        {
            onRequestUseMedal(isSucess, value);
        }

        private void DispatchJoinSeasonResult(bool isSuccess)
        {
            if (onJoinSeason != null)
            {
                onJoinSeason(isSuccess);
            }
        }

        public void DispatchUpdateTeamResult(bool isSuccess)
        {
            if (onPvPTeamUpdated != null)
            {
                onPvPTeamUpdated(isSuccess);
            }
        }

        public void DispatchUseStaminaResult(bool isSuccess)
        {
            if (onUseStamina != null)
            {
                onUseStamina(isSuccess);
            }
        }

        public void DispatchOnPlayerRankLoaded(bool isSuccess)
        {
            if (onPlayerRankLoaded != null)
            {
                onPlayerRankLoaded(isSuccess);
            }
        }

        private void DispatchClaimSeasonReward(bool isSuccess)
        {
            if (onClaimSeasonReward != null)
            {
                onClaimSeasonReward(isSuccess);
            }
        }

        private void DispatchFightRemain(bool isSuccess)
        {
            // A failed load sets fightRemain to 0, so callers see no fights left instead of an old
            // count.
            if (!isSuccess)
            {
                playerSeasonInfo.fightRemain = 0;
            }

            if (onFightRemainLoaded != null)
            {
                onFightRemainLoaded(isSuccess);
            }
        }

        private void DispatchSeasonInfoLoaded(bool isSuccess)
        {
            if (onSeasonInfoLoaded != null)
            {
                onSeasonInfoLoaded(isSuccess);
                // The season check runs after listeners have been notified, and only on success
                // while a callback is present.
                if (isSuccess)
                {
                    // Example: player season "S1" against server season "S2" removes the stored
                    // season ID. If either value is empty, nothing is removed.
                    if (!string.IsNullOrEmpty(playerSeasonInfo.season)
                        && !string.IsNullOrEmpty(seasonInfo.season_id)
                        && !string.Equals(seasonInfo.season_id, playerSeasonInfo.season))
                    {
                        manager.RemoveSeasonIdInPvP();
                    }
                }
            }
        }


        public void DispatchArenaBuffUpdated(bool isSuccess)
        {
            if (onArenaBuffUpdated != null)
            {
                onArenaBuffUpdated(isSuccess);
            }
        }


        public void DispatchPlayerSeasonInfo(bool isSuccess, PlayerPvPSeasonInfo playerSeasonInfo = null)
        {
            if (onPlayerSeasonInfoLoaded != null)
            {
                onPlayerSeasonInfoLoaded(isSuccess);
            }

            // A successful season load chains straight into loading the player's rank.
            if (isSuccess)
            {
                manager.LoadPlayerRank();
            }
        }

        public void DispatchFindOpponentResult(bool isSuccess)
        {
            if (onOpponentFound != null)
            {
                onOpponentFound(isSuccess);
            }
        }

        public void DispatchOnPushMatchResult(bool isSuccess)
        {
            if (onPushMatchResult != null)
            {
                onPushMatchResult(isSuccess);
            }
        }

        public void DispatchOnLoadLeaderboards(bool isSuccess)
        {
            if (onPvPRankBoardLoaded != null)
            {
                onPvPRankBoardLoaded(isSuccess);
            }
        }

        public void DispatchOnLoadHistory(bool isSuccess)
        {
            if (onHistoryLoaded != null)
            {
                onHistoryLoaded(isSuccess);
            }
        }

        public bool IsJoinedSeason()
        {
            // LoadPlayerSeasonInfo clears this field, so it reads false until the backend sends a
            // season again.
            return !string.IsNullOrEmpty(playerSeasonInfo.season);
        }

        public bool IsClaimedRewardLastSeason()
        {
            // True when lastSeason.status is 0.
            return playerSeasonInfo.lastSeason.status == 0;
        }

        public void LoadPlayerRank()
        {
        }

        public bool IsBanned()
        {
            // Reports not banned while no profile has been loaded.
            if (gameSingleton.CloudDataManager.UserProfile != null)
            {
                return gameSingleton.CloudDataManager.UserProfile.isBanned;
            }

            return false;
        }

        public bool IsSeasonAvailable()
        {
            return !string.IsNullOrEmpty(seasonInfo.season_id);
        }

        public void JoinSeason()
        {
            if (manager != null)
            {
                manager.JoinSeason();
            }
            else
            {
                DispatchJoinSeasonResult(false);
            }
        }

        public void UpdatePvPTeam(TeamPvP team)
        {
            if (manager != null)
            {
                manager.PushPvPTeamData(team);
            }
            else
            {
                DispatchUpdateTeamResult(false);
            }
        }

        public void UpdateArenaBuff(List<ArenaBuff> buff)
        {
            // A null buff list is also reported as a failure.
            if (manager != null && buff != null)
            {
                manager.UpdateArenaBuff(buff);
            }
            else
            {
                DispatchArenaBuffUpdated(false);
            }
        }

        [ContextMenu("Find Opponent")]
        public void FindOpponent()
        {
            if (manager != null)
            {
                // Clears the previous opponent first, so that data can't leak into the new search.
                opponentUID = string.Empty;
                opponentSeasonInfo = new PlayerPvPSeasonInfo();
                manager.FindOpponent();
            }
            else
            {
                DispatchFindOpponentResult(false);
            }
        }

        public void PushMatchResult(int win1lose0)
        {
            if (manager != null)
            {
                manager.PushMatchResult(win1lose0);
            }
            else
            {
                DispatchOnPushMatchResult(false);
            }
        }

        public void LoadSeasonInfo()
        {
            if (manager != null)
            {
                manager.LoadSeasonInfo();
            }
            else
            {
                DispatchSeasonInfoLoaded(false);
            }
        }

        public void LoadPlayerSeasonInfo()
        {
            if (manager != null)
            {
                // The reset keeps only rank, so listeners still see the old rank while the other
                // fields reload.
                var currentRank = playerSeasonInfo.rank;
                playerSeasonInfo = new PlayerPvPSeasonInfo();
                playerSeasonInfo.rank = currentRank;
                manager.LoadPlayerSeasonInfo();
            }
            else
            {
                DispatchPlayerSeasonInfo(false);
            }
        }

        public void LoadLeaderboards()
        {
            if (manager != null)
            {
                // Starts from an empty list that AddPlayerIntoLeaderboards then fills one player
                // at a time.
                pvpRank = new List<PlayerInfo>();
                manager.LoadLeaderboards();
            }
            else
            {
                DispatchOnLoadLeaderboards(false);
            }
        }

        public void LoadMatchesHistory()
        {
            if (manager != null)
            {
                // Emptied before the reload, so the list is empty until the backend answers.
                matchHistory = new List<MatchResult>();
                manager.LoadMatchesHistory();
            }
            else
            {
                DispatchOnLoadHistory(false);
            }
        }

        [ContextMenu("Start Battle")]
        public void UseStamina()
        {
            if (manager != null)
            {
                manager.UseStamina();
            }
            else
            {
                DispatchUseStaminaResult(false);
            }
        }

        public void RequestSeasonReward()
        {
            if (manager != null)
            {
                manager.RequestSeasonReward();
            }
            else
            {
                DispatchClaimSeasonReward(false);
            }
        }

        public void AddPlayerIntoLeaderboards(PlayerInfo players)
        {
            pvpRank.Add(players);
        }

        public void LoadUserProfile()
        {
            gameSingleton.CloudDataManager.LoadUserProfile();
        }

        public void GetUserFightRemain()
        {
            if (manager != null)
            {
                manager.LoadFightRemain();
            }
            else
            {
                DispatchFightRemain(false);
            }
        }

        public void ReportUserAsCheater(string userId)
        {
            // The request's response is not read.
            StartCoroutine(DoReportCheater(reportCheaterUrl + userId));
        }

        public void PushTestTeam()
        {
            UpdatePvPTeam(myTeam);
        }

        public bool IsEnoughMedal(int value)
        {
            // Example: 5 medals against a cost of 5 returns true.
            return playerSeasonInfo.medal >= value;
        }

        public void RequestUserMedals(int value)
        {
            manager.RequestUseMedal(value);
        }

        public bool IsOfflineHistoryAvailable()
        {
            if (offlineHistory != null)
            {
                return offlineHistory.Count > 0;
            }

            return false;
        }

        [ContextMenu("Close Offline History")]
        public void CloseOfflineHistory()
        {
            manager.ClearOfflineHistory();
        }

        public void PushBuffs()
        {
            UpdateArenaBuff(playerSeasonInfo.buff);
        }

        public void AddMedal(int addValue)
        {
            // Sends the new absolute total, e.g. 7 medals with addValue 3 sends 10, and a negative
            // addValue lowers it. playerSeasonInfo.medal itself is not changed here.
            manager.UpdateArenaMedal(playerSeasonInfo.medal + addValue);
        }

        #region Coroutine

        public IEnumerator DoFindOpponent(string url)
        {
            // Each coroutine yields until the WWW request finishes. A non-null error dispatches
            // failure and ends the coroutine.
            using (var request = new WWW(url))
            {
                yield return request;
                if (request.error != null)
                {
                    Debug.LogErrorFormat("FindOpponent {0}", request.error);
                    DispatchFindOpponentResult(false);
                    yield break;
                }

                // On success the body is taken as the opponent's UID, and the backend is asked for
                // that opponent's team. No success dispatch happens in this method.
                if (request.isDone && !string.IsNullOrEmpty(request.text))
                {
                    opponentUID = request.text;
                    manager.GetOpponentTeamPvPInfo(opponentUID);
                }
                else
                {
                    Debug.LogError("FindOpponent cannot done");
                    DispatchFindOpponentResult(false);
                }
            }
        }

        public IEnumerator DoJoinSeason(string url)
        {
            using (var request = new WWW(url))
            {
                yield return request;

                if (request.error != null)
                {
                    Debug.LogErrorFormat("JoinSeason {0}", request.error);
                    DispatchJoinSeasonResult(false);
                    yield break;
                }

                // Success here does not depend on the body's contents. The player's minimal hero
                // team is pushed right after joining.
                if (request.isDone)
                {
                    Debug.LogFormat("JoinSeason {0}", request.text);
                    DispatchJoinSeasonResult(true);

                    var local = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
                    UpdatePvPTeam(local.GetPvpMinimalData());
                }
                else
                {
                    Debug.LogError("JoinSeason cannot done");
                    DispatchJoinSeasonResult(false);
                }
            }
        }

        public IEnumerator DoLoadSeasonInfo(string url)
        {
            using (var request = new WWW(url))
            {
                yield return request;

                if (request.error != null)
                {
                    Debug.LogErrorFormat("LoadUserSeasonInfo {0}", request.error);
                    DispatchSeasonInfoLoaded(false);
                    yield break;
                }

                if (request.isDone && !string.IsNullOrEmpty(request.text))
                {
                    Debug.LogFormat("LoadUserSeasonInfo {0}", request.text);
                    // Replaces seasonInfo wholesale from the JSON body before the season-mismatch
                    // check runs.
                    seasonInfo = JsonUtility.FromJson<SeasonInfo>(request.text);
                    DispatchSeasonInfoLoaded(true);
                }
                else
                {
                    DispatchSeasonInfoLoaded(false);
                }
            }
        }

        public IEnumerator DoUseStamina(string url)
        {
            using (var request = new WWW(url))
            {
                yield return request;

                if (request.error != null)
                {
                    Debug.LogErrorFormat("StartMatch {0}", request.error);
                    DispatchUseStaminaResult(false);
                    yield break;
                }

                if (request.isDone && !string.IsNullOrEmpty(request.text))
                {
                    Debug.LogFormat("StartMatch {0}", request.text);
                    DispatchUseStaminaResult(true);
                }
                else
                {
                    DispatchUseStaminaResult(false);
                }
            }
        }

        public IEnumerator DoClaimSeasonReward(string url)
        {
            using (var request = new WWW(url))
            {
                yield return request;

                if (request.error != null)
                {
                    Debug.LogErrorFormat("ClaimSeasonReward {0}", request.error);
                    DispatchClaimSeasonReward(false);
                    yield break;
                }

                if (request.isDone && !string.IsNullOrEmpty(request.text))
                {
                    Debug.LogFormat("ClaimSeasonReward {0}", request.text);
                    DispatchClaimSeasonReward(true);
                }
                else
                {
                    DispatchClaimSeasonReward(false);
                }
            }
        }

        public IEnumerator DoGetFightRemain(string url)
        {
            using (var request = new WWW(url))
            {
                yield return request;

                if (request.error != null)
                {
                    DispatchFightRemain(false);
                    yield break;
                }

                if (request.isDone && !string.IsNullOrEmpty(request.text))
                {
                    // The body is read as the fight count through ToInt32, with 0 passed as its
                    // default.
                    playerSeasonInfo.fightRemain = request.text.ToInt32(0);
                    DispatchFightRemain(true);
                }
                else
                {
                    DispatchFightRemain(false);
                }
            }
        }

        public IEnumerator DoReportCheater(string url)
        {
            using (var request = new WWW(url))
            {
                yield return request;
            }
        }

        public IEnumerator DoRequestUseMedal(string url, int value)
        {
            using (var request = new WWW(url))
            {
                yield return request;

                if (request.error != null)
                {
                    onRequestUseMedal(false, value);
                    yield break;
                }

                // The requested value is passed back unchanged in both outcomes.
                if (request.isDone)
                {
                    onRequestUseMedal(true, value);
                    yield break;
                }
            }
        }

        #endregion

        #region Test

        public void JoinTestUID()
        {
            LoadSeasonInfo();
            StartCoroutine(DoJoinTestUsers());
        }

        private IEnumerator DoJoinTestUsers()
        {
            // myTestUID is overwritten each pass. Each join runs in its own coroutine one second
            // apart, so the requests can overlap.
            foreach (var testID in listTestUID)
            {
                myTestUID = testID;
                StartCoroutine(DoJoinSeason(joinSeasonUrl + myTestUID));
                yield return new WaitForSeconds(1f);
            }
        }

        public void StartFakeSeason()
        {
            StartCoroutine(DoFakeSeason());
        }

        private IEnumerator DoFakeSeason()
        {
            var matchCount = 0;
            // Each user takes three 3-second waits, so 2 turns with 3 test users push 6 matches
            // over about 54 seconds.
            for (var i = 0; i < turn; i++)
            {
                foreach (var testID in listTestUID)
                {
                    myTestUID = testID;
                    LoadPlayerSeasonInfo();
                    yield return new WaitForSeconds(3f);
                    FindOpponent();
                    yield return new WaitForSeconds(3f);

                    // Random.Range with int bounds excludes the maximum, so the result is 0 or 1.
                    PushMatchResult(UnityEngine.Random.Range(0, 2));
                    yield return new WaitForSeconds(3f);
                    matchCount++;
                    Debug.Log("Push match " + matchCount);
                }
            }
        }

        [ContextMenu("Create Fake Database")]
        public void CreateFakeDatabase()
        {
            for (int i = 0; i < listTestUID.Count; i++)
            {
                // One fake data entry is created per test UID, in list order.
                gameSingleton.CloudDataManager.CreateFakeData(listTestUID[i]);
            }
        }


        public void PushTestUserProfile()
        {
            manager.PushTestUserProfile();
        }

        #endregion
    }
}
