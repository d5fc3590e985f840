/*
 * Controls the main quest entry button: its done mark shows while MainQuestManager has any quest
 * ready to claim, and pressing the button opens the shared main quest panel and logs an
 * Achievement button click. The mark refreshes on enable, on finished-main-quest events and after
 * each claim.
 */
using GameEvent;
using GameEvent.Events.Common;
using MainMenu;
using Scene_Main_Menu.Special_Shop.Data;
using UnityEngine;
using UnityEngine.UI;

namespace QuestSystem
{
    public class MainQuestUIHandler : PanelUIHandler
    {
        [SerializeField]
        GameObject doneMark = null;
        private void Start()
        {
            MainQuestManager.onClaimMainQuestReward += RefreshMarkUI;
            eventDispatcher.AddListener<FinishSomeMainQuesEvent>(HandleOnSomeMainQuestFinished);
        }
        /// <summary>
        /// Unlike the daily handler, no data check runs before the mark is refreshed here.
        /// </summary>
        private void OnEnable()
        {
            RefreshMarkUI();
        }
        private void OnDestroy()
        {
            MainQuestManager.onClaimMainQuestReward -= RefreshMarkUI;
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<FinishSomeMainQuesEvent>(HandleOnSomeMainQuestFinished);
            }
        }
        void RefreshMarkUI()
        {
            doneMark.SetActive(GameSingleton.Instance.MainQuestManager.HasQuestFinished());
        }
        void HandleOnSomeMainQuestFinished(FinishSomeMainQuesEvent @event)
        {
            RefreshMarkUI();
        }
        public override void OpenPanel()
        {
            InstantiatePanelWithPath();
            StandardPanelView();
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(this.handledPanel, true, true, 230));

            AnalyticsManager.LogButtonClick(ButtonName.Achievement);
        }
        protected override void InstantiatePanelWithPath()
        {
            if (handledPanel == null)
            {
                // Fetched from PanelHolderManager once and cached; OpenMainQuestPanel runs on
                // every open.
                handledPanel = PanelHolderManager.Instance.PanelMainQuest;
            }
            handledPanel.GetComponent<MainQuestPanelManager>().OpenMainQuestPanel();
        }
    }
}
