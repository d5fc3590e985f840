// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): calls its listeners.
using System;
using System.Linq;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke()
        {
            foreach (UnityAction a in Listeners.ToList()) a();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in Listeners.ToList()) a(arg0);
        }
    }
}
