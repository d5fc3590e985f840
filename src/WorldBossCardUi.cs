/*
 * Card for the world boss. Awake loads the boss model from the database and caches GameSingleton.
 * OnEnable draws the name, score, rank and turns left, asks CloudDataManager to update the fight
 * status, and subscribes to its request-completed callback, which redraws the card when that
 * update succeeds. OnDisable removes the subscription. OpenWorldBossScene runs a fixed chain of
 * checks (ban, internet, latest version, login) and opens the Boss screen with the world boss type
 * only after all of them pass. The login popup can lead on to the settings panel.
 */
using BossSystem.Data;
using Common.Utilities;
using CommonComponents.Managers;
using Database;
using GameConfigs;
using GameEvent;
using GameEvent.Events.Popup;
using MapSystem.UI_Controler;
using MainMenu;
using Newtonsoft.Json;
using Services;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss select card belong to World Boss
/// </summary>
public class WorldBossCardUi : MonoBehaviour
{
    #region BOSS SELECT PAGE
    [SerializeField] private Text _valueAtkChance = null;
    [SerializeField] private Text _textRank = null;
    [SerializeField] private Text _textDamage = null;
    [SerializeField] private Text _textBossName = null;

    private BossDatabaseManager _bossDatabaseManager;
    private GameSingleton gameSingleton;
    private BossModel _boss;

    [SerializeField] private GameObject popupLoginRequire;

    public BossModel Boss
    {
        get
        {
            return _boss;
        }

        set
        {
            this._boss = value;
        }
    }

    public BossDatabaseManager BossDatabase
    {
        get
        {
            if (_bossDatabaseManager == null)
            {
                _bossDatabaseManager = Singleton<DatabaseManager>.Instance.BossDatabaseManager;
            }
            return _bossDatabaseManager;
        }
        set
        {
            _bossDatabaseManager = value;
        }
    }

    private void Awake()
    {
        _boss = BossDatabase.GetWorldBoss();
        // This must be set here, because Unity calls OnEnable after Awake and OnEnable uses
        // gameSingleton straight away.
        gameSingleton = GameSingleton.Instance;
    }

    private void OnEnable()
    {
        // The card is first drawn from the data already held. A successful reply to the status
        // update below redraws it through OnClientRequestCompleted.
        RefreshUi();
        gameSingleton.CloudDataManager.UpdateWorldBossFightStatus();
        gameSingleton.CloudDataManager.onClientRequestCompleted += OnClientRequestCompleted;
    }

    private void OnClientRequestCompleted(ClientRequest request, bool isSuccess)
    {
        // Every other request type is ignored, and a failed status update leaves the card as it
        // was drawn.
        switch (request)
        {
            case ClientRequest.UpdateWorldBossFightStatus:
                if (isSuccess)
                {
                    RefreshUi();
                }
                break;
        }
    }


    private void OnDisable()
    {
        // Removes the handler added in OnEnable. Each enable therefore adds exactly one handler,
        // and handlers never pile up.
        gameSingleton.CloudDataManager.onClientRequestCompleted -= OnClientRequestCompleted;
    }
    /// <summary>
    /// Call by UI to open World Boss
    /// </summary>
    public void OpenWorldBossScene()
    {
        //From 1.5, Ban Ban forever from world boss
        if (gameSingleton.PvpManager.IsBanned())
        {
            // A banned account stops here, before the internet, version and login checks.
            MessageBroker.Default.Publish(new OpenMessagePopupEvent("Your Account has got banned from World Boss Rank!"));
            return;
        }

        //Check Internet connection befor leading to boss page
        if (!CommonStaticFields.IsInternetConnectionAvailable()) return;

        //Check lastest version
        if (!gameSingleton.CloudDataManager.IsLastestVersion)
        {
            // An outdated client is shown the update panel instead of reaching the boss screen.
            SetActiveUpdatePanel();

            return;
        }


        //Check login first boss page
        if (!gameSingleton.AuthenticationManager.IsAuthenticated)
        {
            // An unauthenticated player gets the login-required popup. From there, GoToSetting can
            // lead to the settings panel.
            SetActiveRequirePopup(true);

            return;
        }

        StackSceneManager.Instance.BossTypeSelected = BossType.WorldBoss;
        Singleton<EventDispatcher>.Instance.Dispatch(new ShowMainMenuScreenEvent(ScreenMainMenu.Boss));
    }

    private void RefreshUi()
    {
        if (_boss.BossType == BossType.WorldBoss)
        {
            BossVisual bossVisual = BossDatabase.BossVisuals[_boss.BossId];

            WorldBossData data = BossDatabase.GetWorldBossData();

            _textBossName.text = _boss.Name;
            // The N0 format adds group separators and drops decimals, so a TotalDamage of 1234567
            // shows as "Score: 1,234,567" under an English culture.
            _textDamage.text = $"Score: {data.TotalDamage:N0}";
            // A rank of 0 or below reads "Not Ranked". A rank of 12 reads "Rank: 12".
            _textRank.text = data.Rank > 0 ? $"Rank: {data.Rank}" : "Not Ranked";
            // Turns left are shown over the configured attack chances, so two remaining turns of 3 read "2/3".
            _valueAtkChance.text = $"{gameSingleton.CloudDataManager.GetWorldBossTurnLeft()}/{Singleton<GameConfigManager>.Instance.GetValue().WBOSS_ATK_CHANGE}";
        }
    }
    #endregion


    //------------- Update Version for World Boss
    public void SetActiveRequirePopup(bool isActive)
    {
        popupLoginRequire.SetActive(isActive);
    }

    public void GoToSetting()
    {
        SetActiveRequirePopup(false);

        // Closes the popup and the boss select panel first. If no SettingPanelUIHandler is found
        // in the scene, nothing further happens.
        MapSceneUiControler.Instance.CloseBossSelectPanel();

        SettingPanelUIHandler settingPanel = FindObjectOfType<SettingPanelUIHandler>();

        if (settingPanel != null)
        {
            settingPanel.OpenPanel();
        }
    }

    /// <summary>
    /// The context menu entry lets the update panel be opened from the Inspector without going
    /// through the version check.
    /// </summary>
    [ContextMenu("Show Update Panel")]
    public void SetActiveUpdatePanel()
    {
        Singleton<EventDispatcher>.Instance.Dispatch(new ShowUIWithCoverEvent(PanelHolderManager.Instance.UpdatePanel, true, true, 230f));

    }
    //------------- Update Version for World Boss
}
