/*
 * Coordinates sign-in for a Unity game across Firebase Auth, Google Play Games and Facebook, with
 * the Firebase user as the account identity. Start resolves Firebase dependencies and hooks the
 * StateChanged and IdTokenChanged handlers. Each Login method first authenticates with the
 * platform SDK, keeps its token in tokenID, then signs into Firebase with a matching credential.
 * Every Firebase state change runs CurrentAuthStateChanged, which compares the new UID with
 * usedUserID to choose between linking the other provider to the same account and treating it as a
 * new login that may start a cloud data check. SelectionRestoreExistingData then completes or
 * backs out of a new login from the player's choice, and listeners learn of changes through
 * onAuthStateChange and the game EventDispatcher.
 */
using Common.Utilities;
using Facebook.Unity;
using Firebase;
using Firebase.Auth;
using Firebase.Unity.Editor;
using GameEvent;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Services
{
    /// <summary>
    /// Awake must run before any Login or SignOut call, because it sets eventDispatcher and sets up
    /// both platform SDKs.
    /// </summary>
    public class AuthenticationManager : MonoBehaviour
    {
        //Fields
        private EventDispatcher eventDispatcher;
        /// <summary>
        /// Taken from GameSingleton in Start; used only for CheckDataOnCloud and RestoreData.
        /// </summary>
        private CloudDataManager cloudDataManager;
        /// <summary>
        /// Records which provider the current login attempt went through;
        /// SelectionRestoreExistingData and LinkingAccount read it to pick the other provider.
        /// </summary>
        private LoginState loginState;
        private DependencyStatus dependencyStatus;
        /// <summary>
        /// Stays null until InitializeFirebase runs, which happens only once Firebase dependencies
        /// are available; several properties below dereference it without a null check.
        /// </summary>
        private FirebaseAuth currentAuth;
        /// <summary>
        /// Last Firebase UID of a non-anonymous user; empty while signed out or anonymous, and
        /// compared with the incoming UID to set IsNewLogin.
        /// </summary>
        private string usedUserID;
        /// <summary>
        /// One shared token slot: it holds the Play Games ID token, the Facebook access token, or
        /// the refreshed Firebase ID token from IdTokenChanged, whichever was written last.
        /// </summary>
        private string tokenID;
        private bool manualSignIn;

        /// <summary>
        /// Matched against CurrentUser.ProviderData entries; a user whose entries are all
        /// FIREBASE_PROVIDER_ID counts as anonymous.
        /// </summary>
        private const string FIREBASE_PROVIDER_ID = "firebase";
        private const string GOOGLE_PROVIDER_ID = "google.com";
        private const string FACEBOOK_PROVIDER_ID = "facebook.com";

        // Events
        public delegate void OnAuthStateChange();
        /// <summary>
        /// Raised through DispatchEvent after sign-in, sign-out, restore and linking steps.
        /// </summary>
        public event OnAuthStateChange onAuthStateChange;

        //Properties
        public bool IsNewLogin { get; private set; }
        /// <summary>
        /// Tells whether the player counts as a guest; CurrentAuthStateChanged derives it from the
        /// previous usedUserID, and SignOut sets it back to true.
        /// </summary>
        private bool isPlayingAsGuest = true;

        public string UserDisplayName
        {
            get
            {
                // Gives an empty string rather than null when Firebase is not initialized or no
                // user is signed in.
                return currentAuth != null && currentAuth.CurrentUser != null ? currentAuth.CurrentUser.DisplayName : string.Empty;
            }
        }

        public FirebaseAuth CurrentAuth
        {
            get
            {
                return currentAuth;
            }
            private set
            {
                currentAuth = value;
            }
        }

        /// <summary>
        /// The setter logs each change; code that writes the loginState field directly skips that
        /// log.
        /// </summary>
        internal LoginState LoginState
        {
            get
            {
                return loginState;
            }
            private set
            {
                loginState = value;
                Debug.LogFormat("Set LoginState: {0}", loginState);
            }
        }

        public bool IsSignedIn
        {
            get
            {
                // Requires InitializeFirebase to have run, since currentAuth is used without a
                // null check.
                return currentAuth.CurrentUser != null;
            }
        }

        public bool IsAuthenticated
        {
            get
            {
                // True when the Firebase user has a Google or a Facebook provider entry; an
                // anonymous-only user gives false.
                return IsAuthenticatedWithGoogle || IsAuthenticatedWithFacebook;
            }
        }

        public bool IsAuthenticatedWithGoogle
        {
            get
            {
                if (currentAuth.CurrentUser == null)
                    return false;
                var user = currentAuth.CurrentUser;
                // Looks for an exact google.com entry among the Firebase providers; a Play Games
                // session alone does not make this true.
                foreach (var profile in user.ProviderData)
                {
                    if (string.Equals(profile.ProviderId, GOOGLE_PROVIDER_ID))
                        return true;
                }
                return false;
            }
        }

        public bool IsSignedInGoogle()
        {
            // Reflects the Play Games session held by Unity Social, whether or not Firebase knows
            // of it.
            return Social.localUser.authenticated;
        }

        public bool IsAuthenticatedWithFacebook
        {
            get
            {
                if (currentAuth.CurrentUser == null)
                    return false;
                var user = currentAuth.CurrentUser;
                foreach (var profile in user.ProviderData)
                {
                    if (string.Equals(profile.ProviderId, FACEBOOK_PROVIDER_ID))
                        return true;
                }
                return false;
            }
        }

        public bool IsSignedInFacebook()
        {
            // Reflects only the Facebook SDK session, not Firebase linkage.
            return FB.IsLoggedIn;
        }


        public bool IsSignInAnonymous
        {
            get
            {
                if (currentAuth == null)
                    return false;

                if (currentAuth.CurrentUser == null)
                    return false;
                var user = currentAuth.CurrentUser;
                // Returns false at the first entry from any other provider, so a user with entries
                // firebase and google.com is not anonymous, while an empty ProviderData list
                // counts as anonymous.
                foreach (var provider in user.ProviderData)
                {
                    if (!string.Equals(provider.ProviderId, FIREBASE_PROVIDER_ID))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Gives the same result as IsAuthenticatedWithGoogle.
        /// </summary>
        public bool IsHasGoogleSignInMethod
        {
            get
            {
                if (currentAuth.CurrentUser == null)
                    return false;
                var user = currentAuth.CurrentUser;
                foreach (var provider in user.ProviderData)
                {
                    if (string.Equals(provider.ProviderId, GOOGLE_PROVIDER_ID))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Set by each Login call and cleared by LoginAnonymous, SignOut and the relogin paths;
        /// when true, a new login in CurrentAuthStateChanged asks CloudDataManager to check cloud
        /// data.
        /// </summary>
        public bool IsAllowRestoreData { get; private set; }
        public bool IsPlayingAsGuest
        {
            get { return isPlayingAsGuest; }
        }

        public string UsedUserID { get => usedUserID; }

        public string FirebaseUserID
        {
            get
            {
                // Unlike UsedUserID, this also returns the UID of an anonymous user.
                return currentAuth != null && currentAuth.CurrentUser != null ? currentAuth.CurrentUser.UserId : string.Empty;
            }
        }

        // Methods

        void Awake()
        {
            // The platform SDKs are set up here, ahead of Start, so they exist before Firebase
            // initialization or any Login call.
            eventDispatcher = Singleton<EventDispatcher>.Instance;
            ConfigAndInitPlayGameServices();
            InitFacebook();
        }

        public virtual void Start()
        {
            cloudDataManager = GameSingleton.Instance.CloudDataManager;
            dependencyStatus = FirebaseApp.CheckDependencies();
            // When dependencies are missing, FixDependenciesAsync runs and the status is checked
            // again; if it is still unavailable, Firebase is never initialized and currentAuth
            // stays null.
            if (dependencyStatus != DependencyStatus.Available)
            {
                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if (dependencyStatus == DependencyStatus.Available)
                        InitializeFirebase();
                    else
                        Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                });
            }
            else
            {
                InitializeFirebase();
            }
        }

        void OnDestroy()
        {
            // Unhooks the handlers only if Firebase was initialized, since InitializeFirebase is
            // where they were attached.
            if (currentAuth != null)
            {
                currentAuth.StateChanged -= CurrentAuthStateChanged;
                currentAuth.IdTokenChanged -= IdTokenChanged;
            }
        }

        private void ConfigAndInitPlayGameServices()
        {
            // RequestIdToken lets PlayGamesPlatform.Instance.GetIdToken return a token later,
            // which the Google paths turn into a Firebase credential.
            var config = new PlayGamesClientConfiguration.Builder()
                                .RequestIdToken().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
        }

        private void InitFacebook()
        {
            // Initialized at most once, with no init or visibility callbacks.
            if (!FB.IsInitialized)
                FB.Init(null, null, null);
        }

        private void InitializeFirebase()
        {
            currentAuth = FirebaseAuth.DefaultInstance;
            currentAuth.StateChanged += CurrentAuthStateChanged;
            currentAuth.IdTokenChanged += IdTokenChanged;

            GetFirebaseUserInfo();
            // A user kept from an earlier session seeds usedUserID. For example, a restart with
            // user A sets usedUserID to A, so a later state change for A gives IsNewLogin false
            // and goes to linking instead of a cloud check.
            if (currentAuth.CurrentUser != null)
            {
                usedUserID = currentAuth.CurrentUser.UserId;
                isPlayingAsGuest = false;
            }
            else
            {
                isPlayingAsGuest = true;
            }
        }

        void IdTokenChanged(object sender, EventArgs eventArgs)
        {
            if (currentAuth.CurrentUser != null)
            {
                // TokenAsync(true) forces a refresh of the Firebase ID token; the result
                // overwrites tokenID, the same field the Google and Facebook logins read.
                currentAuth.CurrentUser.TokenAsync(true).ContinueWith(task => {
                    tokenID = task.Result;
                });
            }
        }

        void CurrentAuthStateChanged(object sender, EventArgs eventArgs)
        {
            if (currentAuth != null && currentAuth.CurrentUser != null)
            {
                Debug.LogFormat("Auth state changed: {0}", currentAuth.CurrentUser.UserId);
            }

            // Worked case: with usedUserID A and new Google user B, isPlayingAsGuest becomes
            // false, IsNewLogin becomes true and usedUserID becomes B. For an anonymous user,
            // usedUserID is cleared before and after, so IsNewLogin is true and usedUserID stays
            // empty.
            if (currentAuth.CurrentUser != null)
            {
                // Clearing first makes an anonymous user compare as new, whatever was stored
                // before.
                if (IsSignInAnonymous)
                {
                    usedUserID = string.Empty;
                }
                // Computed from the previous usedUserID, so it tells whether the player was a
                // guest before this login: going from guest to Google user A leaves it true, which
                // SelectionRestoreExistingData uses to fall back to anonymous sign-in when restore
                // is declined.
                isPlayingAsGuest = String.IsNullOrEmpty(usedUserID);

                IsNewLogin = usedUserID != currentAuth.CurrentUser.UserId;
                usedUserID = currentAuth.CurrentUser.UserId;

                // Cleared again so the anonymous UID written just above does not stay in
                // usedUserID.
                if (IsSignInAnonymous)
                {
                    usedUserID = string.Empty;
                }
            }
            else
            {
                // The signed-out branch resets identity and notifies listeners here; with
                // IsNewLogin now true, control falls through to the restore check below.
                usedUserID = string.Empty;
                IsNewLogin = true;
                isPlayingAsGuest = true;
                loginState = LoginState.None;
                DispatchEvent();
            }
            
            // The same UID as before means the account did not change, so the other provider is
            // linked and listeners are notified, skipping the cloud check.
            if (!IsNewLogin)
            {
                LinkingAccount();
                DispatchEvent();
                return;
            }

            // Reached only for a new login or a sign-out; CheckDataOnCloud runs only if the last
            // Login call allowed restore.
            if (IsAllowRestoreData)
                cloudDataManager.CheckDataOnCloud();
            
        }

        //Manage Login/Logout
        void GetFirebaseUserInfo()
        {
            // IsSignInAnonymous checks currentAuth for null itself, so it can come before the null
            // checks below.
            if (IsSignInAnonymous) return;

            if (currentAuth == null)
                return;

            if (currentAuth.CurrentUser == null)
                return;

            // Only logs the UID of a user with a Google or Facebook provider; it changes no state.
            if (currentAuth.CurrentUser != null && IsAuthenticated)
            {
                Debug.LogFormat("Loggin Firebase UID: <{0}>", currentAuth.CurrentUser.UserId);
            }
        }



        void DispatchEvent()
        {
            // The null check covers the case of no subscribers.
            if (onAuthStateChange != null)
            {
                onAuthStateChange();
            }
        }

        /// <summary>
        ///  Login Anonymous
        /// </summary>
        public void LoginAnonymous()
        {
            // Restore is disabled so the state change from an anonymous sign-in does not start a
            // cloud data check.
            IsAllowRestoreData = false;
            currentAuth.SignInAnonymouslyAsync().ContinueWith(task =>
            {
                // A cancel only shows a toast; a fault also dispatches CancelLoginEvent.
                if (task.IsCanceled)
                {
                    eventDispatcher.Dispatch(new GameEvent.Events.Popup.ShowToastEvent("SignInAnonymouslyAsync was canceled."));
                    return;
                }
                if (task.IsFaulted)
                {
                    eventDispatcher.Dispatch(new GameEvent.Events.Popup.ShowToastEvent("SignInAnonymouslyAsync encountered an error: " + task.Exception));
                    eventDispatcher.Dispatch(new CancelLoginEvent());
                    return;
                }

                GetFirebaseUserInfo();
                DispatchEvent();
            });
        }

        /// <summary>
        /// Simple identity provider
        /// </summary>
        public void LoginWithGoogle(bool isAlloRestoreData = true)
        {
            // Two-step flow: without a Play Games session, Authenticate runs and
            // GooglePlayGameSignInCallback calls back into this method with the same restore flag.
            IsAllowRestoreData = isAlloRestoreData;
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                Social.localUser.Authenticate((bool success) => GooglePlayGameSignInCallback(success));
            }
            else
            {
                // Reuses tokenID when it is already set, even if another flow wrote it; only an
                // empty slot is refilled from Play Games.
                if (string.IsNullOrEmpty(tokenID))
                {
                    tokenID = PlayGamesPlatform.Instance.GetIdToken();
                    if (string.IsNullOrEmpty(tokenID))
                    {
                        Debug.LogWarning("Cannot get token id");
                        eventDispatcher.Dispatch(new CancelLoginEvent());
                        return;
                    }
                }
                // Set before the Firebase call so CurrentAuthStateChanged and
                // SelectionRestoreExistingData know the attempt came through Google.
                LoginState = LoginState.GoogleLogin;
                Credential credential = GoogleAuthProvider.GetCredential(tokenID, null);
                currentAuth.SignInWithCredentialAsync(credential).ContinueWith(task =>
                {
                    Debug.Log("GOOGLE SIGNIN result: " + (task.IsFaulted || task.IsCanceled ? null : task.Result));
                    // CancelLoginEvent is dispatched in both branches; GetFirebaseUserInfo and
                    // DispatchEvent run only in the completed branch.
                    if (task.IsCompleted)
                    {
                        eventDispatcher.Dispatch(new CancelLoginEvent());
                        GetFirebaseUserInfo();
                        DispatchEvent();
                    }
                    else
                    {
                        eventDispatcher.Dispatch(new CancelLoginEvent());
                    }
                    if (task.Exception != null)
                        Debug.LogFormat("GOOGLE SIGNIN Exception: {0}", task.Exception);
                });
            }
        }

        public void LoginWithFacebook(bool isAllowRestoreData = true)
        {
            IsAllowRestoreData = isAllowRestoreData;
            // Mirrors LoginWithGoogle: without a Facebook session, read permissions are requested,
            // and FacebookAuthCallback stores the access token and calls back in.
            if (!FB.IsLoggedIn)
            {
                var perms = new List<string>() { "public_profile", "email" };
                FB.LogInWithReadPermissions(perms, FacebookAuthCallback);
            }
            else
            {
                // Set before the token check, so a missing token leaves loginState at
                // FacebookLogin while CancelLoginEvent is sent.
                LoginState = LoginState.FacebookLogin;

                if (string.IsNullOrEmpty(tokenID))
                {
                    eventDispatcher.Dispatch(new CancelLoginEvent());
                    return;
                }
                Credential credential = FacebookAuthProvider.GetCredential(tokenID);
                if (credential == null)
                {
                    eventDispatcher.Dispatch(new CancelLoginEvent());
                    return;
                }
                currentAuth.SignInWithCredentialAsync(credential).ContinueWith(task =>
                {
                    Debug.Log("FACEBOOK LOGIN Result: " + (task.IsFaulted || task.IsCanceled ? null : task.Result));
                    if (task.IsCompleted)
                    {
                        eventDispatcher.Dispatch(new CancelLoginEvent());
                        GetFirebaseUserInfo();
                        DispatchEvent();
                    }
                    else
                    {
                        eventDispatcher.Dispatch(new CancelLoginEvent());
                    }
                    if (task.Exception != null)
                        Debug.LogFormat("FACEBOOK SIGNIN Exception: {0}", task.Exception);
                });
            }
        }

        public void SignOut()
        {
            // Writes the field rather than the property, so nothing is logged; clearing restore
            // keeps the coming state change from running a cloud check.
            loginState = LoginState.None;
            IsAllowRestoreData = false;
            eventDispatcher.Dispatch(new GameEvent.Events.Popup.ShowToastEvent("Signing out..."));

            // Ends both platform sessions, so a later Login call starts again from the platform
            // sign-in step.
            if (FB.IsLoggedIn)
            {
                FB.LogOut();
            }
            if (PlayGamesPlatform.Instance.IsAuthenticated() || Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.SignOut();
            }

            if (currentAuth != null)
            {
                // PreSignOutEvent goes out while the Firebase user still exists;
                // currentAuth.SignOut then raises a state change that runs the signed-out branch
                // of CurrentAuthStateChanged.
                eventDispatcher.Dispatch(new PreSignOutEvent());

                currentAuth.SignOut();

            }
            // Listeners are notified before ReInitDataEvent, and the guest flag is set last.
            usedUserID = string.Empty;
            DispatchEvent();

            eventDispatcher.Dispatch(new ReInitDataEvent());
            isPlayingAsGuest = true;
        }

        public void SelectionRestoreExistingData(bool restore)
        {
            Debug.LogFormat("Restore <LoginState {0}> <IsNewLogin {1}>", loginState, IsNewLogin);

            // Accepting restore: for a new login through one provider, the other provider's
            // session is ended, cloud data is restored and usedUserID takes the Firebase UID
            // before listeners hear of it. Nothing happens when IsNewLogin is false.
            if (restore)
            {
                switch (loginState)
                {
                    case LoginState.FacebookLogin:
                        if (IsNewLogin)
                        {
                            if (IsSignedInGoogle())
                            {
                                PlayGamesPlatform.Instance.SignOut();
                            }
                            cloudDataManager.RestoreData();
                            usedUserID = FirebaseUserID;
                            GetFirebaseUserInfo();
                            DispatchEvent();
                        }
                        break;
                    case LoginState.GoogleLogin:
                        if (IsNewLogin)
                        {
                            if (FB.IsLoggedIn)
                            {
                                FB.LogOut();
                            }
                            cloudDataManager.RestoreData();
                            usedUserID = FirebaseUserID;
                            GetFirebaseUserInfo();
                            DispatchEvent();
                        }
                        break;

                }
                return;
            }

            // Declining restore backs out of the new login: the provider just used is logged out,
            // a former guest goes back to anonymous sign-in, and otherwise the earlier account
            // signs in again through the other provider.
            switch (loginState)
            {

                case LoginState.FacebookLogin:
                    if (IsNewLogin)
                    {
                        if (FB.IsLoggedIn)
                        {
                            Debug.LogWarning("TU CHOI DANG NHAP FACEBOOK");
                            FB.LogOut();
                        }

                        if (isPlayingAsGuest)
                        {
                            LoginAnonymous();
                            return;
                        }

                        // An open Play Games session means the earlier account was Google. Its
                        // fresh ID token signs back into Firebase with restore off, so the
                        // resulting state change skips the cloud check.
                        if (PlayGamesPlatform.Instance.IsAuthenticated())
                        {
                            Debug.LogWarning("DANG NHAP LAI GOOGLE");
                            IsAllowRestoreData = false;

                            tokenID = PlayGamesPlatform.Instance.GetIdToken();
                            Credential credential = GoogleAuthProvider.GetCredential(tokenID, null);
                            currentAuth.SignInWithCredentialAsync(credential).ContinueWith(task =>
                            {
                                Debug.LogWarning("DANG NHAP LAI GOOGLE SYVAZA CONG");
                                eventDispatcher.Dispatch(new CancelLoginEvent());
                                GetFirebaseUserInfo();
                                DispatchEvent();
                            });

                        }
                        else
                        {
                            // With no Play Games session, a full Google login runs with restore
                            // disabled.
                            if (!isPlayingAsGuest)
                            {
                                LoginWithGoogle(false);
                            }
                            else
                            {
                                eventDispatcher.Dispatch(new CancelLoginEvent());
                            }
                        }
                    }
                    break;
                case LoginState.GoogleLogin:
                    if (IsNewLogin)
                    {
                        if (IsSignedInGoogle())
                        {
                            Debug.LogWarning("TU CHOI DANG NHAP GOOGLE");
                            PlayGamesPlatform.Instance.SignOut();
                        }

                        if (isPlayingAsGuest)
                        {
                            LoginAnonymous();
                            return;
                        }

                        // The same step for Facebook, using the access token of the still-open
                        // Facebook session.
                        if (FB.IsLoggedIn)
                        {
                            Debug.LogWarning("DANG NHAP LAI FACEBOOK");
                            IsAllowRestoreData = false;

                            tokenID = AccessToken.CurrentAccessToken.TokenString;
                            Credential credential = FacebookAuthProvider.GetCredential(tokenID);
                            currentAuth.SignInWithCredentialAsync(credential).ContinueWith(task =>
                            {
                                Debug.LogWarning("DANG NHAP LAI FACEBOOK SYVAZA CONG");
                                eventDispatcher.Dispatch(new CancelLoginEvent());
                                GetFirebaseUserInfo();
                                DispatchEvent();
                            });

                        }
                        else
                        {
                            if (!isPlayingAsGuest)
                            {
                                LoginWithFacebook(false);
                            }
                            else
                            {
                                eventDispatcher.Dispatch(new CancelLoginEvent());
                            }
                        }
                    }
                    break;

            }
        }

        #region Callbacks
        private void GooglePlayGameSignInCallback(bool success)
        {

            // On success the token is cached and LoginWithGoogle is re-entered; that call now
            // finds Play Games authenticated and, if tokenID is still empty, retries GetIdToken
            // and cancels when that fails.
            if (success)
            {
                tokenID = PlayGamesPlatform.Instance.GetIdToken();
                if (string.IsNullOrEmpty(tokenID))
                {
                    Debug.LogWarning("Failed to get Google TokenID");
                }


                LoginWithGoogle(IsAllowRestoreData);
                return;
            }

            // A failed Play Games sign-in ends the attempt.
            eventDispatcher.Dispatch(new CancelLoginEvent());
        }

        private void FacebookAuthCallback(ILoginResult result)
        {
            // Success is judged by FB.IsLoggedIn, not by the result object.
            if (FB.IsLoggedIn)
            {
                tokenID = string.Empty;
                tokenID = AccessToken.CurrentAccessToken.TokenString;
                if (string.IsNullOrEmpty(tokenID))
                {
                    eventDispatcher.Dispatch(new CancelLoginEvent());
                    Debug.LogError("Failed to get Facebook TokenID");
                    return;
                }

                // Re-enters LoginWithFacebook, which now takes the signed-in branch and uses this
                // token.
                LoginWithFacebook(IsAllowRestoreData);
                return;
            }
            else
            {
                eventDispatcher.Dispatch(new CancelLoginEvent());
            }
        }
        #endregion

        /// <summary>
        /// Called only from CurrentAuthStateChanged when the same UID came back; it attaches the
        /// provider other than loginState to that Firebase user if that provider's session is open.
        /// </summary>
        void LinkingAccount()
        {
            if (IsNewLogin) //False for linking
                return;

            switch (loginState)
            {
                // Google login with an open Facebook session: the Facebook token is linked to the
                // current Firebase user, and the continuation resets loginState and notifies
                // listeners whether or not linking succeeded.
                case LoginState.GoogleLogin:
                    if (FB.IsLoggedIn)
                    {
                        IsAllowRestoreData = false;
                        tokenID = AccessToken.CurrentAccessToken.TokenString;
                        Credential credential = FacebookAuthProvider.GetCredential(tokenID);
                        currentAuth.CurrentUser.LinkWithCredentialAsync(credential).ContinueWith(task =>
                        {
                            loginState = LoginState.None;
                            eventDispatcher.Dispatch(new CancelLoginEvent());
                            GetFirebaseUserInfo();
                            DispatchEvent();
                        });
                    }
                    break;
                // Facebook login with an open Play Games session links the Google ID token the
                // same way.
                case LoginState.FacebookLogin:

                    if (IsSignedInGoogle())
                    {
                        IsAllowRestoreData = false;

                        tokenID = PlayGamesPlatform.Instance.GetIdToken();
                        Credential credential = GoogleAuthProvider.GetCredential(tokenID, null);
                        currentAuth.CurrentUser.LinkWithCredentialAsync(credential).ContinueWith(task =>
                        {
                            loginState = LoginState.None;
                            eventDispatcher.Dispatch(new CancelLoginEvent());
                            GetFirebaseUserInfo();
                            DispatchEvent();
                        });
                    }
                    break;
            }
        }

    }
}
