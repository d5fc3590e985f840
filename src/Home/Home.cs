/*
 * Runs the start screen. On first entry it creates the persistent game singleton. A coroutine then
 * warms up the game's managers in a fixed order while advancing a progress slider, and finally
 * shows either the signed-in buttons or the sign-in buttons. If the panel holder already exists,
 * the warm-up is skipped and only the buttons, update prompt and listeners are set up. Sign-in
 * actions, auth changes and cloud restore and backup events all go through one wait panel, which
 * blocks the back button and closes itself after ten seconds. The quit popup can quit at once or
 * back up first; after a backup it quits only when the backup event reports success.
 */
using CommonComponents.Managers;
using DG.Tweening;
using Firebase.Auth;
using Managers;
using Managers.Inventory;
using CraftSystem.Manager;
using Database;
using GameEvent;
using Hero.Manager;
using LuckySummon;
using PlayerData;
using SaleSystem;
using Services;
using Tower.Logic;
using Tutorial;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using MainMenu;
using Common.Utilities;
using CongSyvazaChien.TowerSystem;
using GameConfigs;
using DradaNo.Base;
using StarterPackSystem;

using Assets.Scripts.Platforms.Publish.Notification.LocalNotification;
using Subscription.Logic;

namespace Home
{
    public class Home : MonoBehaviour
    {
        #region Attributes

        [SerializeField] private Text txtVersion;
        [SerializeField] private Image imgLanguage;
        [SerializeField] private Slider loadingSlider;
        [SerializeField] private GameObject panelHolderPrefab;
        [SerializeField] private GameObject authenticatedButtons;
        [SerializeField] private GameObject googleSignInButton;
        [SerializeField] private GameObject googleIcon;
        [SerializeField] private GameObject facebookIcon;
        [SerializeField] private GameObject nonAuthenticatedButtons;
        [SerializeField] private GameObject panelRecommendSignInGoogle;
        [SerializeField] private GameObject pleaseWaitPanel;
        [SerializeField] private GameObject popupRestoreFailed;
        [SerializeField] private string storyPrefabPath = string.Empty;

        [Header("Check update")]
        [SerializeField] private GameObject panelAskForUpdate;
        [SerializeField] private Text txtNewVersion;
        [SerializeField] private Text txtDescription;

        [SerializeField] private GameObject gameSingletonPrefab;

        /// <summary>
        /// Either the instance that already exists or the one created in Awake. Every sign-in,
        /// cloud and tutorial call goes through it.
        /// </summary>
        private GameSingleton gameSingleton;
        private EventDispatcher eventDispatcher;

        [SerializeField] private GameObject popupQuitConfirm;

        /// <summary>
        /// Set only when Start finishes either path. BackupThenQuit starts a backup only after
        /// this, so a quit during loading backs nothing up.
        /// </summary>
        private bool initData;
        [SerializeField] private GameObject logo;

        #endregion

        #region Unity lifecyle

        private void Awake()
        {
            eventDispatcher = Singleton<EventDispatcher>.Instance;
            txtVersion.text = string.Format("{0}: {1}", GameSettingManager.GetString("Version"),
                Application.version);

            // When a singleton already exists, it is reused and Awake returns early. The sleep
            // timeout and the language listener below are therefore set only when this screen
            // creates the singleton.
            if (GameSingleton.Instance != null)
            {
                gameSingleton = GameSingleton.Instance;
                return;
            }

            var obj = Instantiate(gameSingletonPrefab);
            gameSingleton = obj.GetComponent<GameSingleton>();
            obj.SetActive(true);

            // A value of -1 keeps the device screen from dimming while the game runs.
            Screen.sleepTimeout = -1;

            eventDispatcher.AddListener<ChangeLanguageEvent>(HandleOnChangeLanguage);
        }

        private void OnEnable()
        {
            // Makes ShowQuitpopup the back-press action tied to this object. Other panels register
            // their own handlers, and CancelQuit and ClosePanelGoogleLinkingRecommend register
            // this one again.
            ApplicationHandler.AddBackPressListenner(ShowQuitpopup, gameObject);
        }

        private System.Collections.IEnumerator Start()
        {
            float delayActiveLogo = 0.5F;
            
            // The logo appears after 0.5 seconds. Both branches below wait 1.5 seconds, one second
            // past the logo, before they continue.
            Invoke("SetActiveLogo", delayActiveLogo);
            // The panel holder is instantiated during the warm-up below. Finding it already
            // present skips the warm-up and only restores the buttons, the update check and the
            // listeners.
            if (PanelHolderManager.Instance != null)
            {
                yield return CommonStaticFields.WaitForSeconds(1 +  delayActiveLogo);
                if (gameSingleton.AuthenticationManager.IsSignedIn)
                {
                    authenticatedButtons.SetActive(true);
                    ShowLinkedSocialIcons();
                }
                else
                {
                    nonAuthenticatedButtons.SetActive(true);
                }

                CheckForAskingUpdate();
                StartListenningToEvents();

                initData = true;
                yield break;
            }
            
            yield return CommonStaticFields.WaitForSeconds(1+ delayActiveLogo);
            // The slider values are fixed milestones, not measured progress: 0, 0.05, 0.1, 0.3,
            // 0.4, 0.5, 0.7, then 1. A 0.1-second pause before each step lets the bar redraw.
            loadingSlider.value = 0;
            loadingSlider.gameObject.SetActive(true);
            yield return CommonStaticFields.WaitForSeconds(0.1f);

            loadingSlider.value = 0.05f;
            yield return CommonStaticFields.WaitForSeconds(0.1f);
            // The managers are initialised in the order they are called here. Moving a call
            // changes which systems are already warmed up when the next one starts.
            DatabaseManager.Instance.WarmUp();
            SaleManager.Instance.WarmUp();

            loadingSlider.value = 0.1f;
            yield return CommonStaticFields.WaitForSeconds(0.1f);
            PlayerManager.Instance.WarmUp();

            loadingSlider.value = 0.3f;
            yield return CommonStaticFields.WaitForSeconds(0.1f);
            // Creates the panel holder. OpenLanguageSelectPanel reads it through
            // PanelHolderManager.Instance, and the early branch of Start checks for it.
            LoadPanelHolder();

            loadingSlider.value = 0.4f;
            yield return CommonStaticFields.WaitForSeconds(0.1f);
            InventoryManager.Instance.WarmUp();

            loadingSlider.value = 0.5f;
            yield return CommonStaticFields.WaitForSeconds(0.1f);
            HeroManager.Instance.Warmup();

            loadingSlider.value = 0.7f;
            yield return CommonStaticFields.WaitForSeconds(0.1f);
            CraftSystemManager.Instance.WarmUp();
            LocalNotificationManager.Instance.Warmup();

            yield return CommonStaticFields.WaitForSeconds(0.1f);
            loadingSlider.value = 1;
            
            LuckyBoxColdDownTimeData.Instance.WarmUp();
            TowerManager.Instance.WarmUp();
            BRITERENEventManager.Instance.Warmup();
            SubscriptionManager.Instance.WarmUp();

            yield return CommonStaticFields.WaitForSeconds(0.5f);
            
            // Unity IAP is initialised only after every manager above has warmed up and a further
            // half-second pause has passed.
            gameSingleton.InappPurchaseManager.InitUnityIAP();
            
            UnityRemoteConfigManager.Instance.WarmUp();
            StarterPackManager.Instance.WarmUp();

            yield return CommonStaticFields.WaitForSeconds(0.1f);
            
            CTManager.Instance.WarmUp();
            
            loadingSlider.gameObject.SetActive(false);

            if (gameSingleton.AuthenticationManager.IsSignedIn)
            {
                authenticatedButtons.SetActive(true);
                ShowLinkedSocialIcons();
            }
            else
            {
                nonAuthenticatedButtons.SetActive(true);

                // A guest who has never chosen a language sees the language selector once. The
                // flag is set at once, so the selector is not offered again.
                if (!gameSingleton.GameSettingManager.IsSelectedLanguage)
                {
                    OpenLanguageSelectPanel();
                    gameSingleton.GameSettingManager.IsSelectedLanguage = true;
                }
            }

            // Listeners are attached only at the end, so auth and cloud events raised during
            // loading never reach this screen.
            CheckForAskingUpdate();
            StartListenningToEvents();
            initData = true;
        }

        private void OnDestroy()
        {
            StopListenningToEvents();
        }

        #endregion

        #region Action

        /// <summary>
        /// Refreshes the version label and the language icon after a language change. It is
        /// subscribed only on the path in Awake that creates the singleton.
        /// </summary>
        private void HandleOnChangeLanguage(ChangeLanguageEvent @event)
        {
            txtVersion.text = string.Format("{0} {1}", GameSettingManager.GetString("Version"),
                Application.version);
            imgLanguage.sprite = gameSingleton.GetCurrentLanguageIcon();
        }

        #endregion

        #region Private methods

        private void StartListenningToEvents()
        {
            gameSingleton.AuthenticationManager.onAuthStateChange += AuthenticationManager_onAuthStateChange;
            eventDispatcher.AddListener<CancelLoginEvent>(HandleOnCancelLogin);
            eventDispatcher.AddListener<CloudDataRestoredEvent>(HandleOnCloudDataRestore);
            eventDispatcher.AddListener<CloudDataBackupEvent>(HandleOnCloudDataBackup);
        }

        /// <summary>
        /// The buttons follow IsSignedIn, but the cloud restore depends on IsAuthenticated. When
        /// the player is authenticated, the wait panel stays up until HandleOnCloudDataRestore
        /// closes it or its 10-second timeout fires.
        /// </summary>
        private void AuthenticationManager_onAuthStateChange()
        {
            authenticatedButtons.SetActive(gameSingleton.AuthenticationManager.IsSignedIn);
            nonAuthenticatedButtons.SetActive(!gameSingleton.AuthenticationManager.IsSignedIn);

            ShowLinkedSocialIcons();

            if (gameSingleton.AuthenticationManager.IsAuthenticated)
            {
                EnablePleaseWaitPanel();
                gameSingleton.CloudDataManager.RestoreData();
            }
            else
            {
                DisablePleaseWaitPanel();
            }
        }

        /// <summary>
        /// One backup event serves two flows. With the quit popup hidden, it just shows the
        /// signed-in buttons and closes the wait panel. With the popup visible, the backup came
        /// from BackupThenQuit: success quits, and failure re-enables the game event system that
        /// was disabled there.
        /// </summary>
        private void HandleOnCloudDataBackup(CloudDataBackupEvent @event)
        {
            if (!popupQuitConfirm.activeSelf)
            {
                nonAuthenticatedButtons.SetActive(false);
                authenticatedButtons.SetActive(true);
                ClosePleaseWaitPanel();
            }
            else
            {
                if (@event.isSuccess)
                {
                    Application.Quit();
                }
                else
                {
                    GameEventSystem.Enable = true;
                }
            }
        }

        /// <summary>
        /// Closes the wait panel either way; only a failed restore shows the failure popup.
        /// </summary>
        private void HandleOnCloudDataRestore(CloudDataRestoredEvent @event)
        {
            DisablePleaseWaitPanel();
            if (!@event.isSucceed)
            {
                popupRestoreFailed.SetActive(true);
            }
        }

        private void HandleOnCancelLogin(CancelLoginEvent @event)
        {
            DisablePleaseWaitPanel();
        }

        private void StopListenningToEvents()
        {
            if (eventDispatcher != null)
            {
                gameSingleton.AuthenticationManager.onAuthStateChange -= AuthenticationManager_onAuthStateChange;
                eventDispatcher.RemoveListener<CancelLoginEvent>(HandleOnCancelLogin);
                eventDispatcher.RemoveListener<CloudDataRestoredEvent>(HandleOnCloudDataRestore);
                eventDispatcher.RemoveListener<CloudDataBackupEvent>(HandleOnCloudDataBackup);
                eventDispatcher.RemoveListener<ChangeLanguageEvent>(HandleOnChangeLanguage);
            }
        }

        private void SetActiveLogo()
        {
            logo.SetActive(true);
        }
        #endregion

        #region UI event methods

        /// <summary>
        /// Unless the get-start tutorial is complete, IsClearStepATutorial reports true, or the
        /// tutorial is skipped, the player goes straight to the map screen. The village is pushed
        /// beneath it and the map position is (0, 0). Otherwise the main menu opens normally.
        /// </summary>
        public void GotoMainMenu()
        {
            gameSingleton.TutorialManager.InitTutorial();

            bool endTutorial = gameSingleton.TutorialManager.IsCompleteTutorial(TutorialType.GetStart) ||
                               gameSingleton.TutorialManager.IsClearStepATutorial(TutorialType.GetStart) ||
                               gameSingleton.isSkipGetStartTutorial;
            if (!endTutorial)
            {
                MainMenuManager.AddSceneToStack(ScreenMainMenu.Village);
                MainMenuManager.currentScreen = ScreenMainMenu.Maps;
                StackSceneManager.Instance.MapScreenInfo = new MapScreenInfoStruct(0, 0);
            }
            StackSceneManager.Instance.LoadScene("Main Menu", false, true, null, 0.5f);
        }

        private void LoadingStoryPrefab()
        {
            var story = Instantiate(Resources.Load<GameObject>(storyPrefabPath));
            story.SetActive(true);
        }

        private void LoadPanelHolder()
        {
            Instantiate(panelHolderPrefab);
        }

        /// <summary>
        /// Guest play first shows the sign-in recommendation panel. Closing it through
        /// ClosePanelGoogleLinkingRecommend, which is also bound to back, continues as a guest.
        /// </summary>
        public void PlayAsGuess()
        {
            nonAuthenticatedButtons.SetActive(false);
            panelRecommendSignInGoogle.SetActive(true);
            ApplicationHandler.AddBackPressListenner(ClosePanelGoogleLinkingRecommend, panelRecommendSignInGoogle);
        }

        /// <summary>
        /// Without a connection nothing happens. Otherwise login starts, the recommendation panel
        /// closes, and the wait panel shows until an auth, restore or cancel event or the 10-second
        /// timeout closes it.
        /// </summary>
        public void SignInWithGoogle()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable(true)) return;
            gameSingleton.AuthenticationManager.LoginWithGoogle(true);
            panelRecommendSignInGoogle.SetActive(false);
            EnablePleaseWaitPanel();
        }

        public void SignInWithFacebook()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable(true)) return;
            gameSingleton.AuthenticationManager.LoginWithFacebook(true);
            panelRecommendSignInGoogle.SetActive(false);
            EnablePleaseWaitPanel();
        }

        /// <summary>
        /// Shows the signed-in buttons straight away. Anonymous login runs only outside the editor,
        /// so in the editor the buttons appear without any sign-in.
        /// </summary>
        public void ClosePanelGoogleLinkingRecommend()
        {
            panelRecommendSignInGoogle.SetActive(false);
            authenticatedButtons.SetActive(true);
            if (!Application.isEditor)
            {
                gameSingleton.AuthenticationManager.LoginAnonymous();
            }

            ApplicationHandler.AddBackPressListenner(ShowQuitpopup, gameObject);
        }

        /// <summary>
        /// Restarts the 10-second auto-close timer on every call, so repeated calls extend the wait
        /// rather than queue several closes.
        /// </summary>
        private void EnablePleaseWaitPanel()
        {
            OpenPleaseWaitPanel();

            CancelInvoke("DisablePleaseWaitPanel");
            Invoke("DisablePleaseWaitPanel", 10);
        }

        /// <summary>
        /// Cancels the pending timeout, so a later EnablePleaseWaitPanel starts a fresh one.
        /// </summary>
        private void DisablePleaseWaitPanel()
        {
            CancelInvoke("DisablePleaseWaitPanel");
            ClosePleaseWaitPanel();
        }

        private void ShowLinkedSocialIcons()
        {
            googleIcon.SetActive(gameSingleton.AuthenticationManager.IsAuthenticatedWithGoogle);
            // The Facebook icon needs both the linked provider and an active Facebook session.
            facebookIcon.SetActive(gameSingleton.AuthenticationManager.IsAuthenticatedWithFacebook &&
                                   gameSingleton.AuthenticationManager.IsSignedInFacebook());
        }

        private void CheckForAskingUpdate()
        {
            // The update prompt appears only for authenticated players whose cloud data reports
            // that they are not on the latest version.
            if (!gameSingleton.CloudDataManager.IsLastestVersion && gameSingleton.AuthenticationManager.IsAuthenticated)
            {
                SetActiveUpdatePanel(true);
            }
        }

        public void GoToStore()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.Pelvetro.GodofEra");
        }

        public void SetActiveUpdatePanel(bool isActive)
        {
            if (isActive)
            {
                panelAskForUpdate.SetActive(isActive);
                // The description stores line breaks as semicolons; for example, "Fixes;New hero"
                // is shown on two lines.
                txtDescription.text = gameSingleton.CloudDataManager.Version.desc.Replace(";", "\n");
                txtNewVersion.text = gameSingleton.CloudDataManager.Version.name;
            }
            else
            {
                panelAskForUpdate.SetActive(false);
            }
        }

        private void OpenPleaseWaitPanel()
        {
            pleaseWaitPanel.SetActive(true);
            // Blocks the back button while waiting. In this class, ClosePleaseWaitPanel is the
            // only place that allows it again.
            ApplicationHandler.IsAllowBack = false;
        }

        private void ClosePleaseWaitPanel()
        {
            pleaseWaitPanel.SetActive(false);
            ApplicationHandler.IsAllowBack = true;
        }

        public void OpenLanguageSelectPanel()
        {
            var panel = PanelHolderManager.Instance.PanelLanguageSelecter;
            PanelHolderManager.Instance.StandardPanelView(panel);

            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(panel, true, true, 230f));
        }

        private void ShowQuitpopup()
        {
            popupQuitConfirm.SetActive(true);
            // While the popup is open, back cancels the quit instead of reopening the popup.
            ApplicationHandler.AddBackPressListenner(CancelQuit, popupQuitConfirm);
        }

        public void CancelQuit()
        {
            popupQuitConfirm.SetActive(false);
            ApplicationHandler.AddBackPressListenner(ShowQuitpopup, gameObject);
        }

        public void QuitOnly()
        {
            Application.Quit();
        }

        /// <summary>
        /// Disables the game event system before backing up. HandleOnCloudDataBackup then quits on
        /// success or re-enables the system on failure. No backup starts, and input stays enabled,
        /// until Start has finished.
        /// </summary>
        public void BackupThenQuit()
        {
            if (initData)
            {
                GameEventSystem.Enable = false;
                gameSingleton.CloudDataManager.BackupData();
            }
        }
        #endregion
    }
}
