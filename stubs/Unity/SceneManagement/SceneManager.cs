// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): at the end of the frame (or the next step) a load swaps the scene for the one EngineHost.RegisterScene builds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<string> pending = new List<string>();
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => pending.Add(sceneName);

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var name = pending[0];
                pending.RemoveAt(0);
                foreach (var go in EngineHost.SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad))
                    EngineHost.DestroyNow(go);
                active = new Scene(name, EngineHost.sceneNames.IndexOf(name));
                EngineHost.BuildScene(name);
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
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
