/*
 * Base class for quest panels: it holds quest list state and provides virtual hooks for claiming
 * and closing that subclasses extend.
 */
using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Common;
using Managers.Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace QuestSystem
{
    public class QuestPanelManager : MonoBehaviour
    {
        protected EventDispatcher eventDispatcher;
        
        [SerializeField]
        protected GameObject questItemPrefab;
        
        [Header("Quest Panel")] 
        [SerializeField]
        protected RectTransform questViewContent;
        
        protected QuestElementDatabase elementDatabase;

        protected List<QuestScrollItem> listQuestItem = new List<QuestScrollItem>();
        
        protected QuestElementUI elementUI;

        protected QuestDataStruct questPlayerData = new QuestDataStruct();

        [SerializeField]
        protected float elementHeight = 128;
        
        protected EQuestType questInProcess;

        /// <summary>
        /// Caches the dispatcher that ClosePanel uses; overrides should call the base method so it
        /// is set.
        /// </summary>
        protected virtual void Awake()
        {
            eventDispatcher = Singleton<EventDispatcher>.Instance;
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
        
        /// <summary>
        /// The base method only records which quest type is being claimed; QuestScrollItem calls it
        /// from ClaimReward.
        /// </summary>
        public virtual void ClaimSomeCompletedQuest(EQuestType questType, bool isMainQuest)
        {
            questInProcess = questType;
        }
        
        public virtual void ConfirmGetReward()
        {
        }

        public virtual void ClosePanel()
        {
            // Closing works by dispatching ShowUIWithCoverEvent for this panel's own RectTransform
            // rather than by deactivating it here.
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true, 230));
        }
    }
}
