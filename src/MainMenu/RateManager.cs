/*
 * Shows a rating popup after enough finished games and records the player's answer. Awake stops
 * early when the player has already rated or remote settings turn the prompt off; otherwise it
 * reads the thresholds and starts listening for FinishAGameEvent. A qualifying finish schedules
 * ShowRatePopUp, which builds or reuses the panel and hands it this component, and the panel later
 * calls RateGame with the chosen score.
 */
using Common.Utilities;
using GameEvent;
using Services;
using UnityEngine;

namespace MainMenu
{
    public class RateManager : MonoBehaviour
    {
        /// <summary>
        /// Counts online finishes since the last popup; it lives only in memory, so it starts again
        /// at 0 with each new instance.
        /// </summary>
        private int gameCounter;
        private const string rateResultKey = "Game Rated";
        private const string ENABLE_RATE_KEY = "show_rate";
        private const string MAP_ID_TO_SHOW = "show_rate_mapid";
        private const string PLAY_TIME = "show_rate_playtime";
        private RectTransform handledPanel;
        private int mapIdToShow;
        [SerializeField] private string ratePanelPath = string.Empty;

        private int openOnGameCount = 1;


        private void Awake()
        {
            if (!IsRateAvailable())
            {
                Destroy(this);
                return;
            }

            // Both thresholds fall back to 10 when the remote value is absent.
            openOnGameCount = RemoteSettings.GetInt(PLAY_TIME, 10);
            mapIdToShow = RemoteSettings.GetInt(MAP_ID_TO_SHOW, 10);
            Singleton<EventDispatcher>.Instance.AddListener<FinishAGameEvent>(OnFinishAGameHandler);
        }

        private void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener<FinishAGameEvent>(OnFinishAGameHandler);
        }

        protected void StandardPanelView()
        {
            handledPanel.SetParent(GameMainCanvas.Instance);
            handledPanel.localPosition = Vector3.zero;
            handledPanel.localScale = Vector3.one;
            handledPanel.gameObject.SetActive(true);
        }

        private void OnFinishAGameHandler(FinishAGameEvent @event)
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable(false))
            {
                return;
            }

            gameCounter++;
            // The counter also grows on maps below mapIdToShow, so with both thresholds at 10,
            // eleven finishes on map 5 followed by one on map 10 show the popup on that twelfth
            // finish.
            if (gameCounter >= openOnGameCount && @event.MapID >= mapIdToShow && !@event.IsAutoLoop)
            {
                gameCounter = 0;
                // Called by method name after half a second, so renaming ShowRatePopUp breaks this
                // without a compile error.
                Invoke("ShowRatePopUp", 0.5f);
            }
        }

        public void ShowRatePopUp()
        {
            OpenPanel();
        }

        public void RateGame(int rateResult)
        {
            // The stored flag makes IsRateAvailable false on later launches, and removing the
            // listener stops prompts for the rest of this session.
            PlayerPrefs.SetInt(rateResultKey, 1);
            Singleton<EventDispatcher>.Instance.RemoveListener<FinishAGameEvent>(OnFinishAGameHandler);
            if (rateResult >= 4)
            {
                GoToRatePage();
            }
        }

        public void NotNow()
        {
        }

        private bool IsRateAvailable()
        {
            return PlayerPrefs.GetInt(rateResultKey) != 1 && RemoteSettings.GetBool(ENABLE_RATE_KEY);
        }

        private void OpenPanel()
        {
            // The popup destroys its own object when it closes, which makes this Unity null check
            // true again and forces a fresh load from Resources.
            if (handledPanel == null)
            {
                handledPanel = Instantiate(Resources.Load<RectTransform>(ratePanelPath));
            }

            StandardPanelView();
            handledPanel
                .GetComponent<RatePopupManager>()
                .Init(this);
            EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(handledPanel, true, true));
        }

        private void GoToRatePage()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.Pelvetro.GodofEra");
        }
    }
}
