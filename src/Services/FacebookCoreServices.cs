/*
 * Defines the JSON shapes that Facebook SDK replies are deserialized into and the message types
 * sent over the UniRx MessageBroker. It also defines FacebookManager, which turns those messages
 * into rewards. FacebookManager finds an IFbFunction on its own GameObject, initializes it in
 * Awake, and forwards button actions such as login, invite, share and opening the page or group.
 * Results come back asynchronously as FbInviteCallBack, FbCheckLikeResult and FbShareResult, and
 * are received only between OnEnable and OnDisable. PlayerManager resource values gate the
 * rewards: the share reward depends on FBShareRewardClaim, and the like and join rewards on their
 * own values being zero.
 */
using System.Collections.Generic;
using Assets.Scripts.Platforms.Publish.Facebook;
using Common.Utilities;
using GameConfigs;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Common;
using MainMenu;
using PlayerData;
using Scene_Main_Menu.Special_Shop.Data;
using UniRx;
using UnityEngine;

namespace Services
{

    /// <summary>
    /// Field names match the JSON keys, so renaming one breaks deserialization of the reply.
    /// </summary>
    public class FBInviteResponse
    {
        public bool isComplete;

        public string callback_id;
    }

    public class PageInfo
    {
        public string name;
        public string id;
        public string created_time;
    }

    public class Cursors
    {
        public string before;
        public string after;
    }

    public class Paging
    {
        public Cursors cursors;
        public string next;
        public string previous;
    }

    /// <summary>
    /// Reply of me/likes/{id}; a null or empty data list is treated as not liked.
    /// </summary>
    public class LikeResponse
    {
        public List<PageInfo> data;
        public Paging paging;
    }

    public class PermissionStatus
    {
        public string permission;
        public string status;
    }

    /// <summary>
    /// Reply of me/permissions, one entry per permission with its status string.
    /// </summary>
    public class FacebookPermissionResponse
    {
        public List<PermissionStatus> data;
    }

    /// <summary>
    /// to holds all recipient ids as one comma-separated string, which the invite callback splits.
    /// </summary>
    public class AppRequestRespose
    {
        public string to;
        public string request;
        public string callback_id;
    }

    /// <summary>
    /// Carries how many not-yet-known friends were invited; zero triggers no reward.
    /// </summary>
    public class FbInviteCallBack
    {
        public int numberPlayerInvited;
        public FbInviteCallBack (int numberPlayerInvited)
        {
            this.numberPlayerInvited = numberPlayerInvited;
        }
    }

    /// <summary>
    /// type tells which resource the like check refers to, FBLikePage or FBGroupLikePage.
    /// </summary>
    public class FbCheckLikeResult
    {
        public PlayerResourceType type;
        public FbCheckLikeResult (PlayerResourceType type)
        {
            this.type = type;
        }
    }

    public class FbShareResult
    {
        public FbShareResult () { }
    }

    public class FacebookManager : MonoBehaviour
    {
        [Space (10)]
        [SerializeField] private string contentShareURL, pictureURL, applinkURL;
        [SerializeField] private string fanpageURL;
        [SerializeField] private string groupURL;
        [SerializeField] private string pageId, groupId;
        /// <summary>
        /// Looked up on the same GameObject in Awake; every action checks it for null, so without
        /// an implementation the buttons do nothing.
        /// </summary>
        private IFbFunction fbFunction;
        private PlayerManager playerManager;
        /// <summary>
        /// Holds the three MessageBroker subscriptions made in OnEnable; Clear in OnDisable
        /// disposes them but leaves the container reusable for the next OnEnable.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable ();
        /// <summary>
        /// Set by OpenFanpage and OpenGroupFb and read in OnApplicationPause; nothing in this class
        /// resets them.
        /// </summary>
        bool btnOpenFanpageClicked = false;
        bool btnOpenGroupClicked = false;
        /// <summary>
        /// Init runs once per component here, before OnEnable starts the like checks.
        /// </summary>
        void Awake ()
        {
            fbFunction = GetComponent<IFbFunction> ();
            playerManager = Singleton<PlayerManager>.Instance;
            if (fbFunction != null)
            {
                fbFunction.Init ();
            }
        }

        /// <summary>
        /// Each enable registers Close for back presses, re-runs the like checks only for rewards
        /// whose value is still zero, and resubscribes, because OnDisable removed the previous
        /// subscriptions.
        /// </summary>
        void OnEnable ()
        {
            ApplicationHandler.AddBackPressListenner (Close, gameObject);

            if (fbFunction != null)
            {
                if (playerManager.GetValue (PlayerResourceType.FBLikePage) == 0)
                {
                    fbFunction.CheckUserLikePage (pageId);
                }
                if (playerManager.GetValue (PlayerResourceType.FBGroupLikePage) == 0)
                {
                    fbFunction.CheckUserLikeGroup (groupId);
                }
                else
                {
                    Debug.Log ("Da like page");
                }
            }

            MessageBroker.Default.Receive<FbInviteCallBack> ().Subscribe (HandleInviteCallback).AddTo (disposable);
            MessageBroker.Default.Receive<FbCheckLikeResult> ().Subscribe (HandleUserLikePage).AddTo (disposable);
            MessageBroker.Default.Receive<FbShareResult> ().Subscribe (HandleSharePost).AddTo (disposable);
        }

        void OnDisable ()
        {
            disposable.Clear ();
        }

        /// <summary>
        /// Sets FBShareRewardClaim to 1 before the gold call, so any later FbShareResult returns
        /// early; the gold amount is the configured SharePost value.
        /// </summary>
        private void HandleSharePost (FbShareResult fbShareResult)
        {
            if (playerManager.GetValue (PlayerResourceType.FBShareRewardClaim) != 0)
            {
                return;
            }
            playerManager.SetResourceValue (PlayerResourceType.FBShareRewardClaim, 1);
            playerManager.ConsumeResourceValue (PlayerResourceType.Gold, Singleton<GameConfigManager>.Instance.GetValue ().SharePost, true);
            // get gold
        }

        /// <summary>
        /// Each branch needs both the matching type and a zero resource value. A page result shows
        /// the popup and passes the LikePage gold amount, and a group result uses JoinGroup
        /// instead. The final call runs for every result, whichever branch matched.
        /// </summary>
        void HandleUserLikePage (FbCheckLikeResult fbCheckLikeResult)
        {
            if (fbCheckLikeResult.type == PlayerResourceType.FBLikePage && playerManager.GetValue (PlayerResourceType.FBLikePage) == 0)
            {
                MessageBroker.Default.Publish (new OpenPopupShowRewardV1Event (new ItemIdWithvalue() {ItemId = 195, ItemValue = Singleton<GameConfigManager>.Instance.GetValue ().LikePage}));
                playerManager.ConsumeResourceValue (PlayerResourceType.Gold, Singleton<GameConfigManager>.Instance.GetValue ().LikePage, true);
            }

            if (fbCheckLikeResult.type == PlayerResourceType.FBGroupLikePage && playerManager.GetValue (PlayerResourceType.FBGroupLikePage) == 0)
            {
                MessageBroker.Default.Publish (new OpenPopupShowRewardV1Event (new ItemIdWithvalue() {ItemId = 195, ItemValue = Singleton<GameConfigManager>.Instance.GetValue ().JoinGroup}));
                playerManager.ConsumeResourceValue (PlayerResourceType.Gold, Singleton<GameConfigManager>.Instance.GetValue ().JoinGroup, true);
            }

            playerManager.ConsumeResourceValue (fbCheckLikeResult.type, 1, true);
        }

        /// <summary>
        /// For n newly invited friends with n &gt; 0, passes n as the Gem amount and as the
        /// FBInviteRewardClaim amount and shows a popup with n; for example FbInviteCallBack(3)
        /// uses 3 in all three calls, while 0 does nothing.
        /// </summary>
        void HandleInviteCallback (FbInviteCallBack fbInviteCallBack)
        {
            int inviteRewardClaimed = playerManager.GetValue (PlayerResourceType.FBInviteRewardClaim);
            int numberPLayerINvited = fbInviteCallBack.numberPlayerInvited;
            if (numberPLayerINvited > 0)
            {
                playerManager.ConsumeResourceValue (PlayerResourceType.Gem, numberPLayerINvited, true);
                playerManager.ConsumeResourceValue (PlayerResourceType.FBInviteRewardClaim, fbInviteCallBack.numberPlayerInvited, true);
                MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event (new ItemIdWithvalue() {ItemId = 196, ItemValue = numberPLayerINvited}));
            }

        }

        /// <summary>
        /// On resume (isPause false), any reward whose value is still zero is checked again. If its
        /// button was pressed before leaving the app, FbCheckLikeResult is published at once
        /// without waiting for the Graph reply, and the Graph check is re-sent as well.
        /// </summary>
        void OnApplicationPause (bool isPause)
        {
            if (fbFunction == null)
            {
                return;
            }

            if (!isPause && playerManager.GetValue (PlayerResourceType.FBLikePage) == 0)
            {
                if (btnOpenFanpageClicked)
                {
                    MessageBroker.Default.Publish (new FbCheckLikeResult (PlayerResourceType.FBLikePage));
                }
                fbFunction.CheckUserLikePage (pageId);
            }

            if (!isPause && playerManager.GetValue (PlayerResourceType.FBGroupLikePage) == 0)
            {
                if (btnOpenGroupClicked)
                {
                    MessageBroker.Default.Publish (new FbCheckLikeResult (PlayerResourceType.FBGroupLikePage));
                }
                fbFunction.CheckUserLikeGroup (groupId);
            }
        }

        public void Login ()
        {
            if (fbFunction != null)
            {
                fbFunction.Login ();
            }
        }

        public void InviteFriend ()
        {
            if (fbFunction != null)
            {
                fbFunction.InviteFriend (applinkURL, pictureURL);
            }
        }

        /// <summary>
        /// Records the click so the next resume publishes the page result; see OnApplicationPause.
        /// </summary>
        public void OpenFanpage ()
        {
            btnOpenFanpageClicked = true;
            if (fbFunction != null)
            {
                fbFunction.OpenPage (fanpageURL);
            }
        }

        public void OpenGroupFb ()
        {
            btnOpenGroupClicked = true;
            if (fbFunction != null)
            {
                fbFunction.OpenPage (groupURL);
            }
        }

        public void Share ()
        {
            if (fbFunction != null)
            {
                fbFunction.ShareLink (contentShareURL, pictureURL);
            }
        }

        /// <summary>
        /// Hides this panel through the cover event; OnEnable also registers it as the back-press
        /// handler.
        /// </summary>
        public void Close ()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent (transform.rectTransform (), false);
        }
    }
}
