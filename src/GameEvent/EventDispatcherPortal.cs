using Common.Utilities;
using UnityEngine;

namespace GameEvent
{
    public static class EventDispatcherPortal
    {
        public static void Dispatch<T>(T e) => Singleton<EventDispatcher>.Instance.Dispatch(e);

        public static void ShowUIWithCoverEvent(RectTransform rect, bool isOpenning = true, bool forceRemoveCover = false,
            float canvasCoverRadius = 230f, bool showCoroutine = false)
        {
            Dispatch(new global::ShowUIWithCoverEvent(rect, isOpenning, forceRemoveCover, canvasCoverRadius, showCoroutine));
        }
    }
}
