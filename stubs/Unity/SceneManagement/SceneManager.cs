// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): loads at the end of the frame (or the next step);
// a load destroys what DontDestroyOnLoad did not keep, runs the builder registered with EngineHost.RegisterScene, then raises sceneLoaded.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode, null));
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        static string NameOf(int index) => index >= 0 && index < EngineHost.sceneNames.Count ? EngineHost.sceneNames[index] : "Scene" + index;

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                if (p.op != null && !p.op.allowSceneActivation) return;
                pending.RemoveAt(0);
                if (p.mode == LoadSceneMode.Single)
                    foreach (var go in EngineHost.SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad))
                        EngineHost.DestroyNow(go);
                var scene = new Scene(p.name, EngineHost.sceneNames.IndexOf(p.name));
                if (p.mode == LoadSceneMode.Single) active = scene;
                EngineHost.BuildScene(p.name);
                p.op?.Complete();
                sceneLoaded?.Invoke(scene, p.mode);
            }
        }

        internal static void Clear()
        {
            pending.Clear();
            active = default;
            sceneLoaded = null;
        }
    }
}
