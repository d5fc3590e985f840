// Stand-in host for the Unity player loop (not a Unity type): the example and tests create scenes, step frames and reset the engine through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float DefaultDeltaTime = 1f / 30f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static int loading;
        static bool inFrame;

        /// <summary>Set by Application.Quit (the process does not exit).</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Every address given to Application.OpenURL.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Raised each frame after Update and the coroutines, with Time.deltaTime.</summary>
        public static event Action<float> FrameTick;

        public static void Step() => Step(DefaultDeltaTime);

        public static void Step(float dt)
        {
            if (inFrame) throw new InvalidOperationException("EngineHost.Step called from inside a frame");
            SceneManager.ProcessPending();
            inFrame = true;
            try
            {
                Time.Advance(dt);
                for (int pass = 0; pass < 10; pass++)
                {
                    var toStart = behaviours.Where(b => !b.started && b.isActiveAndEnabled).ToList();
                    if (toStart.Count == 0) break;
                    foreach (var b in toStart)
                        if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
                }
                ForEachRunning("FixedUpdate");
                Physics2D.Simulate(Time.deltaTime);
                ForEachRunning("Update");
                RunInvokes();
                RunRoutines(false);
                FrameTick?.Invoke(Time.deltaTime);
                ForEachRunning("LateUpdate");
                RunRoutines(true);
                foreach (var p in pendingDestroy.ToList())
                    if (p.due <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
            }
            finally { inFrame = false; }
            SceneManager.ProcessPending();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-5f; t += DefaultDeltaTime) Step(DefaultDeltaTime);
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            for (float t = 0; !done(); t += DefaultDeltaTime)
            {
                if (t >= maxSeconds) return false;
                Step(DefaultDeltaTime);
            }
            return true;
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause on every active behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in behaviours.ToList())
                if (b.awoken && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnApplicationPause", paused);
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
            sceneBuilders[name] = build;
        }

        public static void RegisterPrefab(string resourcesPath, GameObject prefab)
        {
            if (!prefab.isAsset && prefab.transform.parent == null)
            {
                bool was = prefab.activeInHierarchy;
                prefab.isAsset = true;
                ActivationChanged(prefab, was);
            }
            prefabs[resourcesPath] = prefab;
        }

        public static GameObject CreatePrefab(string name) => new GameObject(name, true);

        public static T Set<T>(T target, string field, object value)
        {
            FieldInfo f = null;
            for (var t = target.GetType(); t != null && f == null; t = t.BaseType)
                f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f == null) throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, Convert(value, f.FieldType));
            return target;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, value);
            if (value is IEnumerable items && !(value is string))
            {
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments().FirstOrDefault();
                var list = items.Cast<object>().Select(x => Convert(x, elem)).ToList();
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(elem, list.Count);
                    for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
                    return arr;
                }
                var col = (IList)Activator.CreateInstance(type);
                foreach (var x in list) col.Add(x);
                return col;
            }
            return System.Convert.ChangeType(value, type);
        }

        public static void Reset()
        {
            SceneManager.Clear();
            // An OnDisable/OnDestroy may make new objects (a singleton's Instance): they go too.
            for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
                foreach (var go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            sceneNames.Clear(); sceneBuilders.Clear(); prefabs.Clear();
            Resources.ClearCache();
            Physics2D.Clear();
            Time.Reset();
            PlayerPrefs.ClearCache();
            QuitRequested = false;
            OpenedUrls.Clear();
        }

        // ---- internals used by the stand-in ----

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToList();
        internal static bool Loading => loading > 0;

        internal static void BuildScene(string name)
        {
            loading++;
            try { if (sceneBuilders.TryGetValue(name, out var build)) build?.Invoke(); }
            finally { loading--; }
            foreach (var go in objects.ToList()) if (go.activeInHierarchy) Activate(go, false);
        }

        internal static void Adopt(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root.transform, all);
            foreach (var g in all) behaviours.AddRange(g.components.OfType<MonoBehaviour>());
            if (!Loading && root.activeInHierarchy) Activate(root, true);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            if (!Loading && c.gameObject.activeInHierarchy) Activate(c.gameObject, false);
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (Loading || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != was)
            {
                if (now) Activate(go, true); else Deactivate(go);
            }
        }

        static void Activate(GameObject go, bool tree)
        {
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour b) || b.destroyed || !go.activeInHierarchy) continue;
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && !b.onEnableCalled && go.activeInHierarchy) { b.onEnableCalled = true; Call(b, "OnEnable"); }
            }
            if (tree)
                foreach (var child in go.transform.children.ToList())
                    if (child.gameObject.activeInHierarchy) Activate(child.gameObject, true);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour b)
                {
                    StopRoutines(b, null);
                    if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
                }
            foreach (var child in go.transform.children.ToList()) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour bh)
        {
            if (!(bh is MonoBehaviour b) || Loading || !b.awoken || b.go == null || !b.go.activeInHierarchy) return;
            if (b.enabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
        }

        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go.transform, all);
                foreach (var g in all)
                    foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                        if (c.onEnableCalled) { c.onEnableCalled = false; Call(c, "OnDisable"); }
                foreach (var g in all)
                    foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                        if (c.awoken) Call(c, "OnDestroy");
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                foreach (var g in all)
                {
                    foreach (var c in g.components) Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour b)
                {
                    if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                }
                Forget(c);
                c.go?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (var c in t.children) Collect(c, all);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                behaviours.Remove(b);
                StopRoutines(b, null);
                CancelInvokes(b, null);
            }
        }

        static void ForEachRunning(string method)
        {
            foreach (var b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled) Call(b, method);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args = 0)
        {
            if (methods.TryGetValue((type, name + args), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            return methods[(type, name + args)] = m;
        }

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = FindMethod(b.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, arg == null ? null : new[] { arg });
                if (r is IEnumerator e && b.go != null && b.go.activeInHierarchy) StartRoutine(b, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.awoken && !b.destroyed && go.activeInHierarchy) Call(b, name, arg);
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            var c = new Coroutine(owner, e);
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(c); return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var c in routines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || c.owner.go == null || !c.owner.go.activeInHierarchy) { Finish(c); continue; }
                if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (Ready(c)) Advance(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return true;
                case WaitForSeconds _: return Time.time >= c.until - 1e-5f && c.frame < Time.frameCount;
                case CustomYieldInstruction y: return c.frame < Time.frameCount && !y.keepWaiting;
                case Coroutine other: return other.done;
                default: return c.frame < Time.frameCount;
            }
        }

        internal static void StopRoutines(MonoBehaviour owner, object key)
        {
            foreach (var c in routines.ToList())
                if (c.owner == (object)owner && (key == null || key == c || key == c.root)) Finish(c);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) => invokes.Add((owner, method, Time.time + time, repeat));

        internal static void CancelInvokes(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (i.due > Time.time + 1e-5f || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                if (i.repeat >= 0) invokes.Add((i.owner, i.method, i.due + Math.Max(i.repeat, 1e-4f), i.repeat));
                var m = FindMethod(i.owner.GetType(), i.method);
                if (m == null) { Debug.LogError($"Trying to Invoke method: {i.owner.GetType().Name}.{i.method} couldn't be called."); continue; }
                Call(i.owner, i.method);
            }
        }
    }
}
