/*
 * Drives the main quest panel the same way as the daily one, with MainQuestManager as the data
 * source and questViewContent as the scroll content. On the first open, the panel is activated and
 * item creation is delayed 0.17 seconds through Invoke; later opens redraw and sort the existing
 * items before activating. A finished-main-quest event or a language change redraws items, and
 * claiming hands the quest to MainQuestManager.FinishMainQuest before redrawing and re-sorting it.
 */
using Common.Utilities;
using GameEvent.Contracts;
using GameEvent.Events.Common;
using QuestSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuestSystem
{
    public class MainQuestPanelManager : QuestPanelManager
    {
        MainQuestManager mainQuestManager;
        protected override void Awake()
        {
            base.Awake();
            eventDispatcher.AddListener<FinishSomeMainQuesEvent>(HandleOnSomeMainQuestFinished);
            // Language changes redraw every item so localized text is looked up again.
            GameSettingManager.onLanguageUpdated += PresentMainQuestItemList;
            mainQuestManager = GameSingleton.Instance.MainQuestManager;
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            ApplicationHandler.AddBackPressListenner(ClosePanel, gameObject);
        }
        protected virtual void OnDestroy()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<FinishSomeMainQuesEvent>(HandleOnSomeMainQuestFinished);
            }
            GameSettingManager.onLanguageUpdated -= PresentMainQuestItemList;
        }
        private void HandleOnSomeMainQuestFinished(FinishSomeMainQuesEvent @event)
        {
            PresentParticularMainQuest(@event.questType);
            SortListQuest();
        }

        public void OpenMainQuestPanel()
        {
            if (listQuestItem.Count == 0)
            {
                gameObject.SetActive(true);
                // Invoke finds the method by its name string, so renaming ShowMainQuestContent
                // stops this call without a compile error.
                Invoke("ShowMainQuestContent", 0.17f);
            }
            else
            {
                // Existing items are redrawn and sorted before the panel becomes active.
                PresentMainQuestItemList();
                SortListQuest();
                gameObject.SetActive(true);
            }
        }
        private void ShowMainQuestContent()
        {
            // Checked again because a delayed call can arrive after items exist, for example when
            // the panel is opened twice within 0.17 seconds and two calls are queued.
            if (listQuestItem.Count == 0)
            {
                GenerateMainQuestItemList();

                // Height is the item count times elementHeight, for example 12 items at 100 give
                // 1200.
                questViewContent.sizeDelta = new Vector2(questViewContent.sizeDelta.x, listQuestItem.Count * elementHeight);
                PresentMainQuestItemList();
                SortListQuest();
            }
        }

        /// <summary>
        /// Creates one item per quest asset under questViewContent and passes true to
        /// GetRootReference, where the daily panel passes false.
        /// </summary>
        private void GenerateMainQuestItemList()
        {
            int numberOfQuest = mainQuestManager.GetQuestCount();

            QuestScrollItem questScrollItemc = null;

            GameObject questItem = null;
            RectTransform questItemRecTrans;

            for (int i = 0; i < numberOfQuest; i++)
            {
                questItem = Instantiate(questItemPrefab);
                questItemRecTrans = questItem.GetComponent<RectTransform>();
                questItemRecTrans.SetParent(questViewContent);
                questItemRecTrans.localScale = Vector3.one;
                questItemRecTrans.localPosition = Vector3.zero;

                questScrollItemc = questItem.GetComponent<QuestScrollItem>();
                questScrollItemc.GetRootReference(this, true);
                listQuestItem.Add(questScrollItemc);
            }
        }

        private void PresentMainQuestItemList()
        {
            int numberOfQuest = mainQuestManager.GetQuestCount();

            for (int i = 0; i < numberOfQuest; i++)
            {
                PresentParticularMainQuest(i);
            }
        }
        /// <summary>
        /// Uses the same index for QuestDatabase and listQuestItem. A quest whose level has reached
        /// the level count is shown as finished; otherwise the fill is progress over target, for
        /// example 7 of 10 gives 0.7.
        /// </summary>
        private void PresentParticularMainQuest(int mainQuestIndex)
        {


            elementDatabase = mainQuestManager.QuestDatabase[mainQuestIndex];
            EQuestType questType = elementDatabase.QuestType;
            questPlayerData = mainQuestManager.GetQuestDataStructOfType(questType);
            int curLvl = questPlayerData.currentLevel;
            elementUI = elementDatabase.GetStructQuestUI(elementUI, questPlayerData.currentLevel);
            if (curLvl >= elementDatabase.GetNumberOfQuestLevel())
            {
                listQuestItem[mainQuestIndex].PresentQuestData(elementDatabase.QuestType, true, elementUI);
            }
            else
            {
                int curValue = questPlayerData.currentProgress;
                int target = elementDatabase.GetQuestTargetOfALevel(questPlayerData.currentLevel);
                elementUI.questBarFillAmount = (float)curValue / target;
                elementUI.playerProgress = curValue;
                elementUI.targer = target;

                listQuestItem[mainQuestIndex].PresentQuestData(elementDatabase.QuestType, false, elementUI);
            }
        }
        /// <summary>
        /// Looks the item up by QuestType, so it matches after sorting has reordered listQuestItem,
        /// and stops at the first match.
        /// </summary>
        private void PresentParticularMainQuest(EQuestType questType)
        {
            int numberOfQuest = listQuestItem.Count;
            for (int i = 0; i < numberOfQuest; i++)
            {
                if (listQuestItem[i].QuestType == questType)
                {
                    questPlayerData = mainQuestManager.GetQuestDataStructOfType(questType);
                    int curLvl = questPlayerData.currentLevel;
                    elementDatabase = mainQuestManager.GetQuestDatabase(questType);
                    elementUI = elementDatabase.GetStructQuestUI(elementUI, questPlayerData.currentLevel);
                    if (curLvl >= elementDatabase.GetNumberOfQuestLevel())
                    {
                        listQuestItem[i].PresentQuestData(elementDatabase.QuestType, true, elementUI);
                    }
                    else
                    {
                        int curValue = questPlayerData.currentProgress;
                        int target = elementDatabase.GetQuestTargetOfALevel(questPlayerData.currentLevel);
                        elementUI.questBarFillAmount = (float)curValue / target;
                        elementUI.playerProgress = curValue;
                        elementUI.targer = target;

                        listQuestItem[i].PresentQuestData(elementDatabase.QuestType, false, elementUI);
                    }

                    break;
                }
            }
        }
        /// <summary>
        /// Sorts ascending by fillRate, then calls SetAsFisrt on each item in that order.
        /// </summary>
        void SortListQuest()
        {
            listQuestItem.Sort((a, b) => { return a.fillRate.CompareTo(b.fillRate); });
            for (int i = 0; i < listQuestItem.Count; i++)
            {
                listQuestItem[i].SetAsFisrt();
            }
        }
        /// <summary>
        /// The base claim runs first, then FinishMainQuest grants the reward and levels the quest
        /// up, and ConfirmGetReward redraws it.
        /// </summary>
        public override void ClaimSomeCompletedQuest(EQuestType questType, bool isMainQuest)
        {
            base.ClaimSomeCompletedQuest(questType, isMainQuest);
            mainQuestManager.FinishMainQuest(questType);

            ConfirmGetReward();
        }
        public override void ConfirmGetReward()
        {
            base.ConfirmGetReward();

            // Redraws questInProcess, now at its next level, and re-sorts because its fill rate
            // changed.
            PresentParticularMainQuest(questInProcess);
            SortListQuest();
        }
        public override void ClosePanel()
        {
            // Passes false as the second argument, where opening passes true, then
            // PanelHolderManager closes the panel.
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true, 230));
            PanelHolderManager.Instance.ClosePanel(GamePanel.MainQuest);
        }
    }
}
