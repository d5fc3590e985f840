/*
 * Entry-point handler for the reward panel. It shows a notification mark when any reward is
 * claimable. On open, it fetches the shared reward panel from the panel holder and opens the first
 * sub-panel that has a claimable reward. It then shows that panel with a cover. The mark is
 * rechecked when this object is enabled and whenever the reward panel reports that it has closed.
 */
using System.Security;
using Common.Utilities;
using DG.Tweening;
using GameEvent;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DatabaseManager = Database.DatabaseManager;

namespace MainMenu
{
    public class RewardPanelUIHandler : PanelUIHandler
    {
        [SerializeField] private GameObject validMark;
        [SerializeField] private OnlineGiftDatabase onlineGiftDatabase;

        private PlayerData.RewardData rewardData;
        private RewardPanelController rewardPanel;

        protected override void Awake()
        {
            base.Awake();
            // Cached in Awake and read by both the mark check and the sub-panel choice.
            rewardData = Singleton<DatabaseManager>.Instance.PlayerDatabaseManager.RewardData;
            eventDispatcher.AddListener<CloseRewardPanelEvent>(ClosePanelHandler);
        }

        private void OnEnable()
        {
            CheckForActivateNotify();
        }

        void OnDestroy()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<CloseRewardPanelEvent>(ClosePanelHandler);
            }
        }

        void ClosePanelHandler(CloseRewardPanelEvent Event)
        {
            CheckForActivateNotify();
        }
        
        void CheckForActivateNotify()
        {
            validMark.SetActive(rewardData.IsDailyRewardAvailable() || rewardData.IsOnlineRewardAvailable(onlineGiftDatabase)
                || rewardData.IsDimondChestAvailable() || rewardData.IsNPRewardAvailable());
        }

        public override void OpenPanel()
        {
            // Must run first: it sets handledPanel and rewardPanel, which OpenSubPanel and the
            // cover event then use.
            InstantiatePanelWithPath();
            StandardPanelView();
            OpenSubPanel();

            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(handledPanel, true, true, 230));
            
            AnalyticsManager.LogButtonClick(ButtonName.Reward);
        }
        
        /// <summary>
        /// Checks run in priority order: daily, online, then diamond chest, falling back to index 0
        /// when none is available; the numbers are positions in the controller's sub-panel list.
        /// </summary>
        private void OpenSubPanel()
        {
            if (rewardData.IsDailyRewardAvailable())
            {
                rewardPanel.OpenSubRewardPanel(0);
            }
            else if (rewardData.IsOnlineRewardAvailable(onlineGiftDatabase))
            {
                rewardPanel.OpenSubRewardPanel(1);
            }
            else if (rewardData.IsDimondChestAvailable())
            {
                rewardPanel.OpenSubRewardPanel(2);
            }
            else
            {
                rewardPanel.OpenSubRewardPanel(0);
            }
        }
        
        protected override void InstantiatePanelWithPath()
        {
            handledPanel = PanelHolderManager.Instance.PanelReward;
            // The controller is looked up on the first open and reused on later opens.
            if (rewardPanel == null)
            {
                rewardPanel = handledPanel.GetComponent<RewardPanelController>();
            }
        }
    }
}
