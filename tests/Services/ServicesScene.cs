using System;
using System.IO;
using System.Reflection;
using Services;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests.Services
{
    /// <summary>The Home scene's GameSingleton object with the service managers, on a fresh device folder.</summary>
    public sealed class ServicesScene : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "services-tests-" + Guid.NewGuid().ToString("N"));
        public GameSingleton Singleton { get; private set; }

        public ServicesScene()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", Folder);
            EngineHost.Reset();
            EngineHost.RegisterScene("Home", () =>
            {
                var go = new GameObject("GameSingleton");
                Singleton = go.AddComponent<GameSingleton>();
                EngineHost.Set(Singleton, "authenticationManager", go.AddComponent<AuthenticationManager>());
                EngineHost.Set(Singleton, "cloudDataManager", go.AddComponent<CloudDataManager>());
                EngineHost.Set(Singleton, "pvpManager", go.AddComponent<PvPManager>());
                EngineHost.Set(Singleton, "inappPurchaseManager", go.AddComponent<InappPurchaseManager>());
                EngineHost.Set(Singleton, "gameSettingManager", go.AddComponent<GameSettingManager>());
                EngineHost.Set(Singleton, "mainQuestManager", go.AddComponent<QuestSystem.MainQuestManager>());
                EngineHost.Set(Singleton, "tutorialManager", go.AddComponent<Tutorial.TutorialManager>());
            });
            SceneManager.LoadScene("Home");
            EngineHost.Step();
            // The store controller is static (one per app run): point it at this run's manager.
            foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
                typeof(InappPurchaseManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public AuthenticationManager Auth => Singleton.AuthenticationManager;

        /// <summary>Steps frames until the SDK stand-ins' answers (given at the next frame) have all run.</summary>
        public static void Settle(int frames = 5)
        {
            for (int i = 0; i < frames; i++) EngineHost.Step();
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", null);
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
