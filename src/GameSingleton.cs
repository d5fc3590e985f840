/*
 * Keeps one persistent scene object holding references to the game's managers, which are assigned
 * in the Inspector and exposed as read-only properties on the static Instance. Awake keeps the
 * first instance and destroys any later copy together with its GameObject. A scene that reloads
 * with its own copy therefore keeps using the original managers. Instance is null until the first
 * Awake has run, so callers must not read it earlier. The Init Data and Test Tools fields are
 * Inspector settings; the test-tools flag is exposed read-only.
 */
using UnityEngine;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events;
using MainMenu;
using PlayerData;
using Platforms.Publish.Notification;
using QuestSystem;
using Services;
using Tutorial;
using Common.Utilities;
using Gameplay;

public class GameSingleton : MonoBehaviour
{
    [Header ("Init Data")]
    public bool isSkipGetStartTutorial;
    /// <summary>
    /// Range limits only the Inspector slider to 0–6; values assigned from code are not clamped.
    /// </summary>
    [Range (0, 6)] public int numberOfQuestCleared;
    /// <summary>
    /// Defaults to -1, the lower end of the Inspector range -1 to 200.
    /// </summary>
    [Range (-1, 200)] public int unlockToMapID = -1;
    [Header ("Test Tools")]
    [SerializeField] private bool enableTestTools = false;
    [Space (20)]
    [SerializeField] private AuthenticationManager authenticationManager;
    [SerializeField] private CloudDataManager cloudDataManager;
    [SerializeField] private GameSettingManager gameSettingManager;
    [SerializeField] private InappPurchaseManager inappPurchaseManager;
    [SerializeField] private MagicShopManager magicShopManager;
    [SerializeField] private MainQuestManager mainQuestManager;
    [SerializeField] private DailyQuestManager dailyQuestManager;
    [SerializeField] private LeaderboardManager leaderBoardManager;
    [SerializeField] private HeroSkillDatatbaseManager heroSkillDatabaseManager;
    [SerializeField] private TurretSkillDatabaseManager turretSkillDatabaseManager;
    [SerializeField] private TutorialManager tutorialManager;
    [SerializeField] private GameNotification.NotificationManager gameNotificationManager;
    [SerializeField] private Services.NotificationManager servicesNotificationManager;
    [SerializeField] private BaseNotificationManager baseNotificationManager;
    [SerializeField] private ItemFxTimeAnchor itemFxTimeAnchor;
    [SerializeField] private RestoreManager restoreManager;
    [SerializeField] private ScreenCoverManager screenCoverManager;
    [SerializeField] private PvPManager pvpManager;
    [SerializeField] private AvatarCollection avatarCollection;
    /// <summary>
    /// A second AvatarCollection used as an indexed sprite list for language icons, read by
    /// GetCurrentLanguageIcon.
    /// </summary>
    [SerializeField] private AvatarCollection languageIcons;
    [SerializeField] private GiftCodeManager giftCodeManager;
    [SerializeField] private UnityAdsManager unityAdsManager;
    /// <summary>
    /// Set by the first Awake and never cleared here.
    /// </summary>
    public static GameSingleton Instance { get; private set; }

    /// <summary>
    /// A duplicate destroys its whole GameObject and returns before touching Instance, so only the
    /// first object stays registered.
    /// </summary>
    void Awake ()
    {
        if (Instance != null)
        {
            Destroy (gameObject);
            return;
        }

        Instance = this;
        // Without this, every manager referenced here would be destroyed on the next scene load.
        DontDestroyOnLoad (gameObject);
    }

    public AuthenticationManager AuthenticationManager { get { return authenticationManager; } }

    public CloudDataManager CloudDataManager { get { return cloudDataManager; } }

    public GameSettingManager GameSettingManager { get { return gameSettingManager; } }

    public InappPurchaseManager InappPurchaseManager { get { return inappPurchaseManager; } }

    public MagicShopManager MagicShopManager { get { return magicShopManager; } }

    public MainQuestManager MainQuestManager { get { return mainQuestManager; } }

    public DailyQuestManager DailyQuestManager { get { return dailyQuestManager; } }

    public LeaderboardManager LeaderBoardManager { get { return leaderBoardManager; } }

    public HeroSkillDatatbaseManager HeroSkillDatabaseManager { get { return heroSkillDatabaseManager; } }

    public TutorialManager TutorialManager { get { return tutorialManager; } }

    public ItemFxTimeAnchor ItemFxTimeAnchor { get { return itemFxTimeAnchor; } }

    public BaseNotificationManager BaseNotificationManager { get { return baseNotificationManager; } }

    public RestoreManager RestoreManager { get { return restoreManager; } }

    public ScreenCoverManager ScreenCoverManager { get { return screenCoverManager; } }

    public GameNotification.NotificationManager GameNotificationManager { get { return gameNotificationManager; } }

    public Services.NotificationManager ServicesNotificationManager { get { return servicesNotificationManager; } }

    public bool EnableTestTools { get { return enableTestTools; } }

    public PvPManager PvpManager { get { return pvpManager; } }

    public AvatarCollection AvatarCollection { get { return avatarCollection; } }

    public GiftCodeManager GiftCodeManager { get { return giftCodeManager; } }

    public UnityAdsManager UnityAdsManager { get { return unityAdsManager; } }

    public TurretSkillDatabaseManager TurretSkillDatabaseManager { get { return turretSkillDatabaseManager; } }

    /// <summary>
    /// Casts the current language enum to int and passes it to GetAvatar, so the icon order in
    /// languageIcons must follow the enum order; a language whose enum value is 2 asks for entry 2.
    /// </summary>
    public Sprite GetCurrentLanguageIcon ()
    {
        return languageIcons.GetAvatar ((int) GameSettingManager.currentLanguage);
    }
}
