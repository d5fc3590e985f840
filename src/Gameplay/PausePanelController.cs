/*
 * Handles the pause menu buttons. Continuing and giving up both restore a time scale of 1 and
 * dispatch a ShowUIWithCoverEvent for this panel's RectTransform. Giving up also broadcasts
 * AllyLose through the gameplay manager. Opening settings hides the panel until the settings panel
 * calls back on close. While the panel is enabled, the device back press is wired to continuing.
 */
using GameEvent;
using MainMenu;
using UnityEngine;
using UnityEngine.Events;


namespace Gameplay
{

    public class PausePanelController : MonoBehaviour {
        [SerializeField]
        private UnityEvent onOpenSettingPanel;
        [SerializeField]
        private GameObject pausePanel;

        #region Public Interface

        public void GiveUp()
        {
            ClosePausePanel();
            GameplayManager.Instance.BroastCastGameEvent(EGameplayEvents.AllyLose);
        }

        public void ContiniousTheGame()
        {
            ClosePausePanel();
        }

        public void OpenSettingPane()
        {
            pausePanel.SetActive(false);
            if(onOpenSettingPanel != null)
            {
                onOpenSettingPanel.Invoke();
                // This lookup comes after the Invoke because FindObjectOfType skips inactive
                // objects, so the settings panel must already be active here.
                SettingPanelController settingPanel = FindObjectOfType<SettingPanelController>();
                settingPanel.AddCloseSettingListener(BackToPausePanel);
            }
        }

        public void BackToPausePanel()
        {
            pausePanel.SetActive(true);
        }
        #endregion

        #region Local method
        private void ClosePausePanel()
        {
            SetTimeScale(1);
            EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true, 230));
        }

        private void SetTimeScale(float timeScale)
        {
            Time.timeScale = timeScale;
        }
        #endregion

        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(ContiniousTheGame, gameObject);
        }
    }
}
