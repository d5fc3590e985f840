using System.Reflection;
using Services;

namespace Tests.Services
{
    /// <summary>The Home scene booted as the player starts the game, for the service jobs.</summary>
    public abstract class ServicesTest : GameTest
    {
        protected readonly HomeScene.Objects Home;

        protected ServicesTest()
        {
            // The store controller is static (one per app run): this run's Home initialises it anew.
            foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
                typeof(InappPurchaseManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Home = BootHome();
        }

        protected static GameSingleton Game => GameSingleton.Instance;
        protected static AuthenticationManager Auth => GameSingleton.Instance.AuthenticationManager;

        /// <summary>Steps frames so that the SDK stand-ins' answers (given at the next frame) have all run.</summary>
        protected static void Settle(int frames = 5) => SceneBuilder.Frames(frames);
    }
}
