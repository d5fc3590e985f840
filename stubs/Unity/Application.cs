// Stand-in for UnityEngine.Application (Unity engine): player facts, the data folder (env GAME_PERSISTENT_DATA_PATH), Quit and OpenURL recorded in EngineHost.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version => "1.0";
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string identifier => "com.game.app";
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => EngineHost.QuitRequested = true;
        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
}
