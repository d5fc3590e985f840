/*
 * Slides a UI element's anchored position toward destMove at speed units per second and switches
 * itself off on arrival. A ClearRectOnGameOverEvent enables it again, so the move can run again.
 */
using UnityEngine;

namespace Gameplay
{
    public class RectTransformMover : MonoBehaviour
    {
        public Vector3 destMove;
        public float speed;
        private RectTransform rectTrans;
        private GameEvent.EventDispatcher eventDispatcher;

        private void Awake()
        {
            eventDispatcher = Common.Utilities.Singleton<GameEvent.EventDispatcher>.Instance;
            rectTrans = GetComponent<RectTransform>();

            // The listener is added in Awake, not OnEnable, so it stays registered while the
            // component is disabled. That is what lets the event switch it back on.
            eventDispatcher.AddListener<ClearRectOnGameOverEvent>(ClearRectHandler);
        }

        private void OnDestroy()
        {
            if(eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<ClearRectOnGameOverEvent>(ClearRectHandler);
            }
        }

        private void ClearRectHandler(ClearRectOnGameOverEvent @event)
        {
            enabled = true;
        }

        private void Update()
        {
            rectTrans.anchoredPosition3D = Vector3.MoveTowards(rectTrans.anchoredPosition3D, destMove, Time.deltaTime * speed);
            if(rectTrans.anchoredPosition3D == destMove)
            {
                enabled = false;
            }
        }
    }
}
