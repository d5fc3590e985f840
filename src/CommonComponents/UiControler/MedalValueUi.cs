/*
 * Shows the player's season medal count from PvPManager with group separators, redrawing on
 * enable, on Start and whenever onPvpUpdated fires; the handler is attached in OnEnable and
 * detached in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using Services;

namespace CommonComponents.UiControler
{
    public class MedalValueUi : MonoBehaviour
    {
        [SerializeField] protected Text TextValue;

        private PvPManager pvPManager;

        void Awake()
        {
            // Fetched in Awake so it is set before OnEnable subscribes and reads PlayerSeasonInfo.
            this.pvPManager = GameSingleton.Instance.PvpManager;
        }

        void OnEnable()
        {
            this.pvPManager.onPvpUpdated += this.OnPvpUpdated;
            this.RefreshUi();
        }

        void Start()
        {
            this.RefreshUi();
        }

        void OnDisable()
        {
            this.pvPManager.onPvpUpdated -= this.OnPvpUpdated;
        }

        private void OnPvpUpdated()
        {
            this.RefreshUi();
        }

        public void RefreshUi()
        {
            this.TextValue.text = string.Format("{0:N0}", this.pvPManager.PlayerSeasonInfo.medal);
        }
    }
}
