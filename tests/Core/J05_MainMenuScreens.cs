using CommonComponents.UiControler;
using MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Core
{
    [Collection("Engine")]
    public class J05_MainMenuScreens : GameTest
    {
        [Fact]
        public void NavigationButtonsSwitchScreensAndBackReturns()
        {
            GameObject village = null, shop = null;
            ButtonLoadScene shopButton = null;
            ButtonBack backButton = null;
            EngineHost.RegisterScene("Main Menu", () =>
            {
                village = new GameObject("Village");
                shop = new GameObject("Shop");
                var root = new GameObject("MainMenu");
                root.SetActive(false);
                var manager = root.AddComponent<MainMenuManager>();
                EngineHost.Set(manager, "screens", new System.Collections.Generic.List<MainMenuManager.ScreenPanel>
                {
                    new MainMenuManager.ScreenPanel {screen = ScreenMainMenu.Village, panel = village},
                    new MainMenuManager.ScreenPanel {screen = ScreenMainMenu.Shop, panel = shop},
                });
                root.SetActive(true);
                shopButton = EngineHost.Set(new GameObject("ButtonMall").AddComponent<ButtonLoadScene>(), "scene", ScreenMainMenu.Shop);
                backButton = new GameObject("ButtonBack").AddComponent<ButtonBack>();
            });
            MainMenuManager.currentScreen = ScreenMainMenu.Village;
            SceneManager.LoadScene("Main Menu");
            SceneBuilder.Frames(3);
            Assert.True(village.activeSelf);
            Assert.False(shop.activeSelf);

            shopButton.GotoScene();

            Assert.Equal(ScreenMainMenu.Shop, MainMenuManager.currentScreen);
            Assert.True(shop.activeSelf);
            Assert.False(village.activeSelf);

            backButton.BackToLastScene();

            Assert.Equal(ScreenMainMenu.Village, MainMenuManager.currentScreen);
            Assert.True(village.activeSelf);
            Assert.False(shop.activeSelf);
        }
    }
}
