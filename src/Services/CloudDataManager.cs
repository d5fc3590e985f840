/*
 * Keeps the player's progress in step with a cloud database. For a backup it gathers each
 * subsystem's JSON state into one CloudData record and uploads it. For a restore it fills that
 * record key by key from database callbacks, then writes it back into the subsystems. It also
 * tracks the world-boss leaderboard, fight turns and reward status through ICloudDatabase
 * callbacks, direct Firebase Realtime Database reads and HTTP coroutines, and reports each outcome
 * through onClientRequestCompleted. Start must run first, because it wires the singletons,
 * listeners and database handlers that the other methods use.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;
using Common.Utilities;
using GameEvent;
using System.Collections;
using GameEvent.Events.Popup;
using BestHTTP.Extensions;

namespace Services
{
    public class CloudDataManager : MonoBehaviour
    {
        /// <summary>
        /// The same CloudData instance is written by BackupCloudData from the live subsystems and
        /// by OnDataRestoredHandler from the database, so a backup run during a restore overwrites
        /// values that were already restored.
        /// </summary>
        private CloudData cloudData = new CloudData();
        /// <summary>
        /// Assigned in Start, so calls made before Start find it null; most methods check for null
        /// and quietly do nothing in that case.
        /// </summary>
        private ICloudDatabase cloudDatabase;
        private GameSingleton gameSingleton;
        private EventDispatcher eventDispatcher;
        private AuthenticationManager authenticationManager;

        /// <summary>
        /// The boss-status and claim URLs end in an open query parameter and are completed by
        /// appending the Firebase user ID; the server-time response body is parsed as a single
        /// Int64.
        /// </summary>
        public const string serverTimeUrl = "https://cloud-functions.example/getTime";
        public const string bossStatusUrl = "https://cloud-functions.example/getBossInfo?uid=";
        public const string claimRewardUrl = "https://cloud-functions.example/updateRewardStatus?uid=";

        /// <summary>
        /// Subscribers receive the kind of request and whether it succeeded; it is invoked from
        /// coroutines and from Firebase task continuations alike.
        /// </summary>
        public Action<ClientRequest, bool> onClientRequestCompleted;

        [SerializeField]
        private UserProfile userProfile;
        /// <summary>
        /// A missing profile becomes a fresh Guest profile. When the name is empty or "Guest" and
        /// the user is signed in, only the database name is updated, and the local profile is
        /// returned as it is. When the user is signed out, the profile is replaced by a new Guest
        /// one, which drops its avatar and other fields.
        /// </summary>
        public UserProfile UserProfile
        {
            get
            {
                if (userProfile == null)
                {
                    userProfile = new UserProfile("Guest");
                }
                else if (string.IsNullOrEmpty(userProfile.name) || string.Equals(userProfile.name, "Guest"))
                {
                    if (authenticationManager.IsAuthenticated && cloudDatabase != null)
                    {
                        cloudDatabase.UpdateUserName(authenticationManager.UserDisplayName);
                    }
                    else
                    {
                        userProfile = new UserProfile("Guest");
                    }
                }

                return userProfile;
            }
            // When the incoming name is empty or the stored name is "Guest", and the user is
            // signed in, the value takes the account display name, which is also pushed to the
            // database before the value is stored.
            set
            {
                if (string.IsNullOrEmpty(value.name) || string.Equals(userProfile.name, "Guest"))
                {
                    if (authenticationManager.IsAuthenticated)
                    {
                        value.name = authenticationManager.UserDisplayName;
                        if (cloudDatabase != null)
                        {
                            cloudDatabase.UpdateUserName(value.name);
                        }
                    }
                }
                userProfile = value;
            }
        }

        public Version Version { get; private set; }
        private bool isCheckedUpdate;
        /// <summary>
        /// Returns true until a version check has completed. The first read starts the asynchronous
        /// CheckForLastestVersion, and later reads compare Application.version with the fetched
        /// name; for example, app "1.1.9" against fetched "1.2.0" gives false. OnApplicationPause
        /// clears isCheckedUpdate, so the first read after resuming checks again.
        /// </summary>
        public bool IsLastestVersion
        {
            get
            {
                if (isCheckedUpdate)
                {
                    return Application.version == Version.name;
                }
                CheckForLastestVersion();
                return true;
            }
        }

        /// <summary>
        /// Reflects the flag stored in cloudData, which BackupCloudData and the restore path set,
        /// rather than the live authentication state.
        /// </summary>
        public bool IsAuthenticatedWithGoogle
        {
            get
            {
                if (cloudData != null)
                {
                    return cloudData.isAuthenticatedWithGoogle;
                }
                return false;
            }
        }

        [SerializeField]
        private PlayerInfo currentUserRank = new PlayerInfo();
        /// <summary>
        /// The avatar is copied from userProfile on each read because the leaderboard read in
        /// LoadCurrentUserRankInfo only fills score, name and rank.
        /// </summary>
        public PlayerInfo CurrentUserRank
        {
            get
            {
                currentUserRank.avatarId = userProfile.avatarId;
                return currentUserRank;
            }
        }

        [SerializeField]
        private System.Collections.Generic.List<PlayerInfo> loadedPlayerInfo = new System.Collections.Generic.List<PlayerInfo>();
        /// <summary>
        /// The field is replaced rather than mutated by LoadTopScore and OnWorldBossRankLoaded, so
        /// a caller holding an earlier reference keeps the old list.
        /// </summary>
        public System.Collections.Generic.List<PlayerInfo> LoadedPlayerInfo
        {
            get
            {                                
                return loadedPlayerInfo;
            }
        }

        [SerializeField]
        private BossSystem.BossFightStatus bossFightStatus;
        /// <summary>
        /// Null until DoGetWorldBossFightStatusCoroutine succeeds, and set back to null when a
        /// request fails; the turn and timestamp getters below fall back to local values while it
        /// is null.
        /// </summary>
        public BossSystem.BossFightStatus BossFightStatus
        {
            get
            {
                return bossFightStatus;
            }
        }

        /// <summary>
        /// Filled by UpdateUserBossReward; a status of 1 means the reward can be claimed, and a
        /// successful claim sets it to 0.
        /// </summary>
        [SerializeField]
        private BossSystem.UserBossReward userBossReward;

        /// <summary>
        /// isSuccess defaults to true; nothing happens when no handler is attached.
        /// </summary>
        public void DispatchClientRequestResult(ClientRequest request, bool isSuccess = true)
        {
            if (onClientRequestCompleted != null)
            {
                onClientRequestCompleted(request, isSuccess);
            }
        }

        /// <summary>
        /// Singletons must be resolved before the listeners are added, and cloudDatabase must be
        /// created before InitFirebaseCloudDatabase, which returns early on null.
        /// </summary>
        void Start()
        {
            gameSingleton = GameSingleton.Instance;
            eventDispatcher = Singleton<EventDispatcher>.Instance;
            authenticationManager = gameSingleton.AuthenticationManager;

            eventDispatcher.AddListener<OnPurchaseSuccessEvent>(OnPurchaseSuccessHandler);
            eventDispatcher.AddListener<CloudDataBackupEvent>(OnBackUpCloudData);
            cloudDatabase = new FirebaseCloudDataManager();
            InitFirebaseCloudDatabase();
            // Stops the database listeners before sign-out, so profile and restore callbacks no
            // longer arrive for the old account.
            eventDispatcher.AddListener<PreSignOutEvent>((PreSignOutEvent @event)=>cloudDatabase.StopListeningToDB());
            // Re-runs database setup on every auth change, because on device the setup is skipped
            // while the user is signed out.
            authenticationManager.onAuthStateChange += AuthenticationManager_onAuthStateChange;
        }

        /// <summary>
        /// After a successful backup, fetches the server time and records it as the last backup
        /// time in MarkTheLastBackupTime.
        /// </summary>
        private void OnBackUpCloudData(CloudDataBackupEvent @event)
        {
            if(@event.isSuccess)
            {
                StartCoroutine(LoadCurrentServerTime(MarkTheLastBackupTime));
            }
        }

        /// <summary>
        /// Outside the editor this requires a signed-in user, while in the editor it runs
        /// regardless. Each handler is removed before it is added, so repeated calls after auth
        /// changes never subscribe twice.
        /// </summary>
        private void InitFirebaseCloudDatabase()
        {
            if (cloudDatabase == null)
            {
                return;
            }
            if (!Application.isEditor && !authenticationManager.IsAuthenticated)
            {
                return;
            }
            Debug.Log("InitFirebaseCloudDatabase");
            cloudDatabase.InitDatabase();
            cloudDatabase.OnProfileUpdatedAction -= OnProfileUpdated;
            cloudDatabase.OnProfileUpdatedAction += OnProfileUpdated;
            cloudDatabase.OnDataRestoredAction -= OnDataRestoredHandler;
            cloudDatabase.OnDataRestoredAction += OnDataRestoredHandler;
            cloudDatabase.OnWorldBossRankLoaded -= OnWorldBossRankLoaded;
            cloudDatabase.OnWorldBossRankLoaded += OnWorldBossRankLoaded;
        }

        private void AuthenticationManager_onAuthStateChange()
        {
            InitFirebaseCloudDatabase();
        }

        /// <summary>
        /// Numeric values are unboxed as long before narrowing, because unboxing needs the exact
        /// boxed type; a value boxed as int would throw InvalidCastException. Unknown keys are
        /// ignored.
        /// </summary>
        private void OnProfileUpdated(string keyChild, object valueChild)
        {
            switch (keyChild)
            {
                case "avatarId":
                    userProfile.avatarId = (int)((long)valueChild);
                    break;
                case "isBanned":
                    userProfile.isBanned = (bool)valueChild;
                    break;
                case "name":
                    userProfile.name = (string)valueChild;
                    break;
                case "tier":
                    userProfile.tier = (string)valueChild;
                    break;
                case "update":
                    userProfile.update = (long)valueChild;
                    break;
            }
        }

        /// <summary>
        /// Stores each restored value in cloudData under its key. The control keys "failed" and
        /// "finished" decide whether the stored values are applied to the game.
        /// </summary>
        private void OnDataRestoredHandler(string dataKey, object dataValue)
        {
            switch (dataKey)
            {
                // The restored flag is ignored here; the "finished" branch sets
                // cloudData.isAuthenticatedWithGoogle itself.
                case "isAuthenticatedWithGoogle":
                    break;
                case "jsonMainQuestData":
                    cloudData.jsonMainQuestData = (string)dataValue;
                    break;
                case "jsonRewardData":
                    cloudData.jsonRewardData = (string)dataValue;
                    break;
                case "jsonTutorialData":
                    cloudData.jsonTutorialData = (string)dataValue;
                    break;
                case "jsonGameSettingData":
                    cloudData.jsonGameSettingData = (string)dataValue;
                    break;
                case "jsonBossData":
                    cloudData.jsonBossData = (string)dataValue;
                    break;
                case "jsonCreepData":
                    cloudData.jsonCreepData = (string)dataValue;
                    break;
                case "jsonInventoryData":
                    cloudData.jsonInventoryData = (string)dataValue;
                    break;
                case "jsonHeroData":
                    cloudData.jsonHeroData = (string)dataValue;
                    break;
                case "jsonMapData":
                    cloudData.jsonMapData = (string)dataValue;
                    break;
                case "jsonPlayerResourceData":
                    cloudData.jsonPlayerResourceData = (string)dataValue;
                    break;
                case "towerData":
                    cloudData.towerData = (string)dataValue;
                    break;
                case "iapEvent":
                    cloudData.iapEvent = (string)dataValue;
                    break;
                case "collectItemEvent":
                    cloudData.collectItemEvent = (string)dataValue;
                    break;
                // With no cloud copy to restore, the local state is uploaded instead.
                case "failed":
                    Debug.Log("No Child");
                    BackupCloudData();
                    break;
                case "finished":
                    // The count must be boxed as int. A count of 0 means nothing was stored, so
                    // local data is backed up. A count below childCount, for example 7 against 12,
                    // rejects the restore with a toast and CloudDataRestoredEvent(false); the
                    // partial values stay in cloudData but are never applied. A count of 12 or
                    // more applies the data through OverrideDataOnClient.
                    int value = (int)dataValue;
                    Debug.LogFormat("Restore Step 3. Child Count: <{0}>",value);
                    if (value == 0)
                    {
                        Debug.Log("No Child");

                        cloudData.isAuthenticatedWithGoogle = false;
                        BackupCloudData();
                    }
                    else if (value < childCount)
                    {
                        eventDispatcher.Dispatch(new ShowToastEvent(GameSettingManager.GetString("FailToRestoreData") + ". Try again please!"));
                        eventDispatcher.Dispatch(new CloudDataRestoredEvent(false));
                    }
                    else
                    {
                        cloudData.isAuthenticatedWithGoogle = true;
                        OverrideDataOnClient();
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Detaches the auth handler and the purchase listener so that neither calls into this
        /// destroyed component.
        /// </summary>
        void OnDestroy()
        {
            if (authenticationManager != null)
            {
                authenticationManager.onAuthStateChange -= AuthenticationManager_onAuthStateChange;
            }
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<OnPurchaseSuccessEvent>(OnPurchaseSuccessHandler);
            }
        }

        /// <summary>
        /// Each successful purchase triggers a backup, which BackupData skips when the user is
        /// signed out.
        /// </summary>
        void OnPurchaseSuccessHandler(OnPurchaseSuccessEvent @event)
        {
            BackupData();
        }

        /// <summary>
        /// Only pausing resets the flag; resuming leaves it false until the next IsLastestVersion
        /// read checks again.
        /// </summary>
        private void OnApplicationPause(bool isPause)
        {
            if (isPause)
            {
                isCheckedUpdate = false;
            }
        }

        /// <summary>
        /// The auth check lives here because BackupCloudData itself uploads without checking.
        /// </summary>
        public void BackupData()
        {
            if (!authenticationManager.IsAuthenticated)
            {
                return;
            }
               
            eventDispatcher.Dispatch(new ShowToastEvent("Backing up data..."));
            BackupCloudData();
        }

        /// <summary>
        /// Starts the restore; the values arrive later through OnDataRestoredHandler.
        /// </summary>
        [ContextMenu("Restore")]
        public void RestoreData()
        {
            Debug.Log("Restore Step 1");
            if (cloudDatabase != null)
            {
                cloudDatabase.RestoreData();
            }
        }

        [ContextMenu("ReInitData")]
        public void ReInitData()
        {
            eventDispatcher.Dispatch(new ReInitDataEvent());
        }

        /// <summary>
        /// Logs an error and skips the push when the user is signed out.
        /// </summary>
        public void PushWorldBossScore(long score)
        {
            if (!authenticationManager.IsAuthenticated)
            {
                Debug.LogError("Chua dang nhap");
                return;
            }
            if (cloudDatabase != null)
            {
                cloudDatabase.PushWorldBossScore(score);
            }
        }

        /// <summary>
        /// Clears the list at once, so readers see it empty until OnWorldBossRankLoaded replaces it
        /// on success; after a failure it stays empty.
        /// </summary>
        public void LoadTopScore()
        {
            loadedPlayerInfo = new System.Collections.Generic.List<PlayerInfo>();
            if (cloudDatabase != null)
            {
                cloudDatabase.LoadTopWorldBossScore();
            }            
        }

        private void OnWorldBossRankLoaded(bool isSuccess, System.Collections.Generic.List<PlayerInfo> resultList)
        {
            if (isSuccess)
            {
                loadedPlayerInfo = resultList;
            }
            DispatchClientRequestResult(ClientRequest.LoadTopWorldBossRank, isSuccess);
        }

        /// <summary>
        /// The smallest child count reported with "finished" that OnDataRestoredHandler accepts as
        /// a full restore.
        /// </summary>
        private int childCount = 12;

        /// <summary>
        /// Reads this user's entry under leaderboards/boss directly. With no entry, score becomes 0
        /// and rank -1, meaning unranked. Keys missing from an existing entry keep their previous
        /// values. An empty stored name falls back to the display name and is written back through
        /// UpdateUserName. The result is saved to the boss database before the outcome is
        /// dispatched.
        /// </summary>
        public void LoadCurrentUserRankInfo()
        {
            var bossRef = Firebase.Database.FirebaseDatabase.DefaultInstance
                .GetReference("leaderboards/boss/").Child(authenticationManager.FirebaseUserID);
            bossRef.GetValueAsync().ContinueWith(task => 
                {
                    if (task.IsCompleted && !task.IsCanceled)
                    {
                        var dataSnapShot = task.Result;
                        if (!dataSnapShot.Exists)
                        {
                            currentUserRank.score = 0;
                            currentUserRank.rank = -1;
                            currentUserRank.playerName = authenticationManager.CurrentAuth.CurrentUser.DisplayName;
                        }
                        else
                        {
                            foreach (var children in dataSnapShot.Children)
                            {
                                switch (children.Key)
                                {
                                    case "score":
                                        currentUserRank.score = (long)children.Value;
                                        break;
                                    case "name":
                                        currentUserRank.playerName = (string)children.Value;
                                        if (string.IsNullOrEmpty(currentUserRank.playerName))
                                        {
                                            var user = authenticationManager.CurrentAuth.CurrentUser;
                                            currentUserRank.playerName = user.DisplayName;
                                            UpdateUserName(currentUserRank.playerName);
                                        }
                                        break;
                                    case "rank":
                                        currentUserRank.rank = (long)children.Value;
                                        break;
                                    default:
                                        break;
                                }
                            }

                        }
                        Singleton<Database.DatabaseManager>.Instance.BossDatabaseManager.BossData.WBossData.SaveCurrentScore(currentUserRank);

                        DispatchClientRequestResult(ClientRequest.UserWorldBossRankInfoLoaded, true);
                        Debug.Log("Load Current User Rank Info Successfully");
                    }
                    else
                    {
                        DispatchClientRequestResult(ClientRequest.UserWorldBossRankInfoLoaded, false);
                        Debug.LogError("Failed To Load Current User Rank Info");
                    }
                }
            );
        }

        public void LoadUserProfile()
        {
            if (cloudDatabase != null)
            {
                cloudDatabase.LoadUserProfile();
            }
        }

        /// <summary>
        /// The local profile is updated first, so readers of UserProfile see the new avatar without
        /// waiting for the database.
        /// </summary>
        public void UpdateUserAvatarID(int id)
        {
            if (userProfile != null)
            {
                userProfile.avatarId = id;
            }

            if (cloudDatabase != null)
            {
                cloudDatabase.UpdateAvatarID(id);
            }
        }

        public void UpdateUserName(string name)
        {
            if (cloudDatabase != null)
            {
                cloudDatabase.UpdateUserName(name);
            }
        }

        public void CreateFakeData(string userID)
        {
        }
        

        /// <summary>
        /// False while no reward record is loaded, including after a failed load.
        /// </summary>
        public bool IsAvailableClaimLeaderboardsReward()
        {
            if (userBossReward != null)
                return userBossReward.status == 1;

            return false;
        }

        /// <summary>
        /// -1 means no rank is known, which matches the unranked value set in
        /// LoadCurrentUserRankInfo.
        /// </summary>
        public int UserLeaderboardRank()
        {
            if (userBossReward != null)
                return userBossReward.rank;

            return -1;
        }

        /// <summary>
        /// Without a Firebase user ID no request is sent and no result is dispatched.
        /// </summary>
        public void ClaimLeaderboardsReward()
        {
            if (!string.IsNullOrEmpty(authenticationManager.FirebaseUserID))
            {
                StartCoroutine(RequestClaimReward(claimRewardUrl + authenticationManager.FirebaseUserID));
            }
        }

        /// <summary>
        /// With no fight status loaded, 0 turns are reported.
        /// </summary>
        public int GetWorldBossTurnLeft()
        {
            if (bossFightStatus != null)
                return bossFightStatus.fight_remain;

            return 0;
        }

        /// <summary>
        /// Changes only the local copy; the next successful UpdateWorldBossFightStatus replaces it
        /// with the server value.
        /// </summary>
        public void MinusWorldBossTurnLeft()
        {
            if (bossFightStatus != null)
                bossFightStatus.fight_remain--;
        }

        /// <summary>
        /// Without server data, a timestamp of the local clock from TimeStampFrom1970 is used.
        /// </summary>
        public long GetServerCurrentTimeStamp()
        {
            if(bossFightStatus != null)
                return bossFightStatus.current_time;

            return CommonStaticFields.TimeStampFrom1970(DateTime.Now);
        }

        /// <summary>
        /// Without server data, the daily reset falls back to six hours from the local time.
        /// </summary>
        public long GetServerDailyResetTimeStamp()
        {
            if(bossFightStatus != null)
                return bossFightStatus.next_reset_day;

            return CommonStaticFields.TimeStampFrom1970(DateTime.Now.AddHours(6));
        }

        /// <summary>
        /// Without server data, the weekly reset falls back to seven days from the local time.
        /// </summary>
        public long GetServerWeeklyResetTimeStamp()
        {
            if (bossFightStatus != null)
                return bossFightStatus.next_reset_week;

            return CommonStaticFields.TimeStampFrom1970(DateTime.Now.AddDays(7));
        }

        //Check data on Cloud
        public void CheckDataOnCloud()
        {
            Debug.Log("Check Data on Cloud");
            var dataRef = Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference;
            if (dataRef == null)
            {
                Debug.LogFormat("Cannot get DataRef from <CheckDataOnCloud>");
                eventDispatcher.Dispatch(new CloudDataRestoredEvent(false));
                return;
            }
            else
            {
                dataRef.Child("users").Child(authenticationManager.CurrentAuth.CurrentUser.UserId).GetValueAsync().ContinueWith(task =>
                {
                    if (task.Exception != null || task.IsCanceled || !task.IsCompleted)
                    {
                        eventDispatcher.Dispatch(new ShowToastEvent("Cannot Restore at the moment. Please go to Setting and try again in few minutes!"));
                        eventDispatcher.Dispatch(new CloudDataRestoredEvent(false));
                    }
                    else if (task.IsCompleted)
                    {
                        var snapshot = task.Result;
                        if (snapshot.HasChildren)
                        {
                            eventDispatcher.Dispatch(new AskIfRestoreExistingData());
                        }
                        else
                        {
                            eventDispatcher.Dispatch(new CancelLoginEvent());
                        }
                    }
                });
            }
        }

        [ContextMenu("Backup")]
        void BackupCloudData()
        {
            var databaseMananger = Singleton<Database.DatabaseManager>.Instance;
            // The flag records whether the account has a Google sign-in method at the time of the
            // backup.
            cloudData.isAuthenticatedWithGoogle = authenticationManager.IsHasGoogleSignInMethod;
            cloudData.jsonMainQuestData = gameSingleton.MainQuestManager.JsonDataFormat;          
            cloudData.jsonRewardData = databaseMananger.PlayerDatabaseManager.JsonRewardDataFormat;            
            cloudData.jsonTutorialData = gameSingleton.TutorialManager.JsonDataFormat;            
            cloudData.jsonGameSettingData = gameSingleton.GameSettingManager.JsonDataFormat;
            cloudData.jsonBossData = databaseMananger.BossDatabaseManager.JsonDataFormat;
            cloudData.jsonCreepData = databaseMananger.CreepDatabaseManager.JsonDataFormat;
            cloudData.jsonInventoryData = databaseMananger.ItemDatabaseManager.JsonDataFormat;
            cloudData.jsonHeroData = databaseMananger.HeroDatabaseManager.JsonDataFormat;            
            cloudData.jsonMapData = databaseMananger.MapDatabaseManager.JsonDataFormat;
            cloudData.jsonPlayerResourceData = databaseMananger.PlayerDatabaseManager.JsonPlayerResourceDataFormat;
            cloudData.towerData = Singleton<Tower.Logic.TowerManager>.Instance.JsonTowerData;
            cloudData.iapEvent = Singleton<DradaNo.IAPEvent.Logics.IAPEventManager>.Instance.JsonDataFormat;
            cloudData.collectItemEvent = Singleton<DradaNo.ColleciIteamEvent.CollectItemEventManager>.Instance.JsonDataFormat;
            if (cloudDatabase != null)
            {
                cloudDatabase.BackUpUserData(cloudData);
            }
        }

        /// <summary>
        /// Writes every restored field into its subsystem and then dispatches
        /// CloudDataRestoredEvent(true). Returns early with no event when DatabaseManager is
        /// missing.
        /// </summary>
        public void OverrideDataOnClient()
        {
            var databaseManger = Singleton<Database.DatabaseManager>.Instance;
            if (databaseManger == null)
            {
                Debug.LogWarning("DatabaseManager null");
                return;
            }
            gameSingleton.MainQuestManager.JsonDataFormat = cloudData.jsonMainQuestData;            
            gameSingleton.GameSettingManager.JsonDataFormat = cloudData.jsonGameSettingData;
            databaseManger.BossDatabaseManager.JsonDataFormat = cloudData.jsonBossData;
            databaseManger.CreepDatabaseManager.JsonDataFormat = cloudData.jsonCreepData;
            databaseManger.MapDatabaseManager.JsonDataFormat = cloudData.jsonMapData;
            databaseManger.PlayerDatabaseManager.JsonPlayerResourceDataFormat = cloudData.jsonPlayerResourceData;
            databaseManger.PlayerDatabaseManager.JsonRewardDataFormat = cloudData.jsonRewardData;
            databaseManger.HeroDatabaseManager.JsonDataFormat = cloudData.jsonHeroData;
            databaseManger.ItemDatabaseManager.JsonDataFormat = cloudData.jsonInventoryData;
            gameSingleton.TutorialManager.JsonDataFormat = cloudData.jsonTutorialData;
            Singleton<Tower.Logic.TowerManager>.Instance.JsonTowerData = cloudData.towerData;
            Singleton<DradaNo.IAPEvent.Logics.IAPEventManager>.Instance.JsonDataFormat = cloudData.iapEvent;
            Singleton<DradaNo.ColleciIteamEvent.CollectItemEventManager>.Instance.JsonDataFormat = cloudData.collectItemEvent;

            eventDispatcher.Dispatch(new CloudDataRestoredEvent(true));
            // A grant that happens once: when the cloud copy was not linked to Google but the
            // account now is, the flag is set, the item is added, and the data is backed up at
            // once, so the stored flag stops the grant from repeating.
            if (!cloudData.isAuthenticatedWithGoogle && authenticationManager.IsAuthenticatedWithGoogle)
            {
                cloudData.isAuthenticatedWithGoogle = true;                
                Singleton<Managers.Inventory.InventoryManager>.Instance.AddItem(196, 100, true, true);
                eventDispatcher.Dispatch(new ShowToastEvent("Congratulation! You got 100 Gems!"));
                BackupCloudData();
            }
            // Reloads the active scene, unless it is Home, so that it is rebuilt from the restored
            // data.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Home")
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Clears the fight status and reports failure when the user is signed out on device or has
        /// no user ID; in the editor it continues while signed out but still needs an ID.
        /// </summary>
        public void UpdateWorldBossFightStatus()
        {
            Debug.Log("UpdateWorldBossFightStatus");
            if(!Application.isEditor && !authenticationManager.IsAuthenticated)
            {
                bossFightStatus = null;
                DispatchClientRequestResult(ClientRequest.UpdateWorldBossFightStatus, false);
                Debug.Log("UpdateWorldBossFightStatus fail not signed in");
                return;
            }

            string uid = authenticationManager.FirebaseUserID;
            if (!string.IsNullOrEmpty(uid))
            {
                UnityEngine.Debug.Log("Get Boss Fight Status");
                StartCoroutine(DoGetWorldBossFightStatusCoroutine(bossStatusUrl + uid));
            }
            else
            {
                bossFightStatus = null;                
                DispatchClientRequestResult(ClientRequest.UpdateWorldBossFightStatus, false);
            }
        }

        /// <summary>
        /// Each successful read builds a new reward object, so keys missing from the snapshot keep
        /// their defaults, and a failed read sets it to null. When the root reference is null, no
        /// result is dispatched.
        /// </summary>
        public void UpdateUserBossReward()
        {
            if (!Application.isEditor && !authenticationManager.IsAuthenticated)
            {
                Debug.LogError("Chua dang nhap");
                return;
            }

            var dataRef = Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference;
            if (dataRef != null)
            {
                dataRef.Child("users").Child(authenticationManager.FirebaseUserID).Child("bossRewards").GetValueAsync().ContinueWith(task =>
                {
                    if (task.IsCompleted && !task.IsCanceled)
                    {
                        userBossReward = new BossSystem.UserBossReward();
                        var dataSnapshot = task.Result;
                        foreach (var children in dataSnapshot.Children)
                        {
                            switch (children.Key)
                            {
                                case "rank":
                                    userBossReward.rank = (int)((long)children.Value);
                                    break;
                                case "status":
                                    userBossReward.status = (int)((long)children.Value);
                                    break;
                                case "update":
                                    userBossReward.update = (long)children.Value;
                                    break;
                                default:
                                    break;
                            }
                        }                            
                        DispatchClientRequestResult(ClientRequest.LoadUserWorldBossReward, true);
                    }
                    else
                    {
                        userBossReward = null;
                        DispatchClientRequestResult(ClientRequest.LoadUserWorldBossReward, false);
                    }
                });
            }
        }

        /// <summary>
        /// The status is cleared before the response is checked, so a failed request leaves it
        /// null. JsonUtility maps the JSON fields onto BossFightStatus by field name.
        /// </summary>
        IEnumerator DoGetWorldBossFightStatusCoroutine(string url)
        {
            using (var www = new WWW(url))
            {
                yield return www;
                bossFightStatus = null;
                if (www.error != null)
                {
                    Debug.LogErrorFormat("BossFightStatus {0}", www.error);
                    DispatchClientRequestResult(ClientRequest.UpdateWorldBossFightStatus, false);
                    yield break;
                }
                else if (www.isDone)
                {
                    bossFightStatus = new BossSystem.BossFightStatus();
                    bossFightStatus = JsonUtility.FromJson<BossSystem.BossFightStatus>(www.text);
                    DispatchClientRequestResult(ClientRequest.UpdateWorldBossFightStatus, true);
                    UnityEngine.Debug.Log("Update Boss Fight Status successfull");
                }
            }
        }

        /// <summary>
        /// On success the local status is set to 0, so IsAvailableClaimLeaderboardsReward turns
        /// false at once, and then both the user's rank and the top scores are reloaded.
        /// </summary>
        IEnumerator RequestClaimReward(string url)
        {
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (www.error != null)
                {
                    DispatchClientRequestResult(ClientRequest.RequestClaimWorldBossReward, false);
                }
                else if (www.isDone)
                {
                    userBossReward.status = 0;
                    DispatchClientRequestResult(ClientRequest.RequestClaimWorldBossReward, true);
                    LoadCurrentUserRankInfo();
                    LoadTopScore();
                }
            }
        }

        /// <summary>
        /// Needs a connection and a signed-in user; otherwise isCheckedUpdate stays false, so
        /// IsLastestVersion keeps returning true and retries on each read. The flag is set only
        /// when the version node exists.
        /// </summary>
        void CheckForLastestVersion()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable(true))
            {
                return;
            }
            if (!authenticationManager.IsAuthenticated)
            {
                return;
            }
            var rootRef = Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference.Child("/version/android");
            if (rootRef == null)
            {
                Debug.LogError("Cannot get version reference");
                return;
            }
            rootRef.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    var snapshot = task.Result;
                    if (snapshot.Exists)
                    {
                        Version = new Version();
                        foreach (var children in snapshot.Children)
                        {
                            switch (children.Key)
                            {
                                case "code":
                                    Version.code = (int)((long)children.Value);
                                    break;
                                case "name":
                                    Version.name = (string)children.Value;
                                    break;
                                case "desc":
                                    Version.desc = (string)children.Value;
                                    break;
                            }
                        }
                        isCheckedUpdate = true;
                    }
                }
            });
        }

        /// <summary>
        /// The chain runs from server time to LoadLastTimeServerBackup, then continues when
        /// OnLastTimeServerBackupLoaded is called with the stored time, which may lead to
        /// BackupCloudData.
        /// </summary>
        [ContextMenu("Check for auto Backup")]
        public void CheckForAutoBackup()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable(false) || !authenticationManager.IsAuthenticated)
            {
                return;
            }
            Debug.Log("CheckForAutoBackup");
            StartCoroutine(LoadCurrentServerTime(LoadLastTimeServerBackup));
        }

        /// <summary>
        /// These timestamps are compared in seconds, given the 24 * 3600 threshold in
        /// IsAvailableForAutoBackup.
        /// </summary>
        [SerializeField]
        private long lastTimeServerBackup;
        [SerializeField]
        private long currentServerTime;
        public long LastTimeServerBackup
        {
            get { return lastTimeServerBackup; }
            private set { lastTimeServerBackup = value; }
        }
        public long CurrentServerTime
        {
            get { return currentServerTime; }
            private set { currentServerTime = value; }
        }
        /// <summary>
        /// A cached copy of GameSettingManager.LastTimeBackup, refreshed by MarkTheLastBackupTime
        /// and IsAvailableForAutoBackup.
        /// </summary>
        [SerializeField]
        long lastTimeBackupOnClient;


        /// <summary>
        /// The callback runs only in the completed branch. A time of 0 makes
        /// IsAvailableForAutoBackup return false, so auto backup waits for a later successful load.
        /// </summary>
        IEnumerator LoadCurrentServerTime(System.Action onLoadSuccess)
        {            
            using (WWW request = new WWW(serverTimeUrl))
            {
                yield return request;
                if (request.isDone)
                {
                    CurrentServerTime = request.text.ToInt64();
                    if (onLoadSuccess != null)
                    {
                        onLoadSuccess();
                    }
                }
                else
                {
                    CurrentServerTime = 0;
                    yield break;
                }
            }
        }

        /// <summary>
        /// Passes the fetched server time along with the request for the stored backup time.
        /// </summary>
        void LoadLastTimeServerBackup()
        {
            if (cloudDatabase != null)
            {
                cloudDatabase.LoadLastTimeServerBackup(CurrentServerTime);
            }
        }

        /// <summary>
        /// A failed load stores 0, which blocks auto backup until a later load succeeds.
        /// </summary>
        public void OnLastTimeServerBackupLoaded(bool isSuccess, long lastTimeServerBackup)
        {
            if (isSuccess)
            {
                this.LastTimeServerBackup = lastTimeServerBackup;
                if (IsAvailableForAutoBackup())
                {
                    BackupCloudData();
                }
            }   
            else
            {
                this.LastTimeServerBackup = 0;
            }            
        }

        /// <summary>
        /// Writes the same server time to this object, the client settings and the database, so the
        /// next comparison in IsAvailableForAutoBackup sees matching values.
        /// </summary>
        void MarkTheLastBackupTime()
        {
            LastTimeServerBackup = CurrentServerTime;
            gameSingleton.GameSettingManager.UpdateLastTime(CurrentServerTime);
            lastTimeBackupOnClient = gameSingleton.GameSettingManager.LastTimeBackup();
            if (cloudDatabase != null)
            {
                cloudDatabase.MarkTheLastBackupTime(CurrentServerTime);
            }
        }

        /// <summary>
        /// Returns false while either time is unknown, and also when the client's last backup is
        /// older than the server's, since an upload would then overwrite a newer cloud copy.
        /// Otherwise a backup is due after 86,400 seconds: with current 1,000,000 and client
        /// 900,000 the gap is 100,000, giving true, while a client value of 950,000 leaves 50,000,
        /// giving false.
        /// </summary>
        public bool IsAvailableForAutoBackup()
        {
            if (CurrentServerTime == 0 || LastTimeServerBackup == 0)
                return false;

            lastTimeBackupOnClient = gameSingleton.GameSettingManager.LastTimeBackup();
            if (lastTimeBackupOnClient < LastTimeServerBackup)
                return false;

            long diffTime = CurrentServerTime - lastTimeBackupOnClient;
            return diffTime >= 24 * 3600;
        }
        /// <summary>
        /// Writes the cached client backup time back into GameSettingManager.
        /// </summary>
        [ContextMenu("OverrideLastTimeBackupOnClient")]
        public void OverrideLastTimeBackupOnClient()
        {
            gameSingleton.GameSettingManager.UpdateLastTime(lastTimeBackupOnClient);
        }
    }
}

/// <summary>
/// Carries whether restored data was applied. OverrideDataOnClient dispatches true, and rejected
/// restores and CheckDataOnCloud errors dispatch false.
/// </summary>
public class CloudDataRestoredEvent : GameEvent.Contracts.IGameEvent
{
    public bool isSucceed;
    public CloudDataRestoredEvent(bool success)
    {
        isSucceed = success;
    }
}
