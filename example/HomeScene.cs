using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Gameplay;
using MainMenu;
using QuestSystem;
using Services;
using Tutorial;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part of the "Home" scene and no more: the objects the scene holds, with the values
/// its Inspector gives their serialized fields, including the GameSingleton and panel holder prefabs.
/// </summary>
public static class HomeScene
{
    public class Objects
    {
        public Home.Home Home;
        public Slider Slider;
        public GameObject AuthenticatedButtons, NonAuthenticatedButtons, PleaseWaitPanel, PopupQuitConfirm, PopupRestoreFailed;
    }

    /// <summary>Registers the scene and loads it, as the player does on start.</summary>
    public static Objects Load()
    {
        Objects loaded = null;
        EngineHost.RegisterScene("Home", () => loaded = Build());
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
        EngineHost.Step();
        return loaded;
    }

    /// <summary>The warm-up is over when the slider is hidden and one set of buttons is shown.</summary>
    public static bool Booted(Objects scene) =>
        !scene.Slider.gameObject.activeSelf &&
        (scene.AuthenticatedButtons.activeSelf || scene.NonAuthenticatedButtons.activeSelf);

    public static Objects Build()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var go = new GameObject("Home");
        go.SetActive(false);
        go.transform.SetParent(canvas.transform);
        var home = go.AddComponent<Home.Home>();
        var scene = new Objects
        {
            Home = home,
            Slider = Widget<Slider>(go, "LoadingSlider", false),
            AuthenticatedButtons = Child(go, "AuthenticatedButtons", false),
            NonAuthenticatedButtons = Child(go, "NonAuthenticatedButtons", false),
            PleaseWaitPanel = Child(go, "PleaseWaitPanel", false),
            PopupQuitConfirm = Child(go, "PopupQuitConfirm", false),
            PopupRestoreFailed = Child(go, "PopupRestoreFailed", false),
        };
        EngineHost.Set(home, "txtVersion", Widget<Text>(go, "TxtVersion", true));
        EngineHost.Set(home, "imgLanguage", Widget<Image>(go, "ImgLanguage", true));
        EngineHost.Set(home, "loadingSlider", scene.Slider);
        EngineHost.Set(home, "panelHolderPrefab", PanelHolderPrefab());
        EngineHost.Set(home, "authenticatedButtons", scene.AuthenticatedButtons);
        EngineHost.Set(home, "googleSignInButton", Child(scene.AuthenticatedButtons, "GoogleSignInButton", true));
        EngineHost.Set(home, "googleIcon", Child(scene.AuthenticatedButtons, "GoogleIcon", false));
        EngineHost.Set(home, "facebookIcon", Child(scene.AuthenticatedButtons, "FacebookIcon", false));
        EngineHost.Set(home, "nonAuthenticatedButtons", scene.NonAuthenticatedButtons);
        EngineHost.Set(home, "panelRecommendSignInGoogle", Child(go, "PanelRecommendSignInGoogle", false));
        EngineHost.Set(home, "pleaseWaitPanel", scene.PleaseWaitPanel);
        EngineHost.Set(home, "popupRestoreFailed", scene.PopupRestoreFailed);
        EngineHost.Set(home, "panelAskForUpdate", Child(go, "PanelAskForUpdate", false));
        EngineHost.Set(home, "txtNewVersion", Widget<Text>(go, "TxtNewVersion", true));
        EngineHost.Set(home, "txtDescription", Widget<Text>(go, "TxtDescription", true));
        EngineHost.Set(home, "gameSingletonPrefab", GameSingletonPrefab());
        EngineHost.Set(home, "popupQuitConfirm", scene.PopupQuitConfirm);
        EngineHost.Set(home, "logo", Child(go, "Logo", false));
        go.SetActive(true);
        return scene;
    }

    /// <summary>The GameSingleton prefab: GameSingleton and the managers its serialized fields name.</summary>
    public static GameObject GameSingletonPrefab()
    {
        var prefab = EngineHost.CreatePrefab("GameSingleton");
        var singleton = prefab.AddComponent<GameSingleton>();
        var settings = prefab.AddComponent<GameSettingManager>();
        EngineHost.Set(settings, "buttonClickSound", prefab.AddComponent<AudioSource>());
        var magicShop = prefab.AddComponent<MagicShopManager>();
        EngineHost.Set(magicShop, "magicShopDatabase", Asset<MainMenu.MagicShop.MagicShopDatabase>());
        var mainQuests = prefab.AddComponent<MainQuestManager>();
        EngineHost.Set(mainQuests, "questDatabase", Assets<QuestElementDatabase>("QuestElementDatabase_Main").ToArray());
        var dailyQuests = prefab.AddComponent<DailyQuestManager>();
        EngineHost.Set(dailyQuests, "questDatabase", Assets<QuestElementDatabase>("QuestElementDatabase_Daily").ToArray());
        var heroSkills = prefab.AddComponent<HeroSkillDatatbaseManager>();
        EngineHost.Set(heroSkills, "skillDatabase", Components<HeroSkillDatabase>(prefab));
        var turretSkills = prefab.AddComponent<TurretSkillDatabaseManager>();
        EngineHost.Set(turretSkills, "skillDatabase", Components<TurretSkillDatabase>(prefab));
        var screenCover = prefab.AddComponent<ScreenCoverManager>();
        EngineHost.Set(screenCover, "coverCanvas", Child(prefab, "CoverCanvas", false));
        EngineHost.Set(screenCover, "blockLayer", Child(prefab, "BlockLayer", false));

        EngineHost.Set(singleton, "authenticationManager", prefab.AddComponent<AuthenticationManager>());
        EngineHost.Set(singleton, "cloudDataManager", prefab.AddComponent<CloudDataManager>());
        EngineHost.Set(singleton, "gameSettingManager", settings);
        EngineHost.Set(singleton, "inappPurchaseManager", prefab.AddComponent<InappPurchaseManager>());
        EngineHost.Set(singleton, "magicShopManager", magicShop);
        EngineHost.Set(singleton, "mainQuestManager", mainQuests);
        EngineHost.Set(singleton, "dailyQuestManager", dailyQuests);
        EngineHost.Set(singleton, "leaderBoardManager", prefab.AddComponent<LeaderboardManager>());
        EngineHost.Set(singleton, "heroSkillDatabaseManager", heroSkills);
        EngineHost.Set(singleton, "turretSkillDatabaseManager", turretSkills);
        EngineHost.Set(singleton, "tutorialManager", prefab.AddComponent<TutorialManager>());
        EngineHost.Set(singleton, "gameNotificationManager", prefab.AddComponent<GameNotification.NotificationManager>());
        EngineHost.Set(singleton, "servicesNotificationManager", prefab.AddComponent<Services.NotificationManager>());
        EngineHost.Set(singleton, "baseNotificationManager", prefab.AddComponent<BaseNotificationManager>());
        EngineHost.Set(singleton, "itemFxTimeAnchor", prefab.AddComponent<ItemFxTimeAnchor>());
        EngineHost.Set(singleton, "restoreManager", prefab.AddComponent<RestoreManager>());
        EngineHost.Set(singleton, "screenCoverManager", screenCover);
        EngineHost.Set(singleton, "pvpManager", prefab.AddComponent<PvPManager>());
        EngineHost.Set(singleton, "avatarCollection", Asset<AvatarCollection>("AvatarCollection_Avatars"));
        EngineHost.Set(singleton, "languageIcons", Asset<AvatarCollection>("AvatarCollection_Languages"));
        EngineHost.Set(singleton, "giftCodeManager", prefab.AddComponent<GiftCodeManager>());
        EngineHost.Set(singleton, "unityAdsManager", prefab.AddComponent<UnityAdsManager>());
        return prefab;
    }

    /// <summary>The panel holder prefab: the shared panels of the menus, kept inactive until shown.</summary>
    public static GameObject PanelHolderPrefab()
    {
        var prefab = EngineHost.CreatePrefab("PanelHolder");
        var holder = prefab.AddComponent<PanelHolderManager>();
        var language = Panel(prefab, "PanelLanguageSelecter");
        var selecter = language.gameObject.AddComponent<PanelLanguageSelecter>();
        EngineHost.Set(selecter, "txtLanguage", Widget<Text>(language.gameObject, "TxtLanguage", true));
        EngineHost.Set(selecter, "txtClose", Widget<Text>(language.gameObject, "TxtClose", true));
        EngineHost.Set(selecter, "txtChose", Widget<Text>(language.gameObject, "TxtChose", true));
        EngineHost.Set(selecter, "buttons", Enum.GetNames(typeof(Language))
            .Select(name => Widget<Image>(language.gameObject, name, true).gameObject.AddComponent<Button>()).ToList());
        EngineHost.Set(holder, "panelLanguageSelecter", language);
        return prefab;
    }

    public static T Asset<T>(string name = null) where T : ScriptableObject =>
        Resources.Load<T>("Assets/" + (name ?? typeof(T).Name)) ?? ScriptableObject.CreateInstance<T>();

    /// <summary>Every asset of a type kept as Assets/&lt;prefix&gt;*.json, in name order.</summary>
    public static List<T> Assets<T>(string prefix = null) where T : ScriptableObject
    {
        var folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Assets");
        if (!Directory.Exists(folder)) return new List<T>();
        return Directory.GetFiles(folder, (prefix ?? typeof(T).Name) + "*.json").OrderBy(f => f)
            .Select(f => Resources.Load<T>("Assets/" + Path.GetFileNameWithoutExtension(f)))
            .Where(a => a != null).ToList();
    }

    /// <summary>Components kept as Assets/&lt;TypeName&gt;*.json, each on its own child object of the prefab.</summary>
    static List<T> Components<T>(GameObject prefab) where T : MonoBehaviour
    {
        var folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Assets");
        if (!Directory.Exists(folder)) return new List<T>();
        return Directory.GetFiles(folder, typeof(T).Name + "*.json").OrderBy(f => f).Select(f =>
        {
            var name = Path.GetFileNameWithoutExtension(f);
            var component = Child(prefab, name, true).AddComponent<T>();
            JsonUtility.FromJsonOverwrite(File.ReadAllText(f), component);
            return component;
        }).ToList();
    }

    static GameObject Child(GameObject parent, string name, bool active)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child;
    }

    static RectTransform Panel(GameObject parent, string name)
    {
        var panel = Child(parent, name, false);
        return panel.AddComponent<RectTransform>();
    }

    static T Widget<T>(GameObject parent, string name, bool active) where T : Component =>
        Child(parent, name, active).AddComponent<T>();
}
