/*
 * Keeps a horizontal scroll of creep icons in step with the database. RefreshCreepGrid hides every
 * icon, grows the icon list through TrashMan when there are more creeps than icons, then sorts the
 * creeps and binds each one to an icon in order along with its team position. Dispatcher events
 * drive it: clicks mark the selected icon and rebuild, team changes and unlocks rebuild, and
 * level-ups only patch the matching icon. The first build is deferred with Invoke on enable.
 */
using System.Collections.Generic;
using Common.Utilities;
using CreepSystem.Manager;
using CreepSystem.Models;
using CreepSystem.UI_Manager;
using Database;
using GameEvent;
using GameEvent.Events.Creep;
using Hero.UI_Controler;
using UIControlder;
using UnityEngine;
using UnityEngine.UI;

public class CreepGridUiManager : MonoBehaviour
{
    private CreepDatabaseManager _creepDatabaseManager;

    [SerializeField] private RectTransform _container;

    [SerializeField] UpdateScrollSize updateScroll;

    [SerializeField] private GameObject creepIconPrefab;

    private EventDispatcher _eventDispatcher;

    /// <summary>
    /// Icons in display order: index i shows the i-th creep after sorting, and icons past the creep
    /// count stay hidden.
    /// </summary>
    private List<CreepIconUi> _creepIconUiList = new List<CreepIconUi>();

    void Awake()
    {
        _eventDispatcher = Singleton<EventDispatcher>.Instance;

        _creepDatabaseManager = Singleton<DatabaseManager>.Instance.CreepDatabaseManager;

        //Get child creep ui in container 
        _creepIconUiList = _container.GetListComponent<CreepIconUi>();
    }

    void OnEnable()
    {
        //Add creep icon event
        _eventDispatcher.AddListener<CreepIconClickedEvent>(OnCreepIconCliced);

        _eventDispatcher.AddListener<CreepLevelUpEvent>(OnCreepLevelUp);

        _eventDispatcher.AddListener<CreepTeamChangedEvent>(OnTeamChange);

        _eventDispatcher.AddListener<CreepUnlockEvent>(OnCreepUnlock);


        // Delays the first build by one frame's duration instead of building inside OnEnable.
        Invoke("RefreshCreepGrid", Time.deltaTime);
    }

    void OnDisable()
    {
        //Remove creep icon event
        if (_eventDispatcher != null)
        {
            _eventDispatcher.RemoveListener<CreepIconClickedEvent>(OnCreepIconCliced);

            _eventDispatcher.RemoveListener<CreepLevelUpEvent>(OnCreepLevelUp);

            _eventDispatcher.RemoveListener<CreepTeamChangedEvent>(OnTeamChange);

            _eventDispatcher.RemoveListener<CreepUnlockEvent>(OnCreepUnlock);
        }
    }

    private void OnCreepUnlock(CreepUnlockEvent @event)
    {
        RefreshCreepGrid();
    }

    private void OnCreepIconCliced(CreepIconClickedEvent @event)
    {
        SetIconSelected(@event.Id);
    }

    /// <summary>
    /// Update UI state of icon
    /// </summary>
    private void OnTeamChange(CreepTeamChangedEvent @event)
    {
        RefreshCreepGrid();
    }

    private void OnCreepLevelUp(CreepLevelUpEvent @event)
    {
        // A level-up patches only the matching icon's text and effect rather than rebuilding the
        // whole grid.
        SetLevel(@event.CreepId, @event.Level);
    }

    private void SetLevel(CreepId id, int level)
    {
        for (int i = 0; i < _creepIconUiList.Count; i++)
        {
            if (_creepIconUiList[i].CreepId == id)
            {
                _creepIconUiList[i].TextLevel.text = level + string.Empty;
                _creepIconUiList[i].PlayEffectLevelUp();
                break;
            }
        }
    }

    private void SetIconSelected(CreepId id)
    {
        for (int i = 0; i < _creepIconUiList.Count; i++)
        {
            if (_creepIconUiList[i].CreepId == id)
            {
                _creepIconUiList[i].IsSelected = true;
            }
            else
            {
                _creepIconUiList[i].IsSelected = false;
            }
        }
        // The rebuild never touches IsSelected, so the marks set above survive it.
        RefreshCreepGrid();
    }

    public int GetCreepIndex(CreepId creepId)
    {
        // Archer and an id with no icon both return 0, so a result of 0 does not distinguish them
        // from the first icon.
        if (creepId == CreepId.Archer) return 0;

        for (int i = 0; i < _creepIconUiList.Count; i++)
        {
            if (_creepIconUiList[i].CreepId == creepId)
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Refresh Ui with current State of Creep in database
    /// </summary>
    private void RefreshCreepGrid()
    {
        // Every icon is hidden first; only those bound below are shown again through IsActive.
        ClearGird();

        List<BaseCreepModel> creepList = _creepDatabaseManager.AllCreep;

        var totalItem = creepList.Count;
        //add creep icon to container
        int missingItem = _creepIconUiList.Count;
        // For example, 12 creeps and 10 icons spawn 2 more into _container. When there are more
        // icons than creeps, nothing is removed and the extras stay hidden.
        if (missingItem < totalItem)
        {
            List<CreepIconUi> missingList = new List<CreepIconUi>();
            TrashMan.AddMissingItemToList(missingItem, totalItem, creepIconPrefab, _container, out missingList);

            _creepIconUiList.AddRange(missingList);
        }

        //order creepUi
        creepList.Sort();
        // creepList was sorted in place just above with the model's default comparer, and that
        // order fixes which icon shows which creep.
        var totalCreep = creepList.Count;

        for (int i = 0; i < _creepIconUiList.Count; i++)
        {
            // A failure for one creep is logged and the loop moves on; that icon stays hidden from
            // ClearGird because IsActive is never reached.
            try
            {

                CreepIconUi creepIconUi = _creepIconUiList[i];
                if (i < totalCreep)
                {
                    CreepId id = creepList[i].CreepId;



                    BaseCreepModel creep = _creepDatabaseManager.GetCreep(id);
                    CreepVisual creepVisual = _creepDatabaseManager.CreepVisualList[id];

                    // The team position is passed as teamId, so a value of 0 or more shows the
                    // party mark.
                    var positionInTeam = _creepDatabaseManager.GetPositionOfCreep(id);

                    creepIconUi.CreepId = id;
                    creepIconUi.RefrehUi(creepVisual.Icon, creep, positionInTeam);
                }


                creepIconUi.IsActive = i < totalCreep;
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex);
            }
        }
        //update scroll size
        updateScroll.UpdateHorizontalLayout();
    }


    /// <summary>
    /// Clear all icon in scroll.
    /// </summary>
    private void ClearGird()
    {
        for (int i = 0; i < _creepIconUiList.Count; i++)
        {
            _creepIconUiList[i].Hide();
        }

    }

}
