/*
 * Drives the daily quest panel: it builds one scroll item per daily quest on first open, fills
 * each item from the quest's asset and the player's saved progress, and keeps the items ordered by
 * fill rate. Awake wires the panel to the finished-daily-quest event and to language changes, and
 * OnDestroy removes both. While the panel is active, a coroutine counts down to the midnight after
 * the last login, then resets the daily data and redraws every item. Claiming a reward reports one
 * completed daily quest, finishes it in the daily manager and redraws that quest through
 * ConfirmGetReward.
 */
using Common.Utilities;
using GameEvent.Contracts;
using GameEvent.Events.Common;
using QuestSystem;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace QuestSystem
{
    public class DailyQuestPanelManager : QuestPanelManager
    {
        [Header("Daily Quest Panel")]
        [SerializeField] protected RectTransform dailyScrollContent = null;
        /// <summary>
        /// Shows the time left until the daily reset, cut to eight characters (hh:mm:ss).
        /// </summary>
        [SerializeField] private Text textCountDown = null;

        private DailyQuestManager dailyQuestManager;
        protected override void Awake()
        {
            // Runs before the listener is added, because eventDispatcher is used on the next lines
            // and is not assigned in this class.
            base.Awake();

            eventDispatcher.AddListener<FinishSomeDailyQuesEvent>(HandleOnSomeDailyQuestFinished);
            dailyQuestManager = GameSingleton.Instance.DailyQuestManager;
            // A language change redraws every item, so names and descriptions are looked up again.
            GameSettingManager.onLanguageUpdated += PresentDailyQuestItemList;

        }
        protected virtual void OnDestroy()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<FinishSomeDailyQuesEvent>(HandleOnSomeDailyQuestFinished);
            }
            GameSettingManager.onLanguageUpdated -= PresentDailyQuestItemList;

        }
        private void HandleOnSomeDailyQuestFinished(FinishSomeDailyQuesEvent @event)
        {
            // Redraws only the finished quest's item, then re-sorts because its fill rate changed.
            PresentParticularDailyQuest(@event.questType);
            SortListQuest();
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            // Unity stops this coroutine when the panel is deactivated, so each enable starts one
            // countdown.
            StartCoroutine(DoCountDown());

            ApplicationHandler.AddBackPressListenner(ClosePanel, gameObject);
        }

        private IEnumerator DoCountDown()
        {
            // The target is midnight at the start of the day after LastLogin, not after the
            // current time: a last login at 15:40 gives 00:00 of the next day, 8h20m after that
            // login.
            DateTime theNextDay = dailyQuestManager.PlayerData.LastLogin.AddDays(1);
            theNextDay = new DateTime(theNextDay.Year, theNextDay.Month, theNextDay.Day, 0, 0, 0);
            TimeSpan timeSpan = new TimeSpan();

            while (true)
            {
                timeSpan = (theNextDay - DateTime.Now);
                // Rebuilds the span from its total hours. The string is then cut to 8 characters
                // so the fractional seconds drop, for example 08:19:59.4821000 becomes 08:19:59.
                timeSpan = TimeSpan.FromHours(timeSpan.TotalHours);
                textCountDown.text = timeSpan.ToString().Length > 8 ? timeSpan.ToString().Remove(8) : timeSpan.ToString();
                yield return CommonStaticFields.WaitForSeconds(1f);
                // Within a second of the reset, it waits one more second so the new day has begun,
                // resets the daily data, aims at the following midnight and redraws all items.
                if (timeSpan.TotalSeconds <= 1)
                {
                    yield return CommonStaticFields.WaitForSeconds(1f);
                    dailyQuestManager.InitOrResetData();
                    theNextDay = theNextDay.AddDays(1);
                    PresentDailyQuestItemList();
                }
            }
        }

        public void OpenDailyQuestPanel()
        {
            // Activated first so OnEnable starts the countdown and registers the back-press
            // handler before the items are filled.
            gameObject.SetActive(true);
            // Items are created only on the first open, and later opens reuse them.
            if (listQuestItem.Count == 0)
                GenerateDailyQuestItemList();

            // Content height is the item count times elementHeight, for example 6 items at 120
            // units give 720.
            dailyScrollContent.sizeDelta = new Vector2(dailyScrollContent.sizeDelta.x, listQuestItem.Count * elementHeight);
            PresentDailyQuestItemList();
            SortListQuest();
        }

        /// <summary>
        /// Instantiates one QuestScrollItem per daily quest under dailyScrollContent, resetting
        /// scale and local position after SetParent, and passes false to GetRootReference where the
        /// main panel passes true.
        /// </summary>
        private void GenerateDailyQuestItemList()
        {
            int numberOfQuest = dailyQuestManager.GetQuestCount();

            QuestScrollItem questScrollItemc = null;

            GameObject questItem = null;
            RectTransform questItemRecTrans;

            for (int i = 0; i < numberOfQuest; i++)
            {
                questItem = Instantiate(questItemPrefab);
                questItemRecTrans = questItem.GetComponent<RectTransform>();
                questItemRecTrans.SetParent(dailyScrollContent);
                questItemRecTrans.localScale = Vector3.one;
                questItemRecTrans.localPosition = Vector3.zero;

                questScrollItemc = questItem.GetComponent<QuestScrollItem>();
                questScrollItemc.GetRootReference(this, false);
                listQuestItem.Add(questScrollItemc);
            }
        }

        /// <summary>
        /// Redraws each quest by database index, relying on listQuestItem holding one item per
        /// quest.
        /// </summary>
        private void PresentDailyQuestItemList()
        {
            int numberOfQuest = dailyQuestManager.GetQuestCount();

            for (int i = 0; i < numberOfQuest; i++)
            {
                PresentParticularDailyQuest(i);
            }
        }
        /// <summary>
        /// Sets the shared elementDatabase, questPlayerData and elementUI fields. If the level has
        /// reached the number of levels, the item is shown as finished; otherwise the fill is
        /// progress over that level's target, for example 3 of 10 gives 0.3. The item is picked by
        /// the same index used for QuestDatabase.
        /// </summary>
        private void PresentParticularDailyQuest(int dailyQuestIndex)
        {
            elementDatabase = dailyQuestManager.QuestDatabase[dailyQuestIndex];
            EQuestType questType = elementDatabase.QuestType;
            questPlayerData = dailyQuestManager.GetQuestDataStructOfType(questType);
            int curLvl = questPlayerData.currentLevel;
            elementUI = elementDatabase.GetStructQuestUI(elementUI, questPlayerData.currentLevel);
            if (curLvl >= elementDatabase.GetNumberOfQuestLevel())
            {
                listQuestItem[dailyQuestIndex].PresentQuestData(elementDatabase.QuestType, true, elementUI);
            }
            else
            {
                int curValue = questPlayerData.currentProgress;
                int target = elementDatabase.GetQuestTargetOfALevel(questPlayerData.currentLevel);
                elementUI.questBarFillAmount = (float)curValue / target;
                elementUI.playerProgress = curValue;
                elementUI.targer = target;

                listQuestItem[dailyQuestIndex].PresentQuestData(elementDatabase.QuestType, false, elementUI);
            }
        }

        /// <summary>
        /// Finds the item by its QuestType rather than by position, so it matches after sorting has
        /// reordered the list. It stops at the first match and does nothing if no item has that
        /// type.
        /// </summary>
        private void PresentParticularDailyQuest(EQuestType questType)
        {
            int numberOfQuest = listQuestItem.Count;
            for (int i = 0; i < numberOfQuest; i++)
            {
                if (listQuestItem[i].QuestType == questType)
                {
                    questPlayerData = dailyQuestManager.GetQuestDataStructOfType(questType);
                    int curLvl = questPlayerData.currentLevel;
                    elementDatabase = dailyQuestManager.GetQuestDatabase(questType);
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
        /// First a CompleteDailyQuest report with amount 1 goes out, which MainQuestManager adds to
        /// that quest's progress. Then come the base claim, the daily manager's finish and, last,
        /// the redraw in ConfirmGetReward.
        /// </summary>
        public override void ClaimSomeCompletedQuest(EQuestType questType, bool isMainQuest)
        {
            eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.CompleteDailyQuest, 1));
            base.ClaimSomeCompletedQuest(questType, isMainQuest);
            dailyQuestManager.FinishDailyQuest(questType);

            ConfirmGetReward();
        }
        void SortListQuest()
        {
            // Sorts ascending by fillRate, then calls SetAsFisrt on each item in that order.
            listQuestItem.Sort((a, b) => { return a.fillRate.CompareTo(b.fillRate); });
            for (int i = 0; i < listQuestItem.Count; i++)
            {
                listQuestItem[i].SetAsFisrt();
            }
        }
        public override void ConfirmGetReward()
        {
            base.ConfirmGetReward();
            // Redraws only questInProcess; unlike the main panel, no re-sort follows.
            PresentParticularDailyQuest(questInProcess);
        }
        public override void ClosePanel()
        {
            // Dispatches the cover event with its second argument false, where opening passes
            // true, then lets PanelHolderManager close the panel.
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true, 230));
            PanelHolderManager.Instance.ClosePanel(GamePanel.DailyQuest);
        }
    }
}
