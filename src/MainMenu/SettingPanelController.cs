/*
 * Drives the main-menu settings panel: the four setting toggles, account login and sign-out, cloud
 * backup and restore, the feedback mail, and the language and avatar shortcuts. Global events and
 * auth and cloud callbacks are subscribed in Awake, Start and OnEnable, and they refresh the
 * player name, the avatar and which buttons are usable. Long operations show a please-wait panel
 * with a 10-second timer, and each completion handler cancels that timer. If the timer fires, the
 * panel closes with an error toast. Sub-panels open with SetActive and register a back-press close
 * action with ApplicationHandler.
 */
using System;
using Common.Utilities;
using CommonComponents.Managers;
using GameEvent.Events.Popup;
using Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace MainMenu
{
    public class SettingPanelController : MonoBehaviour
    {
        [SerializeField]
        private Image languageIcon;
        [SerializeField]
        private Text txtVersion;
        [SerializeField]
        private ToggleSettingHandler soundToggle;
        [SerializeField]
        private ToggleSettingHandler musicToggle;
        [SerializeField]
        private ToggleSettingHandler vibrateToggle;
        [SerializeField]
        private ToggleSettingHandler notificationToggle;
        [SerializeField]
        private GameObject buttonGiftCode;
        /// <summary>
        /// Set in Awake and used for every dispatch. OnDestroy unsubscribes only when it is
        /// non-null.
        /// </summary>
        private GameEvent.EventDispatcher eventDispatcher;
        private bool isSetUpLanguage;
        /// <summary>
        /// Filled through AddCloseSettingListener. CloseRewardPanel invokes these listeners and
        /// then clears them, so each one runs for a single close only.
        /// </summary>
        private UnityEvent onCloseSettingEvent = new UnityEvent();
        /// <summary>
        /// Seconds passed to MonoBehaviour.Invoke before RequestTimeOut fires after
        /// EnablePleaseWaitPanel.
        /// </summary>
        private float syncTimeOut = 10f;

        private GameSingleton gameSingleton;
        private AuthenticationManager authenticationManager;
        private CloudDataManager cloudDataManager;

        // [START DEFINITION]
        [SerializeField]
        private Text txtPlayerName;
        [SerializeField]
        private Image playerAvatar;
        [SerializeField]
        private GameObject pleaseWaitPanel;
        [SerializeField]
        private GameObject panelPolicy;
        [SerializeField]
        private GameObject panelFeedback;
        [SerializeField]
        private GameObject panelShowID;
        [SerializeField]
        private GameObject panelConfirmSignOut;
        [SerializeField]
        private GameObject panelAskIfRestoreExistingData;
        [SerializeField]
        private GameObject panelConfirmManualRestore;
        [SerializeField]
        private GameObject panelConfirmManualBackup;
        [SerializeField]
        private InputField feedbackContent;
        [SerializeField]
        private CanvasGroup cgButtonRestore;
        [SerializeField]
        private CanvasGroup cgButtonBackup;
        [SerializeField]
        private CanvasGroup cgButtonSignOut;
        [SerializeField]
        private CanvasGroup cgButtonGoogle;
        [SerializeField]
        private CanvasGroup cgButtonFacebook;
        [SerializeField]
        private GameObject buttonNotifyBackup;
        [SerializeField]
        private GameObject panelNotifyBackup;
        //[END]
        protected virtual void Awake()
        {
            // The dispatcher is assigned first because the toggle handlers registered next
            // dispatch through it.
            eventDispatcher = Singleton<GameEvent.EventDispatcher>.Instance;
            SetUpToggleState();
            eventDispatcher.AddListener<CloudDataRestoredEvent>(HandleOnCloudDataRestore);
            eventDispatcher.AddListener<ReInitDataEvent>(HandleOnReInitDataEvent);
            eventDispatcher.AddListener<LinkingAccountEvent>(HandleOnLinkingAccountEvent);
            eventDispatcher.AddListener<CancelLoginEvent>(HandleOnCancelLogin);
            eventDispatcher.AddListener<AskIfRestoreExistingData>(HandleOnAskRestoreExistingData);
            eventDispatcher.AddListener<ChangeLanguageEvent>(HandleOnChangeLanguage);

            // gameSingleton must be set before the language-icon call below and before OnEnable,
            // which subscribes through it. Unity runs Awake before OnEnable on the same object.
            gameSingleton = GameSingleton.Instance;
            authenticationManager = gameSingleton.AuthenticationManager;
            cloudDataManager = gameSingleton.CloudDataManager;
            // The handler ignores its event argument and reads the icon from gameSingleton, so the
            // icon shown is whatever GetCurrentLanguageIcon returns.
            HandleOnChangeLanguage(new ChangeLanguageEvent(Language.ENG)); // Load default language
            buttonGiftCode.SetActive(true);
        }
        void Start()
        {
            // Subscribed once here and removed only in OnDestroy, so auth changes keep refreshing
            // the panel even while it is inactive.
            authenticationManager.onAuthStateChange += AuthenticationManager_onAuthStateChange;
            // Init player info
            DisplayPlayerInfo();
        }
        private void OnEnable()
        {
            // Paired with the removal in OnDisable, so profile and avatar refreshes arrive only
            // while the panel is enabled.
            gameSingleton.CloudDataManager.onClientRequestCompleted += OnClientRequestCompleted;
            // A back press on this object closes the whole settings panel through
            // CloseRewardPanel.
            ApplicationHandler.AddBackPressListenner(CloseRewardPanel, gameObject);
        }

        private void OnDisable()
        {
            gameSingleton.CloudDataManager.onClientRequestCompleted -= OnClientRequestCompleted;
            // CancelInvoke with no name stops any pending RequestTimeOut, so a hidden panel never
            // shows the timeout toast.
            CancelInvoke();
            DisablePleaseWaitPanel(showErrorMessage: false);
        }
        private void HandleOnChangeLanguage(ChangeLanguageEvent @event)
        {
            languageIcon.sprite = gameSingleton.GetCurrentLanguageIcon();
        }

        /// <summary>
        /// isSuccess is not read. A completed LoadUserProfile refreshes all player info,
        /// UpdateUserAvatar refreshes only the avatar, and other requests are ignored.
        /// </summary>
        private void OnClientRequestCompleted(ClientRequest request, bool isSuccess)
        {
            switch (request)
            {
                case ClientRequest.LoadUserProfile:
                    {
                        DisplayPlayerInfo();
                        break;
                    }
                case ClientRequest.UpdateUserAvatar:
                    {
                        DisplayPlayerAvatar();
                        break;
                    }
            }
        }

        /// <summary>
        /// The wait panel is opened only for a new login that may restore data, and only while this
        /// object is active. In that case the restore-question or restore-result handlers close it
        /// later. Every other auth change closes it without a toast.
        /// </summary>
        private void AuthenticationManager_onAuthStateChange()
        {
            DisplayPlayerInfo();
            if (authenticationManager.IsNewLogin && authenticationManager.IsAllowRestoreData)
            {
                if (gameObject.activeSelf)
                {
                    EnablePleaseWaitPanel();
                }
            }
            else
            {
                DisablePleaseWaitPanel(showErrorMessage: false);
            }
        }

        private void OnDestroy()
        {
            // The auth-state unsubscription also sits inside this check, so it is skipped if Awake
            // never set the dispatcher.
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<CloudDataRestoredEvent>(HandleOnCloudDataRestore);
                eventDispatcher.RemoveListener<ReInitDataEvent>(HandleOnReInitDataEvent);
                eventDispatcher.RemoveListener<LinkingAccountEvent>(HandleOnLinkingAccountEvent);
                eventDispatcher.RemoveListener<CancelLoginEvent>(HandleOnCancelLogin);
                eventDispatcher.RemoveListener<AskIfRestoreExistingData>(HandleOnAskRestoreExistingData);
                gameSingleton.AuthenticationManager.onAuthStateChange -= AuthenticationManager_onAuthStateChange;
                eventDispatcher.RemoveListener<ChangeLanguageEvent>(HandleOnChangeLanguage);
            }
        }

        /// <summary>
        /// Ends the wait started by a restore and reports the result as a localized toast looked up
        /// through GameSettingManager.GetString.
        /// </summary>
        private void HandleOnCloudDataRestore(CloudDataRestoredEvent @event)
        {
            DisablePleaseWaitPanel(showErrorMessage: false);
            if (@event.isSucceed)
            {
                eventDispatcher.Dispatch(new ShowToastEvent(GameSettingManager.GetString("SuccessRestoreData")));
            }
            else
            {
                eventDispatcher.Dispatch(new ShowToastEvent(GameSettingManager.GetString("FailToRestoreData")));
            }
        }

        private void HandleOnReInitDataEvent(ReInitDataEvent @event)
        {
            // Outside the Home scene the settings panel closes and Home is loaded. Inside Home
            // this handler does nothing.
            if (SceneManager.GetActiveScene().name != "Home")
            {
                CloseRewardPanel();
                StackSceneManager.Instance.LoadScene("Home", false, true, null, 0f);
            }
        }
        private void HandleOnLinkingAccountEvent(LinkingAccountEvent @event)
        {
            DisablePleaseWaitPanel(showErrorMessage: false);
            DisplayPlayerInfo();
        }
        private void HandleOnCancelLogin(CancelLoginEvent @event)
        {
            DisablePleaseWaitPanel(showErrorMessage: false);
            DisplayPlayerInfo();
        }
        private void HandleOnAskRestoreExistingData(AskIfRestoreExistingData @event)
        {
            // The wait panel closes either way, but the ask panel opens only when this object is
            // active.
            DisablePleaseWaitPanel(showErrorMessage: false);
            if (gameObject.activeSelf)
            {
                OpenPanelAskIfRestoreData();
            }
        }


        private void SetUpToggleState()
        {
            // Each toggle shows the stored setting and receives a handler that dispatches a
            // ToggleGameSettingEvent with its own ToggleSettingID.
            soundToggle.SetToggleState(GameSettingManager.isSoundOn, HandleOnSoundToggleChange);
            musicToggle.SetToggleState(GameSettingManager.isMusicOn, HandleOnMusicToggleChange);
            vibrateToggle.SetToggleState(GameSettingManager.isVibrateOn, HandleOnVibrateToggleChange);
            notificationToggle.SetToggleState(GameSettingManager.isNotificationOn, HandleOnNotificationToggleChange);
            isSetUpLanguage = true;
        }

        private void HandleOnSoundToggleChange()
        {
            eventDispatcher.Dispatch<ToggleGameSettingEvent>(new ToggleGameSettingEvent(ToggleSettingID.Sound));
        }
        private void HandleOnMusicToggleChange()
        {
            eventDispatcher.Dispatch<ToggleGameSettingEvent>(new ToggleGameSettingEvent(ToggleSettingID.Music));
        }
        private void HandleOnVibrateToggleChange()
        {
            eventDispatcher.Dispatch<ToggleGameSettingEvent>(new ToggleGameSettingEvent(ToggleSettingID.Vibration));
        }
        private void HandleOnNotificationToggleChange()
        {
            eventDispatcher.Dispatch<ToggleGameSettingEvent>(new ToggleGameSettingEvent(ToggleSettingID.Notification));
        }
        public void AddCloseSettingListener(UnityAction listener)
        {
            onCloseSettingEvent.AddListener(listener);
        }
        public void CloseRewardPanel()
        {
            // The panel is hidden behind the cover first. The close listeners then run,
            // PanelHolderManager closes the panel, and a ToggleSettingID.None event follows last.
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), isShow: false, isAffectToMainMenu: true, 230f));
            if (onCloseSettingEvent != null)
            {

                onCloseSettingEvent.Invoke();
                // Clearing after Invoke makes each listener one-shot, so callers must register
                // again for every open.
                onCloseSettingEvent.RemoveAllListeners();
            }

            PanelHolderManager.Instance.ClosePanel(GamePanel.Setting);
            eventDispatcher.Dispatch(new ToggleGameSettingEvent(ToggleSettingID.None));
        }


        public void SetActiveBackupNotifiPanel(bool isActive)
        {
            if (isActive)
            {
                OpenPanelNotifyBackup();
            }
            else
            {
                ClosePanelNotifyBackup();
            }
        }
        // Backup notify panel
        private void OpenPanelNotifyBackup()
        {
            panelNotifyBackup.SetActive(true);
            ApplicationHandler.AddBackPressListenner(delegate { ClosePanelNotifyBackup(); }, panelNotifyBackup);
        }

        private void ClosePanelNotifyBackup()
        {
            panelNotifyBackup.SetActive(false);
        }

        public void OpenFanpageLink()
        {
            // As in the other online actions below, a missing connection makes the call return
            // silently, with no toast.
            if (!CommonStaticFields.IsInternetConnectionAvailable())
            {
                return;
            }
            Application.OpenURL("https://www.facebook.com/ExampleGamePage");
        }
        public void OpenPolicyPanel()
        {
            panelPolicy.SetActive(true);
            ApplicationHandler.AddBackPressListenner(delegate { ClosePolicyPanel(); }, panelPolicy);
        }
        public void ClosePolicyPanel()
        {
            panelPolicy.SetActive(false);
        }

        public void OpenReportPanel()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable())
            {
                return;
            }
            panelFeedback.SetActive(true);
            ApplicationHandler.AddBackPressListenner(delegate { CloseFeedbackPanel(); }, panelFeedback);
        }

        private void CloseFeedbackPanel()
        {
            panelFeedback.SetActive(false);
        }
        public void OpenPanelShowID()
        {
            panelShowID.SetActive(true);
            ApplicationHandler.AddBackPressListenner(delegate { CloseAccountIDPanel(); }, panelShowID);
        }

        private void CloseAccountIDPanel()
        {
            panelShowID.SetActive(false);
        }

        public void SendFeedback()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable())
            {
                return;
            }
            string content = feedbackContent.text;
            // Empty feedback sends nothing and leaves the feedback panel open.
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            string email = "support@studio.example";
            string subject = "God of Era - Feedback";
            string body = "{0}" + Environment.NewLine + "[One Signal Id: {1}]";
            // For content "Hi", the body becomes "Hi", a newline, then a bracketed line carrying
            // FirebaseUserID. Subject and body are URI-escaped so spaces and the newline survive
            // in the mailto link.
            string value = string.Format(body, content, gameSingleton.AuthenticationManager.FirebaseUserID);
            Application.OpenURL($"mailto:{email}?subject={Uri.EscapeDataString(subject)}&body={Uri.EscapeDataString(value)}");
            CloseFeedbackPanel();
        }

        public void LoginWithFacebook()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable())
            {
                return;
            }
            // The wait panel starts after the login call. LinkingAccountEvent, CancelLoginEvent,
            // an auth change or the 10-second timeout closes it.
            gameSingleton.AuthenticationManager.LoginWithFacebook();
            EnablePleaseWaitPanel();
        }

        public void LoginWithGoogle()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable())
            {
                return;
            }
            gameSingleton.AuthenticationManager.LoginWithGoogle();
            EnablePleaseWaitPanel();
        }

        public void SignOut()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable())
            {
                return;
            }
            CloseConfirmSignout();
            // Button states are set here directly rather than waiting for an auth change. Login
            // buttons become usable at once, while restore, backup and sign-out are dimmed.
            authenticationManager.SignOut();
            SetCanvasGroupState(cgButtonFacebook, true);
            SetCanvasGroupState(cgButtonGoogle, true);
            SetCanvasGroupState(cgButtonRestore, false);
            SetCanvasGroupState(cgButtonBackup, false);
            SetCanvasGroupState(cgButtonSignOut, false);
        }

        public void OnHitManualBackupData()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable())
            {
                return;
            }
            OpenConfirmManualBackup();
        }

        public void ConfirmManualBackupHandler(bool isConfirm)
        {
            if (isConfirm)
            {
                // When offline, the method returns before CloseConfirmManualBackup, so the confirm
                // panel stays open. A false answer closes it without any check.
                if (!CommonStaticFields.IsInternetConnectionAvailable())
                {
                    return;
                }
                // Backup starts without the wait panel, unlike restore.
                gameSingleton.CloudDataManager.BackupData();
            }
            CloseConfirmManualBackup();
        }

        public void RestoreData()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable())
            {
                return;
            }
            // Accepts the restore offer made after a new login. The wait panel stays until
            // HandleOnCloudDataRestore or the timeout closes it.
            EnablePleaseWaitPanel();
            authenticationManager.SelectionRestoreExistingData(true);
            ClosePanelAskIfRestoreData();
        }

        public void OnHitManualRestoreData()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable())
            {
                return;
            }
            OpenConfirmManualRestore();
        }

        public void ConfirmManualRestoreHandler(bool isConfirm)
        {
            if (isConfirm)
            {
                if (!CommonStaticFields.IsInternetConnectionAvailable())
                {
                    return;
                }
                // A manual restore shows the wait panel, and HandleOnCloudDataRestore closes it
                // when the result arrives.
                EnablePleaseWaitPanel();
                gameSingleton.CloudDataManager.RestoreData();
            }
            CloseConfirmManualRestore();
        }

        public void DenyRestoreData()
        {
            // Declining has no connection check but still shows the wait panel until a completion
            // event or the timeout closes it.
            EnablePleaseWaitPanel();
            authenticationManager.SelectionRestoreExistingData(false);
            ClosePanelAskIfRestoreData();
        }

        public void ChangeLanguage()
        {
            // Shows the language selector held by PanelHolderManager. The icon here updates when a
            // ChangeLanguageEvent arrives.
            RectTransform panelLanguageSelector = PanelHolderManager.Instance.PanelLanguageSelecter;
            PanelHolderManager.Instance.StandardPanelView(panelLanguageSelector);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(panelLanguageSelector, isShow: true, isAffectToMainMenu: true, 230f));
        }

        private void OpenPanelAskIfRestoreData()
        {
            panelAskIfRestoreExistingData.SetActive(true);
            ApplicationHandler.AddBackPressListenner(delegate { ClosePanelAskIfRestoreData(); }, panelAskIfRestoreExistingData);
        }

        private void ClosePanelAskIfRestoreData()
        {
            panelAskIfRestoreExistingData.SetActive(false);
        }

        private void OpenConfirmManualRestore()
        {
            panelConfirmManualRestore.SetActive(true);
            ApplicationHandler.AddBackPressListenner(delegate { CloseConfirmManualRestore(); }, panelConfirmManualRestore);
        }

        private void CloseConfirmManualRestore()
        {
            panelConfirmManualRestore.SetActive(false);
        }

        private void OpenConfirmManualBackup()
        {
            panelConfirmManualBackup.SetActive(true);
            ApplicationHandler.AddBackPressListenner(delegate { CloseConfirmManualBackup(); }, panelConfirmManualBackup);
        }

        private void CloseConfirmManualBackup()
        {
            panelConfirmManualBackup.SetActive(false);
        }

        public void OpenPanelConfirmSignOut()
        {
            panelConfirmSignOut.SetActive(true);
            ApplicationHandler.AddBackPressListenner(delegate { CloseConfirmSignout(); }, panelConfirmSignOut);
        }

        private void CloseConfirmSignout()
        {
            panelConfirmSignOut.SetActive(false);
        }

        [ContextMenu("Force Restore")]
        public void ForceRestore()
        {
            // Goes through the confirm handler, so the connection check and the confirm-panel
            // close still apply when run from the Inspector context menu.
            ConfirmManualRestoreHandler(true);
        }

        [ContextMenu("Force Backup")]
        public void ForceBackup()
        {
            // Like ForceRestore, this reuses the confirm path, so an offline device starts no
            // backup.
            ConfirmManualBackupHandler(true);
        }

        public void OpenAvatarPanel()
        {
            RectTransform panelSelectAvatar = PanelHolderManager.Instance.PanelSelectAvatar;
            PanelHolderManager.Instance.StandardPanelView(panelSelectAvatar);
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(panelSelectAvatar, isShow: true, isAffectToMainMenu: true, 230f));
        }


        private void DisplayPlayerInfo()
        {
            // Shows the name from the cached profile. Buttons are then enabled by account state:
            // Facebook stays usable unless the player is both signed in and authenticated with
            // Facebook, Google unless authenticated with Google. Restore, backup and sign-out need
            // IsAuthenticated.
            txtPlayerName.text = cloudDataManager.UserProfile.name;
            SetCanvasGroupState(cgButtonFacebook, (!authenticationManager.IsSignedInFacebook() || !authenticationManager.IsAuthenticatedWithFacebook));
            SetCanvasGroupState(cgButtonGoogle, !authenticationManager.IsAuthenticatedWithGoogle);
            SetCanvasGroupState(cgButtonRestore, authenticationManager.IsAuthenticated);
            SetCanvasGroupState(cgButtonBackup, authenticationManager.IsAuthenticated);
            SetCanvasGroupState(cgButtonSignOut, authenticationManager.IsAuthenticated);
            DisplayPlayerAvatar();
        }

        private void DisplayPlayerAvatar()
        {
            // Looks up the sprite for UserProfile.avatarId in the avatar collection. It is also
            // called alone when only the avatar changed.
            playerAvatar.sprite = gameSingleton.AvatarCollection.GetAvatar(cloudDataManager.UserProfile.avatarId);
        }

        private void SetCanvasGroupState(CanvasGroup cg, bool isAvailable)
        {
            // An unavailable button gets half alpha and no raycasts, so it looks dimmed and
            // ignores clicks. An available one returns to full alpha.
            cg.alpha = (isAvailable) ? 1 : 0.5f;
            cg.blocksRaycasts = isAvailable;
        }

        private void EnablePleaseWaitPanel()
        {
            // Cancelling first restarts the 10-second window on repeated calls instead of stacking
            // timers. Invoke uses the method name as a string, so renaming RequestTimeOut breaks
            // the timeout silently.
            CancelInvoke("RequestTimeOut");
            OpenPleaseWaitPanel();
            Invoke("RequestTimeOut", syncTimeOut);
        }

        private void DisablePleaseWaitPanel(bool showErrorMessage = true)
        {
            // Callers that end a wait normally pass false. Only the default value, used by
            // RequestTimeOut, shows the error toast.
            CancelInvoke("RequestTimeOut");
            ClosePleaseWaitPanel();
            if (showErrorMessage)
            {
                eventDispatcher.Dispatch(new ShowToastEvent("Cannot process at the moment. Please try again in few minutes!"));
            }
        }

        private void RequestTimeOut()
        {
            DisablePleaseWaitPanel();
        }

        private void OpenPleaseWaitPanel()
        {
            pleaseWaitPanel.SetActive(true);
            // Back navigation is blocked while waiting, and ClosePleaseWaitPanel allows it again.
            ApplicationHandler.IsAllowBack = false;
        }

        private void ClosePleaseWaitPanel()
        {
            pleaseWaitPanel.SetActive(false);
            ApplicationHandler.IsAllowBack = true;
        }
    }
}
