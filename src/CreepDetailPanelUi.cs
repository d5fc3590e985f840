/*
 * Drives the detail panel for one creep at a time. _currentCreep is the only shared state: it
 * starts as Archer and is replaced when an icon click, level-up or unlock event arrives, and
 * RefreshUi then redraws the name, level cap, unlock cost, buttons, skills and stats from the
 * database manager. The panel's buttons only call the manager, and visible changes come back
 * through the event listeners registered in OnEnable. Gold changes published on the UniRx message
 * broker refresh only the blinking level-up highlight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using CommonComponents.UiControler;
using CreepSystem.Manager;
using CreepSystem.Models;
using GameConfigs;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Creep;
using Hero.Models;
using PlayerData;
using UIControlder;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class CreepDetailPanelUi : MonoBehaviour
{
    [SerializeField] GameObject btnBackObject;

    [Space(10)]
    [SerializeField]
    private GameObject panelDetail;

    [SerializeField]
    private CreepSystem.UI_Manager.CreepIconUi creepIconUi;

    #region Head panel info

    [SerializeField]
    private Text _textName;

    [SerializeField]
    private Text _textGoldLevelup;

    [SerializeField]
    private Text _textLevel;

    [SerializeField]
    private Text _textMaxLevel;

    [SerializeField]
    private Text textGoldUnlock;

    [SerializeField]
    private Text textCreepDescription;
    #endregion

    #region Stats
    [Space(10)]
    [Header("Stats")]

    [SerializeField]
    private Text atkText;

    [SerializeField]
    private Text armoText;

    [SerializeField]
    private Text hpText;

    #endregion

    #region buttons

    [Space(10)]
    [SerializeField]
    private Button _btnLevelUp;

    [SerializeField]
    private Button _btnJoinParty;

    [SerializeField]
    private Button _btnLeaveParty;

    [SerializeField]
    private Button _btnShowInfo;

    [SerializeField]
    private Button _btnClosePanelInfo;

    [SerializeField]
    private Button btnUnlock;

    [SerializeField]
    private Image imgUnlockRes;

    [SerializeField]
    private Sprite sprGem;

    [SerializeField]
    private Sprite sprGold;
    #endregion buttons

    #region attributes info

    [Space(10)]
    [SerializeField] private Transform _attrTextContainer;

    [SerializeField] private GameObject _objBtnRemove;

    [SerializeField] private GameObject _objBtnJoin;

    [SerializeField] private GameObject _objPanelCreepInfo;
    #endregion attributes info

    [Space(10)]
    [SerializeField] private Animator blinkAnimator;

    [Space(10)]
    // creep Skill
    [SerializeField] private CreepSystem.UI_Manager.CreepSkillUi creesSkillUi;

    private EventDispatcher _eventDispatcher;

    private CreepDatabaseManager _creepDatabaseManager;

    /// <summary>
    /// Holds one entry per child of _attrTextContainer, in child order, and is filled once in Init;
    /// UpdateInfoPanel writes attribute rows into it by index.
    /// </summary>
    private List<TextAttributeUi> _textAttributeList = new List<TextAttributeUi>();

    /// <summary>
    /// The creep that every refresh reads, without null checks. Init sets it in Awake, which runs
    /// before OnEnable's first RefreshUi.
    /// </summary>
    private BaseCreepModel _currentCreep;

    private CreepVisual _creepVisual;

    [SerializeField] AudioSource audioTeamUpCreep;
    [SerializeField] AudioSource audioLevelUpCreep;

    /// <summary>
    /// Holds the gold subscription and any pending one-frame skill refreshes. OnDisable clears it
    /// so none of them fire while the panel is inactive, and Clear, unlike Dispose, leaves it
    /// usable for the next OnEnable.
    /// </summary>
    UniRx.CompositeDisposable disposable = new UniRx.CompositeDisposable();

    void Awake()
    {
        _eventDispatcher = Singleton<EventDispatcher>.Instance;
        _creepDatabaseManager = Singleton<Database.DatabaseManager>.Instance.CreepDatabaseManager;

        _btnLevelUp.onClick.AddListener(BtnLevelupClicked);

        _btnJoinParty.onClick.AddListener(BtnJoinToPartyClicked);

        _btnLeaveParty.onClick.AddListener(BtnRemoveFromPartyClicked);

        _btnShowInfo.onClick.AddListener(ShowPanelInfo);

        _btnClosePanelInfo.onClick.AddListener(ClosePanelInfo);

        btnUnlock.onClick.AddListener(BtnUnlockClicked);

        // Init must come after the manager lookup above because it reads the default creep from
        // _creepDatabaseManager.
        Init();
    }

    void OnEnable()
    {
        _eventDispatcher.AddListener<CreepIconClickedEvent>(OnCreepClicked);
        _eventDispatcher.AddListener<CreepLevelUpEvent>(OnCreepLevelUp);
        _eventDispatcher.AddListener<CreepTeamChangedEvent>(OnTeamChange);
        _eventDispatcher.AddListener<CreepUnlockEvent>(OnCreepUnlock);

        // Only gold changes matter here, because level-up is paid in gold; the handler
        // re-evaluates just the highlight rather than the whole panel.
        MessageBroker.Default.Receive<MoneyValueChangeEvent>().Subscribe(@event =>
        {
            if (@event.Type == PlayerResourceType.Gold)
            {
                RefreshLightBorder();
            }
        }).AddTo(disposable);

        // Redraws from the current creep on every enable, since dispatcher events are not received
        // while the panel is disabled.
        RefreshUi();
        //callback back
        ApplicationHandler.AddBackPressListenner(() =>
        {
            btnBackObject.GetComponent<ButtonBack>().BackToLastScene(); 
        }, btnBackObject);
    }

    void OnDisable()
    {
        // Published on every disable so creep-category notifications are refreshed when the panel
        // closes.
        MessageBroker.Default.Publish(new GameEvent.Events.Notification.RefreshNotifi(GameNotification.NotiCategory.Creep));

        if (_eventDispatcher != null)
        {
            _eventDispatcher.RemoveListener<CreepIconClickedEvent>(OnCreepClicked);

            _eventDispatcher.RemoveListener<CreepLevelUpEvent>(OnCreepLevelUp);

            _eventDispatcher.RemoveListener<CreepTeamChangedEvent>(OnTeamChange);

            _eventDispatcher.RemoveListener<CreepUnlockEvent>(OnCreepUnlock);
        }
        disposable.Clear();
    }

    private void OnCreepUnlock(CreepUnlockEvent @event)
    {
        // Re-reads the unlocked creep and shows it, so an unlock switches the panel to that creep
        // even if another one was displayed.
        _currentCreep = _creepDatabaseManager.GetCreep(@event.creepId);
        RefreshUi();

    }

    private void Init()
    {
        
        for (int i = 0; i < _attrTextContainer.childCount; i++)
        {
            _textAttributeList.Add(_attrTextContainer.GetChild(i).GetComponent<TextAttributeUi>());
        }

        _currentCreep = _creepDatabaseManager.GetCreep(CreepId.Archer);
    }

    private void OnTeamChange(CreepTeamChangedEvent @event)
    {
        RefreshButton();
        SoundManager.PlaySound(audioTeamUpCreep);
    }

    private void OnCreepClicked(CreepIconClickedEvent @event)
    {
        panelDetail.SetActive(true);
        
        // Clicking the creep already shown only reopens panelDetail; the UI is rebuilt only when
        // the id differs.
        if(_currentCreep == null || @event.Id != _currentCreep.CreepId)
        {
            _currentCreep = _creepDatabaseManager.GetCreep(@event.Id);
            RefreshUi();

        }

        
    }

    private void OnCreepLevelUp(CreepLevelUpEvent @event)
    {
        // Level-ups of other creeps are ignored here; the grid patches their icons instead.
        if (_currentCreep != null && @event.CreepId == _currentCreep.CreepId)
        {
            _currentCreep = _creepDatabaseManager.GetCreep(@event.CreepId);
            RefreshUi();
            SoundManager.PlaySound(audioLevelUpCreep);
        }
    }

    private void RefreshUi()
    {

        #region refresh info panel
        CreepVisual creepVisual = _creepDatabaseManager.CreepVisualList[_currentCreep.CreepId];
        creepIconUi.CreepId = _currentCreep.CreepId;
        creepIconUi.IsSelected = false;
        creepIconUi.RefrehUi(creepVisual.Icon, _currentCreep);

        _textName.text = GameSettingManager.GetString(_currentCreep.CreepName);

        textCreepDescription.text = GameSettingManager.GetString(_currentCreep.Description);

        _textLevel.text = "Level: " + _currentCreep.CreepLevel;

        // The level cap scales with stars. For example, StarLevel 3 with CREEP_LEVEL_MAX 10 gives
        // a cap of 30: Level 29 keeps the level-up button enabled, and Level 30 shows Maxlevel.
        int maxLevel = _currentCreep.StarLevel * Singleton<GameConfigManager>.Instance.GetValue().CREEP_LEVEL_MAX;
        _textMaxLevel.text = "Level max: " + maxLevel;

        textGoldUnlock.text = _currentCreep.UnlockValue + string.Empty;
        imgUnlockRes.sprite = _currentCreep.UnlockType == PlayerResourceType.Gold ? sprGold : sprGem;
        imgUnlockRes.SetNativeSize();

        // The attribute list is rebuilt only while its panel is open; ShowPanelInfo rebuilds it if
        // the panel is opened later.
        if (_objPanelCreepInfo.activeInHierarchy)
        {
            UpdateInfoPanel();
        }
        #endregion          

        #region buttons UI

        _btnLevelUp.interactable = _currentCreep.CreepLevel < maxLevel;

        if (_currentCreep.CreepLevel == maxLevel)
        {
            _textGoldLevelup.text = "Maxlevel";
            //present level, max level, then hide object
            blinkAnimator.gameObject.SetActive(false);
        }
        else
        {
            var goldForLevelup = _creepDatabaseManager.GetGoldForLevelup(_currentCreep.StarLevel, _currentCreep.CreepLevel);
            _textGoldLevelup.text = string.Format("{0:N0}", goldForLevelup);

            //if ghas enough for levelup, show upgrade button
            int curentGold = Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gold);
            // The comparison is inclusive: with a cost of 500, holding exactly 500 gold turns the
            // highlight on.
            blinkAnimator.gameObject.SetActive((curentGold >= goldForLevelup));
        }


        RefreshButton();

        #endregion

        #region Apply skill
        // The skill UI is refreshed one frame later. The subscription goes into disposable, so
        // disabling the panel before that frame drops it.
        Observable.TimerFrame(1)
                  .Subscribe(l =>
                  {
                      creesSkillUi.Refresh(_currentCreep);
                  })
                  .AddTo(disposable);
        #endregion

        #region Stat 
        var atts = _creepDatabaseManager.GetCreepAttribute(_currentCreep);

        var attributeDisplay = atts.GetAttributeDisplay(false);

        // Stat rows are looked up by localized label, so these keys must match the localized words
        // that GetAttributeDisplay uses as its keys.
        atkText.text = string.Format("{0:N0}", attributeDisplay[GameSettingManager.GetString("PhysicalDamage Word")].numbericValue);
        armoText.text = string.Format("{0:N0}", attributeDisplay[GameSettingManager.GetString("Armor Word")].numbericValue);
        hpText.text = string.Format("{0:N0}", attributeDisplay[GameSettingManager.GetString("Health Word")].numbericValue);

        #endregion
    }

    /// <summary>
    /// Applies the same highlight rule as RefreshUi but also checks the level cap and unlock state
    /// itself, because it runs on gold changes without the rest of the refresh.
    /// </summary>
    void RefreshLightBorder()
    {
        bool isUnlock = _currentCreep.IsUnlock;

        if (isUnlock)
        {
            int maxLevel = _currentCreep.StarLevel * Singleton<GameConfigManager>.Instance.GetValue().CREEP_LEVEL_MAX;
            var goldForLevelup = _creepDatabaseManager.GetGoldForLevelup(_currentCreep.StarLevel, _currentCreep.CreepLevel);

            //if ghas enough for levelup, show upgrade button
            int curentGold = Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gold);
            blinkAnimator.gameObject.SetActive((_currentCreep.CreepLevel < maxLevel) && (curentGold >= goldForLevelup));

        }
        else
        {
            blinkAnimator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Locked creeps show only the unlock button. Unlocked creeps show level-up, join and leave,
    /// and team position decides which of join or leave is interactable.
    /// </summary>
    public void RefreshButton()
    {
        bool isUnlock = _currentCreep.IsUnlock;

        btnUnlock.gameObject.SetActive(!isUnlock);

        _btnJoinParty.gameObject.SetActive(isUnlock);
        _btnLeaveParty.gameObject.SetActive(isUnlock);
        _btnLevelUp.gameObject.SetActive(isUnlock);
        if (isUnlock)
        {
            int position = _creepDatabaseManager.GetPositionOfCreep(_currentCreep.CreepId);
            // Positions 0 to 3 are the four team slots; any other value, such as a negative one,
            // counts as not in the team.
            if (position >= 0 && position < 4)
            {
                _objBtnRemove.SetActive(true);
                _objBtnJoin.SetActive(false);
                _btnJoinParty.interactable = false;
                _btnLeaveParty.interactable = true;
            }
            else
            {
                // When the creep is out of the team, join is shown and clickable only while the
                // manager reports a free slot, and leave stays disabled.
                _objBtnJoin.SetActive(_creepDatabaseManager.IsAvailableTeamSlot());
                _btnJoinParty.interactable = _creepDatabaseManager.IsAvailableTeamSlot();
                _btnLeaveParty.interactable = false;

            }
        }
        
    }

    /// <summary>
    /// Fills rows pairwise from Keys and Values, which relies on both enumerating in the same
    /// order; every row is cleared first so leftovers from the previous creep never remain.
    /// </summary>
    private void UpdateInfoPanel()
    {
        HeroAttribute attribute = _creepDatabaseManager.GetCreepAttribute(_currentCreep);

        ClearAttributeText();

        var attributeDisplay = attribute.GetAttributeDisplay(false);

        var keys = attributeDisplay.Keys.ToList();

        var values = attributeDisplay.Values.ToList();

        //edge case: if creep array is not full or uninit, skip some
        int end = Mathf.Min(_textAttributeList.Count, attributeDisplay.Count);
        // For example, 8 rows and 5 attributes fill rows 0 to 4 and leave rows 5 to 7 cleared,
        // while 5 rows and 8 attributes show only the first 5.
        for (int i = 0; i < end; i++)
        {
            _textAttributeList[i].RefreshUi(keys[i], values[i].value + values[i].unit);
        }

        _attrTextContainer.GetComponent<UpdateScrollSize>().UpdateSizeVerticalLayout();
    }

    private void ClearAttributeText()
    {
        for (int i = 0; i < _textAttributeList.Count; i++)
        {
            _textAttributeList[i].Clear();
        }
    }

    /// <summary>
    /// These handlers do no UI work; the panel and grid change only when their event listeners
    /// fire.
    /// </summary>
    private void BtnLevelupClicked()
    {
        _creepDatabaseManager.LevelUp(_currentCreep.CreepId);
    }

    private void BtnJoinToPartyClicked()
    {
        _creepDatabaseManager.SetCreepToTeam(_currentCreep.CreepId);
    }

    private void BtnRemoveFromPartyClicked()
    {
        _creepDatabaseManager.RemoveCreepFromTeam(_currentCreep.CreepId);
    }

    private void ShowPanelInfo()
    {
        _objPanelCreepInfo.SetActive(true);
        UpdateInfoPanel();
    }

    private void ClosePanelInfo()
    {
        _objPanelCreepInfo.SetActive(false);
    }

    private void BtnUnlockClicked()
    {
        // As with the other handlers, the panel switches to the unlocked creep only through
        // OnCreepUnlock.
        _creepDatabaseManager.UnlockCreep(_currentCreep.CreepId, true);
    }
}
