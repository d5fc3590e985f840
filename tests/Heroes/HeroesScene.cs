using Common.Utilities;
using PlayerData;
using UnityEngine;

namespace Tests.Heroes
{
    // Scene objects of the hero, item and quest jobs; Restart keeps the device folder, as when the
    // game is started again.
    public static class HeroesScene
    {
        public static PlayerManager Player => Singleton<PlayerManager>.Instance;

        public static void Restart() => EngineHost.Reset();

        // The GameSingleton object of the Home scene (no managers are needed from it here).
        public static GameSingleton GameSingleton() => new GameObject("GameSingleton").AddComponent<global::GameSingleton>();
    }
}
