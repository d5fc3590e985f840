// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine): the listener list of a UnityEvent (runtime listeners, not copied by Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

        internal void Add(Delegate d) => Listeners.Add(d);
        internal List<Delegate> Listeners => listeners ??= new List<Delegate>();

        public void RemoveAllListeners() => Listeners.Clear();
    }
}
