using System;
using System.Collections.Generic;
using Common.Utilities;

namespace GameEvent
{
    public class EventDispatcher : Singleton<EventDispatcher>
    {
        private readonly Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

        public void AddListener<T>(Action<T> handler)
        {
            if (handler == null) return;
            if (!listeners.TryGetValue(typeof(T), out var list))
                listeners[typeof(T)] = list = new List<Delegate>();
            list.Add(handler);
        }

        public void RemoveListener<T>(Action<T> handler)
        {
            if (handler != null && listeners.TryGetValue(typeof(T), out var list))
                list.Remove(handler);
        }

        public void Dispatch<T>(T e)
        {
            if (!listeners.TryGetValue(typeof(T), out var list) || list.Count == 0) return;
            foreach (var d in list.ToArray())
                if (list.Contains(d))
                    ((Action<T>)d)(e);
        }
    }
}
