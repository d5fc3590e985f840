/*
 * Connects the PvP features to Firebase Realtime Database. It listens to the signed-in user's
 * users/{uid}/pvp node and, once the season, tier and table are known, to the player's rank under
 * pvp/{season}/{tier}/{table}. Listener data goes out through three callback properties:
 * OnPvpUpdated gets one call per pvp child plus a "finished" marker, and the two history callbacks
 * get parsed MatchResult lists for the current season. One-shot reads and writes report through
 * PvPManager's Dispatch methods, and server-function requests are started as PvPManager
 * coroutines. AuthenticationManager.FirebaseUserID is the user key throughout.
 */
using Common.Utilities;
using Database;
using Firebase.Database;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    public class FirebasePvPManager : IPvPManager
    {
        /// <summary>
        /// Cached once in the constructor; every method reads the user id and the shared season,
        /// opponent and history state through these.
        /// </summary>
        private GameSingleton gameSingleton;
        private PvPManager pvpManager;

        /// <summary>
        /// Record which ValueChanged handlers are attached, so StopListeningToDB only removes
        /// handlers that were added.
        /// </summary>
        private bool isListenToPvpRankUpdate = false;
        private bool isListenToPvpUpdate = false;

        /// <summary>
        /// Guards the one-time start of the rank listener. Init clears this field directly rather
        /// than through the property, so clearing it detaches nothing.
        /// </summary>
        private bool isPvpUpdated = false;

        /// <summary>
        /// The callbacks start as empty lambdas so the Invoke calls below work before any
        /// subscriber is set. Assigning null through a property would make those calls throw.
        /// </summary>
        private Action<string, object> onPvpUpdated = (a, b) => { };
        private Action<List<MatchResult>> onOfflineHistoryUpdated = (a) => { };
        private Action<List<MatchResult>> onHistoryUpdated = (a) => { };

        public Action<string, object> OnPvpUpdated { get => onPvpUpdated; set => onPvpUpdated = value; }
        public Action<List<MatchResult>> OnOfflineHistoryUpdated { get => onOfflineHistoryUpdated; set => onOfflineHistoryUpdated = value; }
        public Action<List<MatchResult>> OnHistoryUpdated { get => onHistoryUpdated; set => onHistoryUpdated = value; }
        public bool IsPvpUpdated
        {
            // Setting true attaches OnPlayerRankUpdated to the rank child, using the season, tier
            // and table current at that moment. Setting false only clears the flag.
            // OnPvPValueChanged is the only caller and sets it only while the flag is false, so
            // one Init cycle attaches the handler once.
            get => isPvpUpdated; private set
            {
                isPvpUpdated = value;
                if (isPvpUpdated)
                {
                    isListenToPvpRankUpdate = true;
                    FirebaseDatabase.DefaultInstance.RootReference.Child("pvp").Child(pvpManager.PlayerSeasonInfo.season).Child(pvpManager.PlayerSeasonInfo.tier).Child(pvpManager.PlayerSeasonInfo.table).Child(gameSingleton.AuthenticationManager.FirebaseUserID).Child("rank").ValueChanged += OnPlayerRankUpdated;
                }
            }
        }

        /// <summary>
        /// Reads GameSingleton.Instance and its PvpManager once, so both must exist before this
        /// object is created.
        /// </summary>
        public FirebasePvPManager()
        {
            gameSingleton = GameSingleton.Instance;
            pvpManager = gameSingleton.PvpManager;
        }

        /// <summary>
        /// Forwards the new rank as a "rank" update, followed by the same "finished" marker that
        /// OnPvPValueChanged sends at the end of a batch. Database errors are dropped without a
        /// log.
        /// </summary>
        private void OnPlayerRankUpdated(object sender, ValueChangedEventArgs valueChangedEventArgs)
        {
            if (valueChangedEventArgs.DatabaseError != null)
            {
                return; 
            }

            onPvpUpdated.Invoke("rank", valueChangedEventArgs.Snapshot.Value);
            onPvpUpdated.Invoke("finished", 0);
        }

        /// <summary>
        /// Resets the rank-listener flag and attaches the pvp node listener. Firebase raises
        /// ValueChanged with the current data once a handler is attached, so a first batch of
        /// updates follows.
        /// </summary>
        public void Init()
        {
            isPvpUpdated = false;
            InitDatabase();
        }

        public void InitDatabase()
        {
            // Each call adds one more subscription; StopListeningToDB removes one.
            isListenToPvpUpdate = true;
            FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(gameSingleton.AuthenticationManager.FirebaseUserID).Child("pvp").ValueChanged += OnPvPValueChanged;
        }

        /// <summary>
        /// Turns each child into a MatchResult by serializing its loosely typed Value back to JSON
        /// and deserializing that. An empty result is not passed on, so subscribers keep their last
        /// list.
        /// </summary>
        private void OnOfflineHistoryChanged(object sender, ValueChangedEventArgs e)
        {
            if (e.DatabaseError != null)
            {
                return;
            }

            DataSnapshot snapshot = e.Snapshot;
            List<MatchResult> listHistory = new List<MatchResult>();

            foreach (var child in snapshot.Children)
            {
                string jsonString = JsonConvert.SerializeObject(child.Value);
                listHistory.Add(JsonConvert.DeserializeObject<MatchResult>(jsonString));
            }

            if (listHistory.Count > 0)
            {
                onOfflineHistoryUpdated.Invoke(listHistory);
            }
        }

        /// <summary>
        /// Same conversion as OnOfflineHistoryChanged, reporting to OnHistoryUpdated instead.
        /// </summary>
        private void OnHistoryChanged(object sender, ValueChangedEventArgs e)
        {
            if (e.DatabaseError != null)
            {
                return;
            }

            DataSnapshot snapshot = e.Snapshot;
            List<MatchResult> listHistory = new List<MatchResult>();

            foreach (var child in snapshot.Children)
            {
                string jsonString = JsonConvert.SerializeObject(child.Value);
                listHistory.Add(JsonConvert.DeserializeObject<MatchResult>(jsonString));
            }

            if (listHistory.Count > 0)
            {
                onHistoryUpdated.Invoke(listHistory);
            }
        }

        /// <summary>
        /// Handles every change under users/{uid}/pvp. Each direct child (such as team, buff,
        /// medal, season, matches or historys, as written elsewhere in this class) is forwarded as
        /// a key/value pair. Then "finished" with 0 is sent so subscribers know the batch is
        /// complete.
        /// </summary>
        private void OnPvPValueChanged(object sender, ValueChangedEventArgs args)
        {
            if (args.DatabaseError != null)
            {
                Debug.LogError(args.DatabaseError.Message);
                return;
            }

            DataSnapshot snapshot = args.Snapshot;

            foreach (var child in snapshot.Children)
            {
                onPvpUpdated.Invoke(child.Key, child.Value);
            }
            onPvpUpdated.Invoke("finished", 0);

            // Checked after the updates are forwarded, so values a subscriber stores in
            // PlayerSeasonInfo while handling them count here. All three of season, table and tier
            // must be non-empty before the rank listener starts.
            if (!isPvpUpdated && !string.IsNullOrEmpty(pvpManager.PlayerSeasonInfo.season) && !string.IsNullOrEmpty(pvpManager.PlayerSeasonInfo.table) && !string.IsNullOrEmpty(pvpManager.PlayerSeasonInfo.tier))
            {
                IsPvpUpdated = true; 
            }

            string season = pvpManager.PlayerSeasonInfo.season;

            // Without a season there is no per-season subtree to read, so neither history callback
            // fires for this change.
            if (string.IsNullOrEmpty(season))
            {
                return;
            }

            // Child on a snapshot reads from data already delivered, so no extra fetch happens.
            // matches holds the results appended by PushMatchResult, and historys is the subtree
            // that ClearOfflineHistory deletes.
            DataSnapshot matchesDataSnapshot = snapshot.Child("matches").Child(pvpManager.PlayerSeasonInfo.season);
            AnalyticsHistoryData(matchesDataSnapshot);

            DataSnapshot offlineMatchesDataSnapshot = snapshot.Child("historys").Child(pvpManager.PlayerSeasonInfo.season);
            AnalyticsOfflineHistoryData(offlineMatchesDataSnapshot);
        }

        /// <summary>
        /// Server-side actions only build the function URL, with the user id as the uid parameter,
        /// and start the matching coroutine on PvPManager; the request and its result are handled
        /// there.
        /// </summary>
        public void JoinSeason()
        {
            pvpManager.StartCoroutine(pvpManager.DoJoinSeason("https://pvp-functions.example/joinUserToPvP?uid=" + gameSingleton.AuthenticationManager.FirebaseUserID));
        }

        /// <summary>
        /// Overwrites users/{uid}/pvp/team with team.team as JSON, which also raises
        /// OnPvPValueChanged. DispatchUpdateTeamResult is called once: false on an exception,
        /// cancellation or unfinished task, and true otherwise.
        /// </summary>
        public void PushPvPTeamData(TeamPvP team)
        {
            FirebaseDatabase.DefaultInstance
           .RootReference
           .Child("users")
           .Child(gameSingleton.AuthenticationManager.FirebaseUserID)
           .Child("pvp")
           .Child("team")
           .SetRawJsonValueAsync(JsonConvert.SerializeObject(team.team)).ContinueWith(task =>
           {
               if (task.Exception != null)
               {
                   Debug.LogErrorFormat("PushTeam Exception {0}", task.Exception);
                   pvpManager.DispatchUpdateTeamResult(false);
               }
               else
               {
                   if (task.IsCompleted && !task.IsCanceled)
                   {
                       Debug.Log("Push Team Success");
                       pvpManager.DispatchUpdateTeamResult(true);
                   }
                   else
                   {
                       Debug.Log("Push Team Failed");
                       pvpManager.DispatchUpdateTeamResult(false);
                   }
               }
           });
        }

        public void FindOpponent()
        {
            // Same pattern as JoinSeason, for the opponent-search function.
            pvpManager.StartCoroutine(pvpManager.DoFindOpponent("https://pvp-functions.example/findOpponentInPvP?uid=" + gameSingleton.AuthenticationManager.FirebaseUserID));
        }

        public void UseStamina()
        {
            // Same pattern, calling the match-start function.
            pvpManager.StartCoroutine(pvpManager.DoUseStamina("https://pvp-functions.example/startMatchInPvP?uid=" + gameSingleton.AuthenticationManager.FirebaseUserID));
        }

        public void LoadFightRemain()
        {
            pvpManager.StartCoroutine(pvpManager.DoGetFightRemain("https://pvp-functions.example/getFightRemainInPvP?uid=" + gameSingleton.AuthenticationManager.FirebaseUserID));
        }

        /// <summary>
        /// Reads the whole pvp node once and replaces PlayerSeasonInfo with it. A missing node
        /// still reports success and leaves PlayerSeasonInfo as it was. Only a failed read reports
        /// false, and the second argument is always null here.
        /// </summary>
        public void LoadPlayerSeasonInfo()
        {
            DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;

            reference.Child("users").Child(gameSingleton.AuthenticationManager.FirebaseUserID).Child("pvp")
               .GetValueAsync().ContinueWith(task =>
               {
                   if (task.Exception == null && task.IsCompleted && !task.IsCanceled)
                   {
                       if (task.Result.Exists)
                       {
                           var result = task.Result;
                           // Snapshot.Value is nested dictionaries and lists, so a JSON round trip
                           // maps it onto PlayerPvPSeasonInfo by field name.
                           string json = JsonConvert.SerializeObject(result.Value);
                           pvpManager.PlayerSeasonInfo = JsonConvert.DeserializeObject<PlayerPvPSeasonInfo>(json);
                           pvpManager.DispatchPlayerSeasonInfo(true, null);
                       }
                       else
                       {
                           pvpManager.DispatchPlayerSeasonInfo(true, null);
                       }
                   }
                   else
                   {
                       pvpManager.DispatchPlayerSeasonInfo(false, null);
                   }
               });
        }

        /// <summary>
        /// Reads the player's own entry in the season/tier/table board, the same path the rank
        /// listener watches minus "rank", so season, tier and table must be set first. If the entry
        /// is found, rank is copied into PlayerSeasonInfo and also sent as a "rank" update. If it
        /// is missing, rank falls back to 100 with success. A failed read sets 100 and reports
        /// false.
        /// </summary>
        public void LoadPlayerRank()
        {
            DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;

            reference.Child("pvp")
               .Child(pvpManager.PlayerSeasonInfo.season)
               .Child(pvpManager.PlayerSeasonInfo.tier)
               .Child(pvpManager.PlayerSeasonInfo.table)
               .Child(gameSingleton.AuthenticationManager.FirebaseUserID)
               .GetValueAsync().ContinueWith(task =>
               {
                   if (task.Exception == null && task.IsCompleted && !task.IsCanceled)
                   {
                       if (task.Result.Exists)
                       {
                           var result = task.Result;
                           string json = JsonConvert.SerializeObject(result.Value);
                           PlayerInfo playerInfo = JsonConvert.DeserializeObject<PlayerInfo>(json);
                           pvpManager.PlayerSeasonInfo.rank = (int)playerInfo.rank;
                           pvpManager.DispatchOnPlayerRankLoaded(true);
                           onPvpUpdated.Invoke("rank", playerInfo.rank);
                       }
                       else
                       {
                           pvpManager.PlayerSeasonInfo.rank = 100;
                           pvpManager.DispatchOnPlayerRankLoaded(true);
                       }
                   }
                   else
                   {
                       pvpManager.PlayerSeasonInfo.rank = 100;
                       pvpManager.DispatchOnPlayerRankLoaded(false);
                       Debug.LogErrorFormat("LoadPlayerRank <{0}> <{1}>", task.Exception != null, !task.IsCompleted);
                   }
               });
        }

        public void LoadSeasonInfo()
        {
            // Unlike the other function calls, no uid is sent.
            pvpManager.StartCoroutine(pvpManager.DoLoadSeasonInfo("https://pvp-functions.example/getInfoInPvP"));
        }

        /// <summary>
        /// Orders the table's entries by their rank child and keeps the first 30, that is, the 30
        /// smallest rank values. With ranks 1 to 50 stored, entries ranked 1 to 30 are returned.
        /// Each entry is handed to AddPlayerIntoLeaderboards before the single success dispatch.
        /// </summary>
        public void LoadLeaderboards()
        {
            DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
            Query query = reference.Child("pvp")
                .Child(pvpManager.PlayerSeasonInfo.season)
                .Child(pvpManager.PlayerSeasonInfo.tier)
                .Child(pvpManager.PlayerSeasonInfo.table)
                .OrderByChild("rank")
                .LimitToFirst(30);

            query.GetValueAsync().ContinueWith(task =>
            {
                // Task failed
                if (task.Exception != null || task.IsCanceled || !task.IsCompleted)
                {
                    pvpManager.DispatchOnLoadLeaderboards(false);
                }
                // Task success
                else
                {
                    DataSnapshot snapshot = task.Result;

                    foreach (DataSnapshot rank in snapshot.Children)
                    {
                        PlayerInfo info = new PlayerInfo();
                        foreach (DataSnapshot fieldSnapshot in rank.Children)
                        {
                            // Fields are copied by key: unknown keys are skipped, and missing ones
                            // keep PlayerInfo's defaults. The database returns whole numbers as
                            // long, hence the long unboxing casts, and avatarId is narrowed to int
                            // afterwards.
                            switch (fieldSnapshot.Key)
                            {
                                case "point":
                                    info.score = (long)fieldSnapshot.Value;
                                    break;

                                case "playerName":
                                    info.playerName = (string)fieldSnapshot.Value;
                                    break;

                                case "rank":
                                    info.rank = (long)fieldSnapshot.Value;
                                    break;

                                case "avatarId":
                                    info.avatarId = (int)(long)fieldSnapshot.Value;
                                    break;
                            }
                        }
                        pvpManager.AddPlayerIntoLeaderboards(info);
                    }

                    pvpManager.DispatchOnLoadLeaderboards(true);
                }
            });
        }

        /// <summary>
        /// Orders the current season's matches by their time child and keeps the last 10, that is,
        /// the ten largest time values. With 25 matches stored, the 16th to 25th by time come back.
        /// Each is appended to PvPManager.MatchHistory before success is dispatched.
        /// </summary>
        public void LoadMatchesHistory()
        {
            DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
            Query historyQuery = reference
                .Child("users")
                .Child(gameSingleton.AuthenticationManager.FirebaseUserID)
                .Child("pvp")
                .Child("matches")
                .Child(pvpManager.PlayerSeasonInfo.season)
                .OrderByChild("time")
                .LimitToLast(10);

            historyQuery.GetValueAsync().ContinueWith(task =>
            {
                // Task failed
                if (task.Exception != null || task.IsCanceled || !task.IsCompleted)
                {
                    pvpManager.DispatchOnLoadHistory(false);
                }
                else
                {
                    DataSnapshot snapshot = task.Result;

                    foreach (DataSnapshot matchSnapshot in snapshot.Children)
                    {
                        string jsonString = JsonConvert.SerializeObject(matchSnapshot.Value);
                        pvpManager.MatchHistory.Add(JsonConvert.DeserializeObject<MatchResult>(jsonString));
                    }

                    pvpManager.DispatchOnLoadHistory(true);
                }
            });
        }

        /// <summary>
        /// Builds a MatchResult from the player's minimal team plus the stored OpponentUID and the
        /// opponent's name and team, so the opponent data must already be loaded, for example by
        /// GetOpponentTeamPvPInfo. Push() creates a new unique key, so each call appends a match
        /// rather than replacing one. JsonUtility, not Json.NET, serializes this, so only fields
        /// Unity can serialize are written.
        /// </summary>
        public void PushMatchResult(int win1lose0)
        {
            TeamPvP pushingTeam = Singleton<DatabaseManager>.Instance.HeroDatabaseManager.GetPvpMinimalData();
            MatchResult match = new MatchResult(gameSingleton.AuthenticationManager.FirebaseUserID, pvpManager.PlayerSeasonInfo.name,
                pushingTeam.team, pvpManager.OpponentUID, pvpManager.OpponentSeasonInfo.name, pvpManager.OpponentSeasonInfo.team, win1lose0);
            string json = JsonUtility.ToJson(match);

            FirebaseDatabase.DefaultInstance
                .RootReference
                .Child("users")
                .Child(gameSingleton.AuthenticationManager.FirebaseUserID)
                .Child("pvp")
                .Child("matches")
                .Child(pvpManager.PlayerSeasonInfo.season)
                .Push()
                .SetRawJsonValueAsync(json).ContinueWith(task =>
                {
                    if (task.Exception != null || task.IsCanceled || !task.IsCompleted)
                    {
                        pvpManager.DispatchOnPushMatchResult(false);
                    }
                    else
                    {
                        pvpManager.DispatchOnPushMatchResult(true);
                    }
                });
        }

        public void RequestSeasonReward()
        {
            // Same coroutine pattern, calling the reward-status function.
            pvpManager.StartCoroutine(pvpManager.DoClaimSeasonReward("https://pvp-functions.example/updateRewardStatusInPvP?uid=" + gameSingleton.AuthenticationManager.FirebaseUserID));
        }

        /// <summary>
        /// Reads another user's pvp node once and stores it as OpponentSeasonInfo. Success is
        /// dispatched whenever the read completes, whether or not that node exists.
        /// </summary>
        public void GetOpponentTeamPvPInfo(string opponentUserID)
        {
            DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;

            reference.Child("users").Child(opponentUserID).Child("pvp").GetValueAsync().ContinueWith(task =>
            {
                if (task.Exception != null || task.IsCanceled || !task.IsCompleted)
                {
                    Debug.LogErrorFormat("Find Opponent Failed! <{0}> <{1}>", task.Exception != null, !task.IsCompleted);
                    pvpManager.DispatchFindOpponentResult(false);
                }
                else
                {
                    var result = task.Result;
                    string json = JsonConvert.SerializeObject(result.Value);
                    pvpManager.OpponentSeasonInfo = JsonConvert.DeserializeObject<PlayerPvPSeasonInfo>(json);
                    pvpManager.DispatchFindOpponentResult(true);
                }
            });
        }

        public void RequestUseMedal(int value)
        {
            // value is passed both as the number query parameter and to the coroutine.
            pvpManager.StartCoroutine(pvpManager.DoRequestUseMedal($"https://pvp-functions.example/updateMedalInPvP?uid={gameSingleton.AuthenticationManager.FirebaseUserID}&number={value}", value));
        }

        /// <summary>
        /// Writes a generated profile under users/{uid}/profile for every uid in
        /// PvPManager.listTestUID, with names numbered by list index. Only exceptions are logged,
        /// and no result is dispatched.
        /// </summary>
        public void PushTestUserProfile()
        {
            DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
            if (reference != null)
            {
                for (int i = 0; i < pvpManager.listTestUID.Count; i++)
                {
                    UserProfile profile = new UserProfile("Faker " + i);
                    string json = JsonUtility.ToJson(profile);

                    reference.Child("users").Child(pvpManager.listTestUID[i]).Child("profile").SetRawJsonValueAsync(json).ContinueWith(task =>
                    {
                        if (task.Exception != null)
                        {
                            Debug.LogFormat("Push profile exception: {0}", task.Exception.Message);
                        }
                    });
                }
            }
        }
       
        public void ClearOfflineHistory()
        {
            // Writing null deletes the current season's historys node. That change reaches
            // OnPvPValueChanged, where the now-missing subtree makes AnalyticsOfflineHistoryData
            // send an empty list.
            FirebaseDatabase.DefaultInstance
            .RootReference
            .Child("users")
            .Child(gameSingleton.AuthenticationManager.FirebaseUserID)
            .Child("pvp")
            .Child("historys")
            .Child(pvpManager.PlayerSeasonInfo.season)
            .SetValueAsync(null);
        }
        
        /// <summary>
        /// An absent subtree sends an empty list so subscribers can clear their view. A present
        /// subtree that yields no entries sends nothing. For example, two stored matches produce
        /// one call with two MatchResults.
        /// </summary>
        private void AnalyticsHistoryData(DataSnapshot historySnapshot)
        {
            List<MatchResult> listHistory = new List<MatchResult>();
            if (!historySnapshot.Exists)
            {
                onHistoryUpdated.Invoke(listHistory);
                return;
            }

            foreach (var child in historySnapshot.Children)
            {
                string jsonString = JsonConvert.SerializeObject(child.Value);
                listHistory.Add(JsonConvert.DeserializeObject<MatchResult>(jsonString));
            }

            if (listHistory.Count > 0)
            {
                onHistoryUpdated.Invoke(listHistory);
            }
        }

        /// <summary>
        /// Same rules as AnalyticsHistoryData, applied to the historys subtree and reported to
        /// OnOfflineHistoryUpdated.
        /// </summary>
        private void AnalyticsOfflineHistoryData(DataSnapshot offlineHistorySnapshot)
        {
            List<MatchResult> listHistory = new List<MatchResult>();
            if (!offlineHistorySnapshot.Exists)
            {
                onOfflineHistoryUpdated.Invoke(listHistory);
                return;
            }

            foreach (var child in offlineHistorySnapshot.Children)
            {
                string jsonString = JsonConvert.SerializeObject(child.Value);
                listHistory.Add(JsonConvert.DeserializeObject<MatchResult>(jsonString));
            }

            if (listHistory.Count > 0)
            {
                onOfflineHistoryUpdated.Invoke(listHistory);
            }
        }

        /// <summary>
        /// Replaces users/{uid}/pvp/buff with the serialized list and reports through
        /// DispatchArenaBuffUpdated, using the same true/false rules as PushPvPTeamData.
        /// </summary>
        public void UpdateArenaBuff(List<ArenaBuff> buffs)
        {
            FirebaseDatabase.DefaultInstance.RootReference
           .Child("users")
           .Child(gameSingleton.AuthenticationManager.FirebaseUserID)
           .Child("pvp")
           .Child("buff")
           .SetRawJsonValueAsync(JsonConvert.SerializeObject(buffs)).ContinueWith(task =>
           {
               if (task.Exception != null)
               {
                   Debug.LogErrorFormat("PushTeam Exception {0}", task.Exception);
                   pvpManager.DispatchArenaBuffUpdated(false);
               }
               else
               {
                   if (task.IsCompleted && !task.IsCanceled)
                   {
                       pvpManager.DispatchArenaBuffUpdated(true);
                   }
                   else
                   {
                       pvpManager.DispatchArenaBuffUpdated(false);
                   }
               }
           });
        }

        /// <summary>
        /// UpdateChildrenAsync changes only the medal child and leaves the rest of the pvp node
        /// alone, unlike the Set calls, which replace the node they target. The returned task is
        /// not observed, so neither success nor failure is reported.
        /// </summary>
        public void UpdateArenaMedal(int updateValue)
        {
            Dictionary<string, object> childUpdates = new Dictionary<string, object>();
            childUpdates.Add("medal", updateValue);

            FirebaseDatabase.DefaultInstance
            .RootReference
            .Child("users")
            .Child(gameSingleton.AuthenticationManager.FirebaseUserID)
            .Child("pvp")
            .UpdateChildrenAsync(childUpdates);
        }

        /// <summary>
        /// Detaches only the handlers whose flags are set. The rank handler is removed from a
        /// reference built from the current season, tier and table, so these must still hold the
        /// values they had when IsPvpUpdated attached it. isPvpUpdated itself is left set; Init
        /// clears it before listening again.
        /// </summary>
        public void StopListeningToDB()
        {
            if (isListenToPvpUpdate)
            {
                isListenToPvpUpdate = false;
                FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(gameSingleton.AuthenticationManager.FirebaseUserID).Child("pvp").ValueChanged -= OnPvPValueChanged;
            }

            if (isListenToPvpRankUpdate)
            {
                isListenToPvpRankUpdate = false;
                FirebaseDatabase.DefaultInstance.RootReference.Child("pvp").Child(pvpManager.PlayerSeasonInfo.season).Child(pvpManager.PlayerSeasonInfo.tier).Child(pvpManager.PlayerSeasonInfo.table).Child(gameSingleton.AuthenticationManager.FirebaseUserID).Child("rank").ValueChanged -= OnPlayerRankUpdated;
            }
        }

        /// <summary>
        /// Sets the season child to an empty string instead of removing it. The pvp listener then
        /// forwards "season" with that value like any other child.
        /// </summary>
        public void RemoveSeasonIdInPvP()
        {
            FirebaseDatabase.DefaultInstance.RootReference
            .Child("users")
            .Child(gameSingleton.AuthenticationManager.FirebaseUserID)
            .Child("pvp")
            .Child("season")
            .SetValueAsync(string.Empty);
        }
    }
}
