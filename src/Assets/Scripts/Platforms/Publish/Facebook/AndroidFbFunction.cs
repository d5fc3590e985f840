/*
 * Wraps the Facebook Unity SDK behind IFbFunction. It handles initialization, read-permission
 * login, friend app requests, link sharing and a Graph API check of whether the user likes a page.
 * Results never return to the caller. The SDK callbacks turn them into UniRx MessageBroker
 * messages (FbInviteCallBack, FbShareResult, FbCheckLikeResult) or sign-in toasts, and
 * FacebookManager subscribes to those messages. CheckUserLikePage stores the requested page id in
 * a field, and the asynchronous reply handler compares against that field, so the field is what
 * ties the request to its answer.
 */
using System.Collections.Generic;
using Facebook.Unity;
using GameEvent;
using GameEvent.Events.Popup;
using MainMenu;
using Newtonsoft.Json;
using PlayerData;
using Services;
using Tutorial;
using UnityEngine;
using UniRx;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Common.Utilities;
using UnityEngine.SceneManagement;
using Scene_Main_Menu.Special_Shop.Data;
using GameConfigs;
using GameEvent.Events;
using System;

namespace Assets.Scripts.Platforms.Publish.Facebook
{
    public class AndroidFbFunction : MonoBehaviour, IFbFunction
    {
        /// <summary>
        /// Set from the current access token after a successful login; an empty or null token is
        /// only logged as a warning.
        /// </summary>
        string tokenID;
        /// <summary>
        /// Remembered by CheckUserLikePage so OnResponseCheckUserLikePage can compare the first
        /// liked entry with it.
        /// </summary>
        string fanpageid;
        string groupId;
        string applinkURL;
        string photoURL;
        private static InitDelegate awa;
        private List<Action> pendingAction;

        public void Login ()
        {
            LoginWithFacebook ();
        }

        /// <summary>
        /// Returns without opening the URL when the connection check fails.
        /// </summary>
        public void OpenPage (string fanpageURL)
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable (true))
            {
                return;
            }
            Application.OpenURL (fanpageURL);
        }

        /// <summary>
        /// FindObjectOfType searches the loaded scene on every call; the settings panel opens only
        /// if one is found, then the reward panel is closed.
        /// </summary>
        public void OpenSettingPanel ()
        {
            SettingPanelUIHandler settingPanelUIHandler = FindObjectOfType<SettingPanelUIHandler> ();
            if (settingPanelUIHandler != null)
            {
                settingPanelUIHandler.OpenPanel ();
            }
            RewardPanelController rewardPanelController = FindObjectOfType<RewardPanelController> ();
            rewardPanelController.CloseRewardPanel ();
        }

        /// <summary>
        /// When the SDK is already initialized it only reports an app activation; otherwise
        /// FB.ActivateApp is passed as the init callback so activation runs once initialization
        /// finishes.
        /// </summary>
        public void Init ()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp ();
            }
            else
            {
                FB.Init (FB.ActivateApp);
            }
        }

        public bool IsLoggined ()
        {
            return FB.IsLoggedIn;
        }

        /// <summary>
        /// Requests only public_profile and email, and does nothing when a session already exists,
        /// which is why the call from FacebookAuthCallback ends here.
        /// </summary>
        public void LoginWithFacebook ()
        {
            if (!FB.IsLoggedIn)
            {
                var perms = new List<string> () {
                    "public_profile",
                    "email"
                };
                FB.LogInWithReadPermissions (perms, FacebookAuthCallback);
            }
        }

        /// <summary>
        /// Publish permissions are requested only on an existing session; without one it falls back
        /// to the read-permission login, so a second call is needed after logging in to reach the
        /// publish request.
        /// </summary>
        public void LoginWithPublishPer ()
        {
            if (FB.IsInitialized && FB.IsLoggedIn)
            {
                var perms = new List<string> () {
                    "publish_actions",
                    "user_likes"
                };
                FB.LogInWithPublishPermissions (perms, FacebookAuthCallback);
            }
            else
            {
                LoginWithFacebook ();
            }
        }

        /// <summary>
        /// Does nothing before init or login; otherwise the granted-permission list arrives later
        /// in HandleResponseCheckPermissionGranted.
        /// </summary>
        public void CheckPublishPerGranted ()
        {
            if (FB.IsInitialized && FB.IsLoggedIn)
            {
                FB.API ("me/permissions", HttpMethod.GET, HandleResponseCheckPermissionGranted);
            }
        }
        
        /// <summary>
        /// Scans every permission entry for publish_actions and user_likes whose status string is
        /// exactly granted.
        /// </summary>
        private void HandleResponseCheckPermissionGranted (IGraphResult result)
        {
            var response = JsonConvert.DeserializeObject<FacebookPermissionResponse> (result.RawResult);
            bool isGranted = false;
            bool userLikeisGranted = false;
            foreach (var permission in response.data)
            {
                if (permission.permission == "publish_actions" && permission.status == "granted")
                {
                    isGranted = true;
                }
                if (permission.permission == "user_likes" && permission.status == "granted")
                {
                    userLikeisGranted = true;
                }
            }
            if (userLikeisGranted && isGranted)
            {
                return;
            }
        }

        /// <summary>
        /// Opens the app request dialog with a fixed message and title, routing the result to
        /// Callback; without a session it shows the sign-in toast instead.
        /// </summary>
        public void InviteFriend (string applinkURL, string photoURL)
        {
            if (FB.IsLoggedIn)
            {
                FB.AppRequest ("Play game with me", null, null, null, null, "Play with me", "God of era", Callback);
            }
            else
            {
                EventDispatcherPortal.Dispatch (new ShowToastEvent ("Please go to Setting and Sign in Facebook"));
            }
        }

        /// <summary>
        /// A null result, a null parsed response or an empty to field publishes nothing.
        /// </summary>
        void Callback (IAppRequestResult result)
        {
            if (result != null)
            {
                Debug.Log (result.RawResult);
                var response = JsonConvert.DeserializeObject<AppRequestRespose> (result.RawResult);
                if (response == null || string.IsNullOrEmpty (response.to))
                {
                    return;
                }

                // Only ids not already stored in PlayerManager are counted and stored, so
                // re-inviting a friend earns nothing; for example to = "a,b,c" with b already
                // stored publishes FbInviteCallBack(2).
                string[] ids = response.to.Split (',');
                PlayerManager playerManager = Singleton<PlayerManager>.Instance;

                int numberPlayerInvited = 0;
                foreach (string to in ids)
                {
                    if (!playerManager.IsContainFbId (to))
                    {
                        numberPlayerInvited++;
                        playerManager.AddFbId (to);
                    }
                }
                MessageBroker.Default.Publish (new FbInviteCallBack (numberPlayerInvited));
            }
        }

        /// <summary>
        /// Logs every result entry, then publishes callback_id parsed as the invite count;
        /// int.Parse throws if callback_id is not numeric or is null.
        /// </summary>
        void InviteCallback (IAppInviteResult result)
        {
            foreach (var dict in result.ResultDictionary)
            {
                Debug.Log (dict.Key + ": " + dict.Value);
            }
            Debug.Log (result.RawResult);
            var response = JsonConvert.DeserializeObject<FBInviteResponse> (result.RawResult);
            Debug.Log (response.isComplete + ", " + response.callback_id);
            MessageBroker.Default.Publish (new FbInviteCallBack (int.Parse (response.callback_id)));
        }

        /// <summary>
        /// Handles both read and publish logins. On success it caches the token and calls
        /// LoginWithFacebook, which returns at once because a session now exists; on failure it
        /// shows the sign-in toast.
        /// </summary>
        void FacebookAuthCallback (ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                // Signed in
                Debug.Log ("Facebook logged in Successfully");
                tokenID = AccessToken.CurrentAccessToken.TokenString;
                if (string.IsNullOrEmpty (tokenID))
                {
                    Debug.LogWarning ("Failed to get Facebook TokenID");
                }
                else
                {
                    Debug.Log ("Logged in Facebook.");
                }
                LoginWithFacebook ();
            }
            else
            {
                EventDispatcherPortal.Dispatch (new ShowToastEvent ("Please go to Setting and Sign in Facebook"));
            }
        }

        /// <summary>
        /// Both strings become System.Uri objects, so a malformed shareUrl or photoURl throws
        /// UriFormatException before any dialog opens; AUTOMATIC mode is set before each share.
        /// </summary>
        public void ShareLink (string shareUrl, string photoURl)
        {
            if (FB.IsLoggedIn)
            {
                FB.Mobile.ShareDialogMode = ShareDialogMode.AUTOMATIC;
                FB.ShareLink (new System.Uri (shareUrl), string.Empty, string.Empty,
                    new System.Uri (photoURl), ShareCallback);
            }
            else
            {
                EventDispatcherPortal.Dispatch (new ShowToastEvent ("Please go to Setting and Sign in Facebook"));
            }
        }

        /// <summary>
        /// Cancelled or errored shares are only logged, while a success with or without a post id
        /// publishes the same FbShareResult, so the reward does not depend on receiving a post id.
        /// </summary>
        void ShareCallback (IShareResult result)
        {
            if (result.Cancelled || !String.IsNullOrEmpty (result.Error))
            {
                Debug.Log ("ShareLink Error: " + result.Error);
            }
            else if (!String.IsNullOrEmpty (result.PostId))
            {
                // Print post identifier of the shared content
                Debug.Log ("PostId" + result.PostId);
                MessageBroker.Default.Publish (new FbShareResult ());
            }
            else
            {
                // Share succeeded without postID
                Debug.Log ("ShareLink succeeded without postID!");
                MessageBroker.Default.Publish (new FbShareResult ());
            }
        }

        /// <summary>
        /// The id is stored even before init, when no request is sent, so a later reply always
        /// compares against the most recent id.
        /// </summary>
        public void CheckUserLikePage (string pageid)
        {
            fanpageid = pageid;
            if (FB.IsInitialized)
            {
                FB.API ("me/likes/" + pageid, HttpMethod.GET, OnResponseCheckUserLikePage);
            }
        }
        public void CheckUserLikeGroup (string pageid)
        {
        }

        /// <summary>
        /// A missing or empty data list counts as not liked and publishes nothing; only the first
        /// entry is compared, and a match with the stored page id publishes FbCheckLikeResult for
        /// FBLikePage.
        /// </summary>
        void OnResponseCheckUserLikePage (IGraphResult result)
        {
            LikeResponse response = JsonConvert.DeserializeObject<LikeResponse> (result.RawResult);
            
            if (response.data == null || response.data.Count == 0)
            {
                return;
            }

            if (response.data[0].id == fanpageid)
            {
                MessageBroker.Default.Publish (new FbCheckLikeResult (PlayerResourceType.FBLikePage));
            }
            else if (response.data[0].id == groupId)
            {
                
            }
        }
    }
}
