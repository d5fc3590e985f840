using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Boot
{
    public class BootTests : GameTest
    {
        [Fact]
        public void J01_Boot()
        {
            var first = BootHome();
            Assert.Equal(1f, first.Slider.value);
            Assert.True(first.NonAuthenticatedButtons.activeSelf);
            Assert.False(first.AuthenticatedButtons.activeSelf);

            var again = HomeScene.Load();
            Assert.True(EngineHost.RunUntil(() => HomeScene.Booted(again), 10f));
            Assert.Single(Object.FindObjectsOfType<GameSingleton>());
            Assert.Same(GameSingleton.Instance, Object.FindObjectsOfType<GameSingleton>().Single());
        }
    }
}
