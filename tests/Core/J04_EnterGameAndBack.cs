using System.Collections.Generic;
using CommonComponents.Managers;
using CommonComponents.UiControler;
using MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Core
{
    [Collection("Engine")]
    public class J04_EnterGameAndBack : GameTest
    {
        private GameObject village, maps;

        private void BuildMainMenu()
        {
            village = new GameObject("Village");
            maps = new GameObject("Maps");
            var root = new GameObject("MainMenu");
            root.SetActive(false);
            EngineHost.Set(root.AddComponent<MainMenuManager>(), "screens", new List<MainMenuManager.ScreenPanel>
            {
                new MainMenuManager.ScreenPanel {screen = ScreenMainMenu.Village, panel = village},
                new MainMenuManager.ScreenPanel {screen = ScreenMainMenu.Maps, panel = maps},
            });
            root.SetActive(true);
        }

        [Fact]
        public void PlayLoadsTheMainMenuWithTheSeededStackAndBackReturnsFromBattle()
        {
            EngineHost.RegisterScene("Main Menu", BuildMainMenu);
            EngineHost.RegisterScene("Gameplay", () => new GameObject("Battle"));
            PlayerPrefs.SetString("GameSetting", "{\"isSelectedLanguage\":true}");
            var scene = BootHome();
            var home = scene.Home;
            Assert.Equal(1f, scene.Slider.value);
            Assert.Single(Object.FindObjectsOfType<GameSingleton>());

            Assert.True(ApplicationHandler.OnBackPress());
            var quitPopup = scene.PopupQuitConfirm;
            Assert.True(quitPopup.activeSelf);
            home.CancelQuit();
            Assert.False(quitPopup.activeSelf);

            home.GotoMainMenu();
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Main Menu", 5f));
            Assert.Equal(ScreenMainMenu.Maps, MainMenuManager.currentScreen);
            Assert.True(maps.activeSelf);
            Assert.False(village.activeSelf);
            Assert.Equal(0, StackSceneManager.Instance.MapScreenInfo.MapId);

            new GameObject("ButtonBack").AddComponent<ButtonBack>().BackToLastScene();
            Assert.Equal(ScreenMainMenu.Village, MainMenuManager.currentScreen);
            Assert.True(village.activeSelf);

            StackSceneManager.Instance.LoadScene("Gameplay", true);
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Gameplay", 5f));
            StackSceneManager.Instance.BackPress(true);
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Main Menu", 5f));
            Assert.NotNull(GameSingleton.Instance);
        }

        [Fact]
        public void BackupThenQuitWhileHomeIsLoadingLeavesInputOn()
        {
            var scene = HomeScene.Load();
            scene.Home.BackupThenQuit();
            Assert.True(GameEventSystem.Enable);
        }
    }
}
