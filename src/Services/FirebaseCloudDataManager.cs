/*
 * Reads and writes the signed-in player's node under users/{user ID} in the default Firebase
 * Realtime Database, and reads a shared boss leaderboard. Each call starts an async read or write
 * and reports from its task continuation. Profile and backup-time results go back to the cloud
 * data manager. Backup and restore outcomes go out as game events and toasts. Restored values,
 * live profile changes and leaderboard rows go to the three assignable callbacks. InitDatabase
 * subscribes to profile changes and StopListeningToDB removes that subscription, while
 * MarkTheLastBackupTime writes the timestamp that LoadLastTimeServerBackup reads back.
 */
using System;
using System.Collections.Generic;
using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using GameEvent.Events.Popup;
using UnityEngine;

namespace Services
{
    public class FirebaseCloudDataManager : ICloudDatabase
    {
        /// <summary>
        /// These references are captured once in the constructor, so the game singleton and its
        /// managers must already exist when this object is built.
        /// </summary>
        private GameSingleton           gameSingleton;
        private GameEvent.EventDispatcher     eventDispatcher;
        private CloudDataManager        cloudDataManager;
        private AuthenticationManager   authenticationManager;

        /// <summary>
        /// The default is an empty lambda, so a restore that runs before any handler is assigned
        /// calls nothing and does not throw.
        /// </summary>
        private Action<string, object> onDataRestored = (a, b) => { };
        public Action<string, object> OnDataRestoredAction
        {
            get { return onDataRestored; }
            set { onDataRestored = value; }
        }

        private Action<string, object> onProfileUpdated = (a, b) => { };
        public Action<string, object> OnProfileUpdatedAction
        {
            get { return onProfileUpdated; }
            set { onProfileUpdated = value; }
        }

        /// <summary>
        /// On success this receives the rows in rank order; on failure it receives false and a null
        /// list rather than an empty one.
        /// </summary>
        private Action<bool, List<PlayerInfo>> onWorldBossRankLoaded = (a, b) => { };
        public Action<bool, List<PlayerInfo>> OnWorldBossRankLoaded
        {
            get { return onWorldBossRankLoaded; }
            set { onWorldBossRankLoaded = value; }
        }

        /// <summary>
        /// Set by InitDatabase so that StopListeningToDB removes the profile handler only when it
        /// was actually added, and only once.
        /// </summary>
        private bool isListenToProfileUpdate;
        /// <summary>
        /// Counts the top-level children forwarded by the latest RestoreData; the count is sent
        /// with the closing "finished" call.
        /// </summary>
        private int loadedChild;

        public FirebaseCloudDataManager()
        {
            this.gameSingleton  = GameSingleton.Instance;
            this.eventDispatcher= Common.Utilities.Singleton<GameEvent.EventDispatcher>.Instance;
            this.cloudDataManager   = GameSingleton.Instance.CloudDataManager;
            this.authenticationManager  = GameSingleton.Instance.AuthenticationManager;

            // Outside the editor no URL is set here; inside it, the default app is given an
            // explicit database URL before any reference is built.
            if (Application.isEditor)
            {
                FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance,
                    "https://cloud-database.example/");
            }
        }

        public void InitDatabase()
        {
            // The flag is set before subscribing so a later StopListeningToDB knows there is a
            // handler to remove.
            this.isListenToProfileUpdate    = true;
            FirebaseDatabase.DefaultInstance.RootReference
                .Child("users")
                .Child(this.gameSingleton.AuthenticationManager.FirebaseUserID)
                .Child("profile").ValueChanged += OnProfileUpdated;

        }


        /// <summary>
        /// Forwards every child of the profile node as a separate key/value call, so a handler sees
        /// name, tier, avatarId and so on one at a time; an empty profile produces no calls.
        /// </summary>
        void OnProfileUpdated(object sender, ValueChangedEventArgs args)
        {
            // On a database error nothing is forwarded and handlers keep whatever values they last
            // received.
            if (args.DatabaseError != null)
            {
                Debug.LogError(args.DatabaseError.Message);
                return;
            }

            Debug.Log("Listen to profile changed");
            DataSnapshot result = args.Snapshot;

            foreach (DataSnapshot snapshot in result.Children)
            {
                this.onProfileUpdated.Invoke(snapshot.Key, snapshot.Value);
            }
        }

        public void LoadUserProfile()
        {
            FirebaseDatabase.DefaultInstance.RootReference
                .Child("users")
                .Child(this.authenticationManager.FirebaseUserID)
                .Child("profile")
                .GetValueAsync().ContinueWith(task =>
            {
                if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
                {
                    DataSnapshot result     = task.Result;

                    // Fields whose child is missing keep the constructor's defaults, except name,
                    // which is always set to an empty string when absent.
                    UserProfile user        = new UserProfile(string.Empty);

                    // Name
                    if (result.HasChild("name"))
                    {
                        user.name           = (string)result.Child("name").Value;
                    }
                    else
                    {
                        user.name           = string.Empty;
                    }

                    // Tier
                    if (result.HasChild("tier"))
                    {
                        user.tier           = (string)result.Child("tier").Value;
                    }

                    // Avatar
                    if (result.HasChild("avatarId"))
                    {
                        // Firebase returns whole numbers boxed as long, so the value must be
                        // unboxed to long before narrowing to int; unboxing straight to int would
                        // throw.
                        user.avatarId       = (int)(long)result.Child("avatarId").Value;
                    }

                    // Ban
                    if (result.HasChild("isBanned"))
                    {
                        user.isBanned = (bool)result.Child("isBanned").Value;
                    }

                    // The profile is stored before the success result is dispatched, so listeners
                    // reacting to the result can read the new profile.
                    this.cloudDataManager.UserProfile = user;
                    this.cloudDataManager.DispatchClientRequestResult(ClientRequest.LoadUserProfile, true);
                }
                else
                {
                    // On failure the previously stored profile is left unchanged.
                    this.cloudDataManager.DispatchClientRequestResult(ClientRequest.LoadUserProfile, false);
                }
            });
        }

        /// <summary>
        /// UpdateChildrenAsync merges, so only avatarId under the profile is written and the other
        /// profile fields stay as they are.
        /// </summary>
        public void UpdateAvatarID(int avaID)
        {
            var childUpdates = new Dictionary<string, object>();

            childUpdates.Add("avatarId", avaID);

            FirebaseDatabase.DefaultInstance.RootReference
                .Child("users")
                .Child(this.authenticationManager.FirebaseUserID)
                .Child("profile")
                .UpdateChildrenAsync(childUpdates).ContinueWith(task =>
            {
                if(task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
                {
                    this.cloudDataManager.DispatchClientRequestResult(ClientRequest.UpdateUserAvatar, true);
                }
                else
                {
                    this.cloudDataManager.DispatchClientRequestResult(ClientRequest.UpdateUserAvatar, false);
                }
            });
        }

        /// <summary>
        /// Like the avatar update, this merges a single name child into the profile and reports
        /// through its own client request type.
        /// </summary>
        public void UpdateUserName(string name)
        {
            var childUpdates = new Dictionary<string, object>();

            childUpdates.Add("name", name);

            FirebaseDatabase.DefaultInstance.RootReference
                .Child("users")
                .Child(this.authenticationManager.FirebaseUserID)
                .Child("profile")
                .UpdateChildrenAsync(childUpdates).ContinueWith(task =>
                {
                    if(task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
                    {
                        this.cloudDataManager.DispatchClientRequestResult(ClientRequest.UpdateUserName, true);
                    }
                    else
                    {
                        this.cloudDataManager.DispatchClientRequestResult(ClientRequest.UpdateUserName, false);
                    }
                });
        }

        /// <summary>
        /// The update is applied at the user's node, so only these fourteen keys are replaced;
        /// sibling children such as profile, data and bossFight are left untouched.
        /// </summary>
        public void BackUpUserData(CloudData userData)
        {
            var childUpdates = new Dictionary<string, object>();

            childUpdates.Add("isAuthenticatedWithGoogle", userData.isAuthenticatedWithGoogle);

            childUpdates.Add("jsonBossData",          userData.jsonBossData);
            childUpdates.Add("jsonCreepData",         userData.jsonCreepData);
            childUpdates.Add("jsonGameSettingData",   userData.jsonGameSettingData);
            childUpdates.Add("jsonHeroData",          userData.jsonHeroData);
            childUpdates.Add("jsonInventoryData",     userData.jsonInventoryData);
            childUpdates.Add("jsonMainQuestData",     userData.jsonMainQuestData);
            childUpdates.Add("jsonMapData",           userData.jsonMapData);
            childUpdates.Add("jsonPlayerResourceData",userData.jsonPlayerResourceData);
            childUpdates.Add("jsonRewardData",        userData.jsonRewardData);
            childUpdates.Add("jsonTutorialData",      userData.jsonTutorialData);

            childUpdates.Add("towerData",             userData.towerData);

            childUpdates.Add("iapEvent",              userData.iapEvent);
            childUpdates.Add("collectItemEvent",      userData.collectItemEvent);

            FirebaseDatabase.DefaultInstance.RootReference
                .Child("users")
                .Child(this.authenticationManager.FirebaseUserID)
                .UpdateChildrenAsync(childUpdates)
                .ContinueWith(task =>
                {
                    // A faulted task carries an exception and is handled here first: it only logs
                    // and shows a fixed toast, without dispatching a CloudDataBackupEvent.
                    if (task.Exception != null)
                    {
                        Debug.LogErrorFormat("BACKUP CLOUD exception: {0}", task.Exception);
                        this.eventDispatcher.Dispatch(new ShowToastEvent("Cannot backup at the moment. Please try again in few minutes!"));
                        return;
                    }

                    if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
                    {
                        this.eventDispatcher.Dispatch(new ShowToastEvent(GameSettingManager.GetString("SuccessSyncData")));
                        this.eventDispatcher.Dispatch(new CloudDataBackupEvent(true));
                    }
                    else if (task.IsFaulted || task.IsCanceled)
                    {
                        this.eventDispatcher.Dispatch(new ShowToastEvent(GameSettingManager.GetString("FailToSyncData")));
                        this.eventDispatcher.Dispatch(new CloudDataBackupEvent(false));
                    }
                });
        }

        /// <summary>
        /// Writes the timestamp under data/update without waiting for or reporting the result;
        /// LoadLastTimeServerBackup reads the same node.
        /// </summary>
        public void MarkTheLastBackupTime(long currentServerTime)
        {
            FirebaseDatabase.DefaultInstance.RootReference
                .Child("users")
                .Child(this.authenticationManager.FirebaseUserID)
                .Child("data")
                .Child("update")
                .SetValueAsync(currentServerTime);
        }

        public void RestoreData()
        {
            string userId = this.authenticationManager.FirebaseUserID;
            // The counter is reset before the read starts so the final count covers only this
            // restore.
            this.loadedChild = 0;
            Debug.LogFormat("Restore Step 2 <{0}>", userId);
            FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(userId)
                .GetValueAsync().ContinueWith(task =>
                {
                    if (!task.IsCompleted || task.IsFaulted || task.IsCanceled)
                    {
                        this.eventDispatcher.Dispatch(new ShowToastEvent(GameSettingManager.GetString("FailToRestoreData")));
                        this.eventDispatcher.Dispatch(new CloudDataRestoredEvent(false));
                    }
                    else
                    {
                        DataSnapshot dataSnapshot = task.Result;

                        // Every top-level child of the user's node is forwarded in turn. For
                        // example, fourteen backup keys plus profile give fifteen calls and then
                        // ("finished", 15).
                        foreach (DataSnapshot snapshot in dataSnapshot.Children)
                        {
                            this.loadedChild++;

                            this.onDataRestored.Invoke(snapshot.Key, snapshot.Value);
                        }

                        // The "finished" call marks the end of the values and carries the count;
                        // it is only made when the read succeeded.
                        this.onDataRestored.Invoke("finished", this.loadedChild);
                    }
                });
        }

        public void LoadLastTimeServerBackup(long currentServerTime)
        {
            FirebaseDatabase.DefaultInstance.RootReference.Child("users")
                .Child(this.authenticationManager.FirebaseUserID)
                .Child("data")
                .Child("update")
                .GetValueAsync().ContinueWith(task =>
                {
                    long lastTimeServerBackup = 0;

                    if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
                    {
                        DataSnapshot dataSnapshot = task.Result;

                        // A missing node means no backup has been recorded yet, so the current
                        // server time is reported instead. For example, with a current time of
                        // 1000 and no data/update node, the manager receives (true, 1000).
                        if (dataSnapshot.Exists)
                        {
                            if (dataSnapshot.Key == "update")
                            {
                                // The stored value is cast to long, so the timestamp has to be
                                // saved as a whole number, as MarkTheLastBackupTime does.
                                lastTimeServerBackup = (long)dataSnapshot.Value;
                            }
                        }
                        else
                        {
                            lastTimeServerBackup = currentServerTime;
                        }



                        this.cloudDataManager.OnLastTimeServerBackupLoaded(true, lastTimeServerBackup);
                    }
                    else
                    {
                        // A failed read reports false together with 0 as the time.
                        lastTimeServerBackup = 0;

                        this.cloudDataManager.OnLastTimeServerBackupLoaded(false, lastTimeServerBackup);
                    }
                });
        }

        public void PushWorldBossScore(long score)
        {
            // The score is serialized with Unity's JsonUtility, which writes the object's
            // serializable fields as raw JSON.
            BossFightScrore bossFightData   = new BossFightScrore(score);

            string raw = UnityEngine.JsonUtility.ToJson(bossFightData);
            // Push() creates a new, time-ordered unique key for each call, so every score becomes
            // a separate entry under bossFight and none is overwritten.
            FirebaseDatabase.DefaultInstance.RootReference
                .Child("users")
                .Child(this.authenticationManager.FirebaseUserID)
                .Child("bossFight")
                .Push()
                .SetRawJsonValueAsync(raw)
                .ContinueWith(task =>
            {
                // Failures are only logged; no callback or event tells the caller whether the
                // score was stored.
                if (task.Exception != null)
                {
                    Debug.LogFormat("Push worldboss score exception: {0}", task.Exception.Message);
                }
            });

        }

        public void LoadTopWorldBossScore()
        {
            // Entries are ordered by their rank child, and starting at 1 skips entries whose rank
            // is missing or below 1. At most ten are taken, so ranks 0 to 12 would give ranks 1 to
            // 10.
            var mostKillsQuery = FirebaseDatabase.DefaultInstance
                .GetReference("leaderboards/boss/")
                .OrderByChild("rank")
                .StartAt(1)
                .LimitToFirst(10);

            mostKillsQuery.GetValueAsync().ContinueWith((task) =>
            {
                List<PlayerInfo> receivedData = new List<PlayerInfo>();

                // On this branch a toast is shown and the callback receives false with a null
                // list.
                if (task.IsFaulted || task.IsCanceled || task.Exception != null || !task.IsCompleted)
                {
                    this.eventDispatcher.Dispatch(new ShowToastEvent("Cannot load WorldRank at the moment. Please try again in few minutes!"));
                    Debug.LogWarningFormat("Load Score Exception <{0}>", task.Exception);
                    this.onWorldBossRankLoaded.Invoke(false, null);
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;
                    
                    // Children are iterated in the query's rank order, so the list keeps
                    // leaderboard order.
                    foreach (DataSnapshot playerSnapshot in snapshot.Children)
                    {
                        PlayerInfo info     = new PlayerInfo();

                        // Only score, name and rank are read, and other keys are ignored; a
                        // missing field keeps the default value of PlayerInfo.
                        foreach (DataSnapshot dataInfo in playerSnapshot.Children)
                        {
                            switch (dataInfo.Key)
                            {
                                case "score":
                                    info.score      = (long)dataInfo.Value;
                                    break;

                                case "name":
                                    info.playerName = (string)dataInfo.Value;
                                    break;

                                case "rank":
                                    info.rank       = (long)dataInfo.Value; 
                                    break;
                            }
                        }
                        
                        receivedData.Add(info);
                    }

                    this.onWorldBossRankLoaded.Invoke(true, receivedData);
                }
            });
        }

        /// <summary>
        /// The path is rebuilt from the current user ID, so this has to run while that ID still
        /// matches the one used in InitDatabase, or the handler stays attached to the old node.
        /// </summary>
        public void StopListeningToDB()
        {
            if (this.isListenToProfileUpdate)
            {
                this.isListenToProfileUpdate    = false;

                FirebaseDatabase.DefaultInstance.RootReference
                    .Child("users")
                    .Child(this.gameSingleton.AuthenticationManager.FirebaseUserID)
                    .Child("profile").ValueChanged -= OnProfileUpdated;
            }
        }
    }

    /// <summary>
    /// Carries no data; only its type signals the event to listeners.
    /// </summary>
    public class PreSignOutEvent : GameEvent.Contracts.IGameEvent
    {
        public PreSignOutEvent()
        { }
    }
}
