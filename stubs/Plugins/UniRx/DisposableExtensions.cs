// Stand-in for UniRx's AddTo and ObservableDestroyTrigger: hands a subscription to a CompositeDisposable, or disposes it when a GameObject is destroyed.
using System;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            return disposable.AddTo(component.gameObject);
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>() ?? gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.Items.Add(disposable);
            return disposable;
        }
    }
}

namespace UniRx.Triggers
{
    // Disposes what AddTo gave it when its GameObject is destroyed.
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly List<IDisposable> Items = new List<IDisposable>();

        private void OnDestroy()
        {
            foreach (var d in Items.ToArray()) d.Dispose();
            Items.Clear();
        }
    }
}
