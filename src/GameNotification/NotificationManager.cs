using System.Collections.Generic;
using GameEvent.Events.Notification;
using UniRx;
using UnityEngine;

namespace GameNotification
{
    // Keeps the badge count of each category from the notification events.
    public class NotificationManager : MonoBehaviour
    {
        private readonly Dictionary<NotiCategory, int> values = new Dictionary<NotiCategory, int>();
        private readonly CompositeDisposable disposable = new CompositeDisposable();

        private void Awake()
        {
            MessageBroker.Default.Receive<OnSetNotificationValueEvent>().Subscribe(e => values[e.Category] = e.Value).AddTo(disposable);
            MessageBroker.Default.Receive<OnAddNotifiValue>().Subscribe(e => values[e.Category] = GetValue(e.Category) + e.Value).AddTo(disposable);
            MessageBroker.Default.Receive<RefreshNotifi>().Subscribe(e => values[e.Category] = 0).AddTo(disposable);
        }

        private void OnDestroy()
        {
            disposable.Dispose();
        }

        public int GetValue(NotiCategory category) => values.TryGetValue(category, out var v) ? v : 0;
    }
}
