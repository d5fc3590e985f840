// Stand-in for UnityEngine.MonoBehaviour (Unity engine): script base; lifecycle, coroutines and Invoke are run by EngineHost.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return EngineHost.StartRoutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) => EngineHost.StopRoutines(this, routine);
        public void StopCoroutine(Coroutine routine) => EngineHost.StopRoutines(this, routine);
        public void StopAllCoroutines() => EngineHost.StopRoutines(this, null);

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineHost.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => EngineHost.CancelInvokes(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
