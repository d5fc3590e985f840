using CommonComponents.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Core
{
    [Collection("Engine")]
    public class StackSceneManagerTests : CoreScene
    {
        public StackSceneManagerTests()
        {
            foreach (var name in new[] {"Home", "Main Menu", "Gameplay"})
                EngineHost.RegisterScene(name, () => new GameObject(name + " root"));
        }

        private static void Load(string scene, bool push)
        {
            StackSceneManager.Instance.LoadScene(scene, push, true, null, 0f);
            Frames();
        }

        [Fact]
        public void BackPressReturnsBelowAPushedSceneAndStopsAtTheRoot()
        {
            Load("Main Menu", false);
            var loaded = false;
            StackSceneManager.Instance.LoadScene("Gameplay", true, true, () => loaded = true);
            Frames();
            Assert.True(loaded);
            Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);

            StackSceneManager.Instance.BackPress(true);
            Frames();
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);

            StackSceneManager.Instance.BackPress(true);
            Frames();
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
            Assert.True(GameEventSystem.Enable);
        }

        [Fact]
        public void LoadingARootSceneForgetsTheStack()
        {
            Load("Main Menu", false);
            Load("Gameplay", true);
            Load("Home", false);

            StackSceneManager.Instance.BackPress(true);
            Frames();

            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }
    }
}
