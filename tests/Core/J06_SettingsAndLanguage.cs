using System.Collections.Generic;
using System.Linq;
using MainMenu;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Core
{
    [Collection("Engine")]
    public class J06_SettingsAndLanguage : GameTest
    {
        private static AvatarCollection Avatars(int count)
        {
            var avatars = ScriptableObject.CreateInstance<AvatarCollection>();
            return EngineHost.Set(avatars, "avatars", Enumerable.Range(0, count).Select(i => Resources.Load<Sprite>("Avatar/" + i)).ToList());
        }

        private static GameSingleton GameSingletonObject()
        {
            var go = new GameObject("GameSingleton");
            go.SetActive(false);
            var gs = go.AddComponent<GameSingleton>();
            EngineHost.Set(gs, "authenticationManager", go.AddComponent<AuthenticationManager>());
            EngineHost.Set(gs, "cloudDataManager", go.AddComponent<CloudDataManager>());
            EngineHost.Set(gs, "gameSettingManager", go.AddComponent<GameSettingManager>());
            EngineHost.Set(gs, "avatarCollection", Avatars(4));
            EngineHost.Set(gs, "languageIcons", Avatars(5));
            go.SetActive(true);
            return gs;
        }

        private static Button LanguageButton(int i)
        {
            var go = new GameObject("Lang" + i);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        [Fact]
        public void TogglesLanguageAndAvatarAreAppliedAndKept()
        {
            var singleton = GameSingletonObject();
            var selecter = SceneBuilder.Build<PanelLanguageSelecter>("PanelLanguageSelecter", s => EngineHost.Set(s, "buttons",
                Enumerable.Range(0, 5).Select(LanguageButton).ToList()), active: false);
            var avatarPrefab = EngineHost.CreatePrefab("AvatarElement");
            var element = avatarPrefab.AddComponent<AvatarElementButton>();
            EngineHost.Set(element, "avatarImage", avatarPrefab.AddComponent<Image>());
            EngineHost.Set(element, "rectTransform", avatarPrefab.AddComponent<RectTransform>());
            var avatarPanel = SceneBuilder.Build<AvatarPanelController>("PanelSelectAvatar", p =>
            {
                EngineHost.Set(p, "avatarPrefab", element);
                EngineHost.Set(p, "listAvatar", new List<RectTransform>());
            }, active: false);
            SceneBuilder.Build<PanelHolderManager>("PanelHolder", h =>
            {
                EngineHost.Set(h, "panelLanguageSelecter", selecter.transform.rectTransform());
                EngineHost.Set(h, "panelSelectAvatar", avatarPanel.transform.rectTransform());
            });
            var cover = SceneBuilder.Field<GameObject>(SceneBuilder.Build<ScreenCoverManager>("ScreenCover"), "coverCanvas");
            var settings = SceneBuilder.Build<SettingPanelController>("PanelSetting");
            SceneBuilder.Frames(3);

            settings.ChangeLanguage();
            Assert.True(selecter.gameObject.activeInHierarchy);
            Assert.True(cover.activeSelf);
            selecter.SelectLanguage((int) Language.VIE);
            selecter.Change();

            Assert.False(selecter.gameObject.activeSelf);
            Assert.False(cover.activeSelf); // the dark cover goes with the last panel
            Assert.Equal(Language.VIE, GameSettingManager.currentLanguage);
            Assert.Equal("Phiên bản", GameSettingManager.GetString("Version"));
            Assert.Equal("Some Item Name", GameSettingManager.GetString("Some Item Name"));

            SceneBuilder.Field<ToggleSettingHandler>(settings, "soundToggle").OnStateChange(false);
            Assert.False(GameSettingManager.isSoundOn);

            singleton.AuthenticationManager.LoginWithGoogle();
            SceneBuilder.Frames(10);
            settings.OpenAvatarPanel();
            Assert.True(avatarPanel.gameObject.activeInHierarchy);
            var buttons = SceneBuilder.Field<RectTransform>(avatarPanel, "collectionView").GetComponentsInChildren<AvatarElementButton>();
            Assert.Equal(4, buttons.Length);
            buttons[2].OnClick();
            avatarPanel.UpdateAvatar();
            Assert.Equal(2, singleton.CloudDataManager.UserProfile.avatarId);
            Assert.False(avatarPanel.gameObject.activeSelf);

            EngineHost.Reset();
            GameSettingManager.currentLanguage = Language.ENG;
            GameSettingManager.isSoundOn = true;
            GameSingletonObject();

            Assert.Equal(Language.VIE, GameSettingManager.currentLanguage);
            Assert.False(GameSettingManager.isSoundOn);
        }
    }
}
