using CommonComponents.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Core
{
    [Collection("Engine")]
    public class StackSceneManagerTests : GameTest
    {
        public StackSceneManagerTests()
        {
            foreach (var name in new[] {"Home", "Main Menu", "Gameplay"})
                EngineHost.RegisterScene(name, () => new GameObject(name + " root"));
        }

        private static void Load(string scene, bool push)
        {
            StackSceneManager.Instance.LoadScene(scene, push, true, null, 0f);
            SceneBuilder.Frames(3);
        }

        [Fact]
        public void BackPressReturnsBelowAPushedSceneUntilTheRootAndARootLoadForgetsTheStack()
        {
            Load("Main Menu", false);
            var loaded = false;
            StackSceneManager.Instance.LoadScene("Gameplay", true, true, () => loaded = true);
            SceneBuilder.Frames(3);
            Assert.True(loaded);
            Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);

            StackSceneManager.Instance.BackPress(true);
            SceneBuilder.Frames(3);
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);

            StackSceneManager.Instance.BackPress(true);
            SceneBuilder.Frames(3);
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
            Assert.True(GameEventSystem.Enable);

            Load("Gameplay", true);
            Load("Home", false);
            StackSceneManager.Instance.BackPress(true);
            SceneBuilder.Frames(3);
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }
    }
}
