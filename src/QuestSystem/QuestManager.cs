/*
 * Base for quest managers: it holds the quest asset array and the shared event dispatcher, and
 * reacts to ReInitDataEvent through an overridable handler. Subclasses that override Awake and
 * OnDestroy must call the base versions so the listener is added and removed.
 */
using Common.Utilities;
using GameEvent.Contracts;
using GameEvent.Events.Common;
using UnityEngine;

namespace QuestSystem
{
    public class QuestManager : MonoBehaviour
    {
        protected GameEvent.EventDispatcher eventDispatcher;
        [SerializeField] protected QuestElementDatabase[] questDatabase = new QuestElementDatabase[] { };

        public QuestElementDatabase[] QuestDatabase { get => questDatabase; set => questDatabase = value; }

        protected virtual void Awake()
        {
            eventDispatcher = Singleton<GameEvent.EventDispatcher>.Instance;
            eventDispatcher.AddListener<ReInitDataEvent>(HandleOnReInitDataEvent);
        }

        protected virtual void OnDestroy()
        {
            eventDispatcher.RemoveListener<ReInitDataEvent>(HandleOnReInitDataEvent);
        }

        public int GetQuestCount()
        {
            return questDatabase.Length;
        }

        public virtual void GetDatabase() { }

        /// <summary>
        /// A no-op that this class never subscribes; subclasses add their own listener.
        /// </summary>
        protected virtual void HandleOnReported(ReportQuestDataEvent @event) { }
        protected virtual void HandleOnReInitDataEvent(ReInitDataEvent @event) { }
    }
}
