/*
 * Controls the daily quest entry button: a done mark shows whenever the daily quest manager
 * reports a finished quest, and pressing the button opens the shared daily quest panel. The mark
 * refreshes on enable, on each finished-daily-quest event and after each reward claim.
 */
using GameEvent;
using GameEvent.Events.Common;
using MainMenu;
using Scene_Main_Menu.Special_Shop.Data;
using UnityEngine;
using UnityEngine.UI;

namespace QuestSystem
{
    public class DailyQuestUIHandler : PanelUIHandler
    {
        [SerializeField]
        GameObject doneMark = null;
        private void Start()
        {
            DailyQuestManager.onClaimDailyQuestReward += RefreshMarkUI;
            eventDispatcher.AddListener<FinishSomeDailyQuesEvent>(HandleOnSomeDailyQuestFinished);
        }
        private void OnEnable()
        {
            // Asks the manager to check its data before the mark is read from it.
            GameSingleton.Instance.DailyQuestManager.CheckForRefreshData();
            RefreshMarkUI();
        }
        private void OnDestroy()
        {
            DailyQuestManager.onClaimDailyQuestReward -= RefreshMarkUI;
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<FinishSomeDailyQuesEvent>(HandleOnSomeDailyQuestFinished);
            }
        }
        void RefreshMarkUI()
        {
            doneMark.SetActive(GameSingleton.Instance.DailyQuestManager.HasQuestFinished());
        }
        void HandleOnSomeDailyQuestFinished(FinishSomeDailyQuesEvent @event)
        {
            RefreshMarkUI();
        }
        public override void OpenPanel()
        {
            InstantiatePanelWithPath();
            StandardPanelView();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(this.handledPanel, true, true, 230));

            AnalyticsManager.LogButtonClick(ButtonName.DailyQuest);
        }
        protected override void InstantiatePanelWithPath()
        {
            if (handledPanel == null)
            {
                handledPanel = PanelHolderManager.Instance.PanelDailyQuest;
            }
            // The panel comes from PanelHolderManager on first use and is cached in handledPanel;
            // every open calls OpenDailyQuestPanel on it.
            handledPanel.GetComponent<DailyQuestPanelManager>().OpenDailyQuestPanel();
        }
    }
}
