/*
 * Hosts the reward sub-panels and keeps at most one of them open. It moves a highlight circle onto
 * the open panel's tab button and shows that panel's localized name. Every sub-panel's visuals are
 * refreshed when cloud data is restored successfully or data is reinitialised, with listeners held
 * from Awake until OnDestroy. Closing dispatches a cover-hide event and a close event before the
 * panel holder closes the reward panel.
 */
using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class RewardPanelController : MonoBehaviour
    {
        private enum SubRewardPanel
        {
            DailyReward,
            AccountLevel,
            DiamondChest,
            MagicChest,
            OnlineGifts
        }

        [SerializeField] private Text textSubPanelName;

        [SerializeField] private RectTransform hightlightCircle;

        /// <summary>
        /// OpenSubRewardPanel indexes this list directly, so the indices callers pass depend on
        /// this order.
        /// </summary>
        [SerializeField] private List<SubRewardPanelUI> listSubPanel = new List<SubRewardPanelUI>();

        /// <summary>
        /// Tracks the open sub-panel so that opening another one closes it first.
        /// </summary>
        private SubRewardPanelUI lastOpenedSubPanel;

        private EventDispatcher eventDispatcher;

        private void Awake()
        {
            eventDispatcher = Singleton<EventDispatcher>.Instance;
            eventDispatcher.AddListener<CloudDataRestoredEvent>(HandleOnDataRestored);
            eventDispatcher.AddListener<ReInitDataEvent>(ReinitDataHandler);
        }

        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(CloseRewardPanel, gameObject);
        }

        private void OnDestroy()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<ReInitDataEvent>(ReinitDataHandler);
                eventDispatcher.RemoveListener<CloudDataRestoredEvent>(HandleOnDataRestored);
            }
        }

        void HandleOnDataRestored(CloudDataRestoredEvent @event)
        {
            if (@event.isSucceed)
            {
                foreach (var subPanelUI in listSubPanel)
                {
                    subPanelUI.UpdateVisual();
                }
            }
        }

        void ReinitDataHandler(ReInitDataEvent @event)
        {
            foreach (var subPanelUI in listSubPanel)
            {
                subPanelUI.UpdateVisual();
            }
        }

        public void OpenSubRewardPanel(int subPanelID)
        {
            if (lastOpenedSubPanel != null)
            {
                lastOpenedSubPanel.CloseSubPanel();
                lastOpenedSubPanel = null;
            }

            // An index outside the list throws here; a null slot leaves nothing open and the
            // highlight where it was.
            lastOpenedSubPanel = listSubPanel[subPanelID];

            if (lastOpenedSubPanel != null)
            {
                lastOpenedSubPanel.OpenSubPanel();
                // Reparenting to the button and then zeroing the position and resetting the scale
                // centres the circle on that button; SetAsLastSibling draws it above the button's
                // other children.
                hightlightCircle.SetParent(lastOpenedSubPanel.GetItsButtonRect());
                hightlightCircle.anchoredPosition3D = Vector3.zero;
                hightlightCircle.localScale = Vector3.one;
                hightlightCircle.SetAsLastSibling();
                textSubPanelName.text = GameSettingManager.GetString(lastOpenedSubPanel.subPanelKeyName);
            }
        }

        public void CloseRewardPanel()
        {
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true, 230));
            // Listeners such as the reward entry handler use this event to recheck their
            // notification mark.
            eventDispatcher.Dispatch(new CloseRewardPanelEvent());
            PanelHolderManager.Instance.ClosePanel(GamePanel.Reward);
        }

        public void RefreshRewardNotification()
        {
            for (int i = 0; i < listSubPanel.Count; i++)
            {
                listSubPanel[i].IsAvailableReward();
            }
        }
    }
}
