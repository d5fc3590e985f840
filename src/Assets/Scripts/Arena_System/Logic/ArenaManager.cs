/*
 * Runs the arena mode as a singleton component. On enable it subscribes to PvPManager callbacks
 * and to a purchase-confirm message, and it turns their results into ArenaEvents for the UI. It
 * keeps a server clock in seconds, taken from season info and advanced by a coroutine, and
 * compares buff end times against it. Start loads the databases from Resources and the local buff
 * file, which is saved on disable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Arena_System.Data;
using Arena_System.Logic;
using Arena_System.Ui.BuffBar;
using Arena_System.Ui.Shop;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events.Popup;
using Managers.Inventory;
using Services;
using UniRx;
using UnityEngine;
using ArenaDatabase = Arena_System.Data.ArenaDatabase;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Arena_System.Logic
{
    public class ArenaManager : Singleton<ArenaManager>
    {
        private string arenaBuffDataFilePath = "/arenabuff.data";
        private ArenaConfig arenaConfig;
        private ArenaDatabase arenaDatabase;
        private ArenaShopDatabase arenaShopDatabase;
        private PvPManager pvpManager;
        private CompositeDisposable disposable = new CompositeDisposable();
        /// <summary>
        /// Set when a player season info load is requested and consumed once by CheckSeasonStatus,
        /// so offline history shows at most once per request.
        /// </summary>
        private bool needLoadHistory = false;
        public int FindCount { get; set; } = 0;
        private ArenaBuffDataFile arenaBuffDataFile;
        private global::Inventory.LogicManger.ItemDatabaseManager itemDatabaseManager;
        private bool isShowedHistory = false;

        /// <summary>
        /// The item awaiting the server's medal reply. It is cleared only after a successful reply,
        /// so after a failure it stays until another confirm popup replaces it.
        /// </summary>
        private BaseArenaShopItem currentItemPurchase = null;
        public ArenaDatabase ArenaDatabase => arenaDatabase;
        public ArenaShopDatabase ArenaShopDatabase => arenaShopDatabase;

        public void WarmUp()
        {
        }
        /// <summary>
        /// Every handler added here is removed in OnDisable, and the message subscription is kept
        /// in disposable, so repeated enable and disable cycles do not stack handlers.
        /// </summary>
        private void OnEnable()
        {
            pvpManager = GameSingleton.Instance.PvpManager;
            pvpManager.onSeasonInfoLoaded += OnSeasonInfoLoaded;
            pvpManager.onHistoryLoaded += OnHistoryLoaded;
            pvpManager.onClaimSeasonReward += OnClaimSeasonReward;
            pvpManager.onPlayerSeasonInfoLoaded += OnPlayerSeasonInfoLoaded;
            pvpManager.onRequestUseMedal += OnRequestUseMedal;
            MessageBroker.Default.Receive<ShowPopupConfirmBuyArenaItem>().Subscribe((ShowPopupConfirmBuyArenaItem @event) =>
            {
                // Store the necessary data in currentItemPurchase
                currentItemPurchase = @event.item;
            }).AddTo(disposable);
        }

        /// <summary>
        /// b is the server's answer to the medal request; the int is not used. Clearing the pending
        /// item after the purchase stops a repeated success reply from granting it twice.
        /// </summary>
        private void OnRequestUseMedal(bool b, int i)
        {
            if (b)
            {
                if (currentItemPurchase != null)
                {
                    currentItemPurchase.OnItemPurchase();
                    currentItemPurchase = null;
                }
            }
            else
            {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("You need more Medal of Honor"));
                MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.HideLoading));
            }
        }


        /// <summary>
        /// Loading is hidden on both outcomes; a failed load does nothing else.
        /// </summary>
        private void OnPlayerSeasonInfoLoaded(bool b)
        {
            MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.HideLoading));
            if (b)
            {
                // Any earlier clock coroutine is stopped first; otherwise two would run and the
                // clock would gain two seconds every second.
                if (serverTimeCounter != null)
                    StopCoroutine(serverTimeCounter);
                // The clock is reset from the server before the events below are published, so
                // their listeners read the fresh time.
                currentServerTime = pvpManager.SeasonInfo.current_time;
                serverTimeCounter = SeasonTimeIncrease();
                CheckSeasonStatus();
                StartCoroutine(serverTimeCounter);
                MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.PlayerSeasonInfoLoaded));
                MessageBroker.Default.Publish(new ItemBuffPurchaseedEvent());
            }
            else
            {
            }
        }

        private long currentServerTime = 0;
        private IEnumerator serverTimeCounter;

        /// <summary>
        /// Adds one to the clock for each waited second between server syncs, which matches the
        /// seconds unit used by AddBuffTime and IsBuffActive.
        /// </summary>
        private IEnumerator SeasonTimeIncrease()
        {
            while (true)
            {
                yield return CommonStaticFields.WaitForSeconds(1f);
                currentServerTime++;
            }
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure returns, so at most one popup
        /// appears. In the editor the connection, version and login checks are skipped, but the ban
        /// check always runs.
        /// </summary>
        public bool IsPassConditionToPlay(bool showPopup = true)
        {
            if (!Application.isEditor)
            {
                if (!CommonStaticFields.IsInternetConnectionAvailable())
                {
                    if (showPopup)
                    {
                        MessageBroker.Default.Publish(
                            new OpenMessagePopupEvent("Check your internet connection"));
                    }

                    return false;
                }

                if (!GameSingleton.Instance.CloudDataManager.IsLastestVersion)
                {
                    if (showPopup)
                    {
                        MessageBroker.Default.Publish(
                            new OpenMessagePopupEvent("Update lastest version to play"));
                    }

                    return false;
                }

                if (!GameSingleton.Instance.AuthenticationManager.IsAuthenticated)
                {
                    if (showPopup)
                    {
                        MessageBroker.Default.Publish(
                            new OpenMessagePopupEvent(
                                "This feature requires Login! Goto Settings to Login"));
                    }

                    return false;
                }
            }

            if (pvpManager.IsBanned())
            {
                if (showPopup)
                {
                    MessageBroker.Default.Publish(
                        new OpenMessagePopupEvent("Your account has been banned! Cannot join this mode!"));
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Only resyncs the clock value; it starts no coroutine.
        /// </summary>
        private void OnSeasonInfoLoaded(bool b)
        {
            if (b)
            {
                currentServerTime = pvpManager.SeasonInfo.current_time;
            }
        }

        /// <summary>
        /// StopAllCoroutines halts the clock, and the buff file is written so local buff data is
        /// kept when the component is disabled.
        /// </summary>
        private void OnDisable()
        {
            StopAllCoroutines();
            if (pvpManager != null)
            {
                pvpManager.onHistoryLoaded -= OnHistoryLoaded;
                pvpManager.onClaimSeasonReward -= OnClaimSeasonReward;
                pvpManager.onSeasonInfoLoaded -= OnSeasonInfoLoaded;
                pvpManager.onPlayerSeasonInfoLoaded -= OnPlayerSeasonInfoLoaded;
                pvpManager.onRequestUseMedal -= OnRequestUseMedal;
            }

            disposable.Clear();
            SaveDataFile();
        }

        private void Start()
        {
            LoadDataBase();
            LoadDataFiles();
        }

        /// <summary>
        /// When the loader returns null, a fresh ArenaBuffDataFile is used, so later SetBuffTime
        /// and SaveDataFile calls always find an object.
        /// </summary>
        public void LoadDataFiles()
        {
            arenaBuffDataFile =
                FileHelper.LoadPlayerResourceFromFile<ArenaBuffDataFile>(arenaBuffDataFilePath);
            if (arenaBuffDataFile == null)
            {
                arenaBuffDataFile = new ArenaBuffDataFile();
            }
        }

        public void SaveDataFile()
        {
            FileHelper.SaveDataToFile(arenaBuffDataFile, arenaBuffDataFilePath);
        }

        /// <summary>
        /// Returns the buff's end time on the server clock in seconds. With no matching entry, or
        /// no PvPManager, it returns the current clock value, which IsBuffActive reads as inactive.
        /// </summary>
        public long GetBuffTime(BuffType type)
        {
            if (pvpManager != null)
            {
                var arenaBuffs = pvpManager.PlayerSeasonInfo.buff;
                var arenaBuff = arenaBuffs.Find(buff => buff.buff == type);
                if (arenaBuff != null)
                {
                    return arenaBuff.end;
                }
            }
            return currentServerTime;
        }

        public long CurrentServerTime => currentServerTime;

        /// <summary>
        /// value is in 100-nanosecond ticks and is truncated to whole seconds: 36,000,000,000 ticks
        /// add 3600. A new entry starts at the current clock, while an existing entry grows from
        /// its stored end, or from the current clock once that end has passed. PushBuffs then sends the list.
        /// </summary>
        public void AddBuffTime(BuffType type, long value)
        {
            if (pvpManager != null)
            {
                var arenaBuffs = pvpManager.PlayerSeasonInfo.buff;
                if (!arenaBuffs.Exists(buff => buff.buff == type))
                {
                    arenaBuffs.Add(new ArenaBuff() { buff = type, end = currentServerTime });
                }

                var index = arenaBuffs.FindIndex(buff => buff.buff == type);
                if (arenaBuffs[index].end < currentServerTime)
                    arenaBuffs[index].end = currentServerTime;

                arenaBuffs[index].end += (long) TimeSpan.FromTicks(value).TotalSeconds;
                pvpManager.PushBuffs();
            }
        }

        /// <summary>
        /// Writes only the local buff file, not the season-info buffs that GetBuffTime reads. The
        /// DateTime.Now.Ticks placeholder is overwritten at once, and LoadDataFiles must have run
        /// first.
        /// </summary>
        public void SetBuffTime(BuffType type, long value)
        {
            if (!arenaBuffDataFile.buffTimeData.ContainsKey(type))
            {
                arenaBuffDataFile.buffTimeData.Add(type, DateTime.Now.Ticks);
            }

            arenaBuffDataFile.buffTimeData[type] = value;
        }

        public bool IsBuffActive(BuffType type)
        {
            var currentTime = currentServerTime;
            var buffTime = GetBuffTime(type);
            // A buff is active only while its end time is strictly ahead: end 1000 at clock 1000
            // gives 0, so that buff counts as expired.
            return buffTime - currentTime > 0;
        }

        /// <summary>
        /// Applies the same strict end-after-now test to each entry, and returns an empty list when
        /// there is no PvPManager.
        /// </summary>
        public List<BuffType> GetListBuffActive()
        {
            var buffTypes = new List<BuffType>();
            if (pvpManager != null)
            {
                var arenaBuffs = pvpManager.PlayerSeasonInfo.buff;
                for (int i = 0; i < arenaBuffs.Count; i++)
                {
                    if (arenaBuffs[i].end - currentServerTime > 0)
                    {
                        buffTypes.Add(arenaBuffs[i].buff);
                    }
                }
            }

            return buffTypes;
        }

        /// <summary>
        /// Resources.Load returns null for a missing asset, and the as cast gives null for the
        /// wrong type; the getters below then throw when they use these fields.
        /// </summary>
        private void LoadDataBase()
        {
            arenaConfig = Resources.Load("Data/Arena/Arena Config") as ArenaConfig;
            arenaDatabase = Resources.Load("Data/Arena/Arena Database") as ArenaDatabase;
            arenaShopDatabase = Resources.Load("Data/Arena/Arena Shop Database") as ArenaShopDatabase;
        }

        public int GetGoldWin(int winStreak = 1)
        {
            return 100;
        }

        /// <summary>
        /// Finds the tier, then the first bracket covering both positions: a 4 to 10 bracket
        /// matches startPos 5 and endPos 5, and an end of 0 or less has no upper bound. It returns
        /// a deep copy, so callers may change it without touching the asset. The tier and a
        /// covering bracket must both exist.
        /// </summary>
        public RewardByRankData GetTierReward(string tier, int startPos = 1, int endPos = 1)
        {
            return (RewardByRankData) arenaDatabase.RankRewards
                .Find(rankReward => rankReward.RankId == tier).ListReward
                .Find(data => data.StartPosition <= startPos && (data.EndPosition <= 0 || data.EndPosition >= endPos))
                .DeepClone();
        }

        public List<RewardByRankData> GetRewardByRankDatas(string tier)
        {
            return (List<RewardByRankData>) arenaDatabase.RankRewards
                .Find(reward => reward.RankId == tier).ListReward.DeepClone();
        }

        /// <summary>
        /// page is a zero-based index into the rule list, valid from 0 to TotalRule - 1.
        /// </summary>
        public ArenaRuleData GetArenaRuleData(int page)
        {
            return arenaDatabase.ArenaRuleDatas[page];
        }

        public int TotalRule => arenaDatabase.ArenaRuleDatas.Count;

        public TierVisual GetTierVisual(string tier)
        {
            return arenaDatabase.TierVisuals.Find(visual => visual.TierId == tier);
        }

        public Sprite GetRankIcon(int rank)
        {
            // rank indexes the icon array directly; a rank at or beyond the array length gives
            // null instead of throwing.
            return rank < arenaDatabase.rankIcons.Length ? arenaDatabase.rankIcons[rank] : null;
        }

        public ArenaConfig GetArenaConfig()
        {
            return arenaConfig;
        }

        /// <summary>
        /// The reply arrives in OnPlayerSeasonInfoLoaded, whose CheckSeasonStatus call consumes
        /// needLoadHistory.
        /// </summary>
        public void LoadPlayerSeasonInfo(bool isShowPopups = true)
        {
            if (IsPassConditionToPlay(isShowPopups))
            {
                pvpManager.LoadPlayerSeasonInfo();
                needLoadHistory = true;
            }
        }

        public void LoadHistory()
        {
            pvpManager.LoadMatchesHistory();
        }

        public void PushTeamArena()
        {
            if (IsPassConditionToPlay(false))
            {
                if (pvpManager != null)
                    pvpManager.UpdatePvPTeam(DatabaseManager.Instance.HeroDatabaseManager
                        .GetPvpMinimalData());
            }
        }

        /// <param name="status">-1: lose, 0: draw, 1: win</param>
        public TierVisual GetTierVisual(string currentTier, int status)
        {
            // Moves one tier down on a loss and one up on a win, clamped at the ends: a loss at
            // index 0 stays at 0, and a win at the last index stays there. Any other status keeps
            // the current tier.
            var currentIndex =
                arenaDatabase.TierVisuals.FindIndex(visual => visual.TierId == currentTier);
            switch (status)
            {
                case -1:
                    var minTier = currentIndex == 0;
                    if (!minTier)
                        currentIndex--;
                    break;
                case 0:
                    break;
                case 1:
                    var maxTier = currentIndex == arenaDatabase.TierVisuals.Count - 1;
                    if (!maxTier)
                        currentIndex++;
                    break;
            }

            return arenaDatabase.TierVisuals[currentIndex];
        }

        /// <summary>
        /// Loading is always hidden. The history popup opens only when the load succeeded and
        /// returned at least one match.
        /// </summary>
        private void OnHistoryLoaded(bool b)
        {
            MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.HideLoading));
            if (b && pvpManager.MatchHistory != null && pvpManager.MatchHistory.Count > 0)
            {
                MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.ShowPopupHistory));
            }
        }

        public void ShowOfflineHistory()
        {
            if (pvpManager != null && pvpManager.IsOfflineHistoryAvailable())
            {
                MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.ShowOfflineHistory));
            }
        }

        /// <summary>
        /// Hides the loading that CheckSeasonStatus showed, on both outcomes; the reward panel
        /// opens only on success.
        /// </summary>
        private void OnClaimSeasonReward(bool b)
        {
            MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.HideLoading));
            Debug.Log("OnClaimSeasonReward: " + b);
        
            if (b)
            {
                MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.ShowRewardPanel));
            }
        }

        /// <summary>
        /// If the season is joined, offline history may show once after a requested load. Otherwise
        /// last season's reward is requested when unclaimed, and loading shows until
        /// OnClaimSeasonReward hides it.
        /// </summary>
        public void CheckSeasonStatus()
        {
            var isJoined = pvpManager.IsJoinedSeason();
            if (isJoined)
            {
                if (needLoadHistory)
                {
                    needLoadHistory = false;
                    ShowOfflineHistory();
                }
            }
            else
            {
                if (!pvpManager.IsClaimedRewardLastSeason())
                {
                    Debug.Log("request reward");
                    pvpManager.RequestSeasonReward();
                    MessageBroker.Default.Publish(new ArenaEvents(ArenaEvent.ShowLoading));
                }
            }
        }
    }
}
