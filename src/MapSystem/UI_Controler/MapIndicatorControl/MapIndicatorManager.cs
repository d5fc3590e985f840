/*
 * Stage navigation bar made of one MapIndicatorUi per stage plus previous and next buttons. Awake
 * gathers the indicators, the dispatcher, the map database and the total stage count. Start reads
 * the current stage, sets each indicator's id, icon, full-star mark and clickability, and sets the
 * button states. While enabled, the manager listens for indicator clicks, next and previous stage
 * events and stage loads. For these it moves currentStage and selects the matching indicator
 * without sending a click event. Its own buttons move the stage and select with the event sent, so
 * the button states are refreshed through its own click handler.
 */
using Common.Utilities;
using Database;
using GameConfigs;
using GameEvent;
using GameEvent.Events.Map;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MapSystem.UI_Controler.MapIndicatorControl
{
    public class MapIndicatorManager : MonoBehaviour
    {
        [SerializeField]
        private Transform _indicatorContainer;

        [SerializeField]
        private Button _btnPreMap;

        [SerializeField]
        private Button _btnNextMap;

        [SerializeField]
        private Scrollbar scrollbar;

        /// <summary>
        /// Refresh indexes this array by indicator position, so it needs at least as many sprites
        /// as there are indicators.
        /// </summary>
        [SerializeField]
        private Sprite[] _indicatorIcons = new Sprite[10];

        private List<MapIndicatorUi> _listIndicator = new List<MapIndicatorUi>();
        private LogicManager.MapDatabaseManager _mapDatabaseManager;
        private EventDispatcher _eventDispatcher;
        private int currentStage;
        private int totalStage;


        private void Awake()
        {
            // The list follows child order under the container. Refresh uses each indicator's
            // position as its StageId.
            _listIndicator = _indicatorContainer.GetListComponent<MapIndicatorUi>();
            _eventDispatcher = Singleton<EventDispatcher>.Instance;
            _mapDatabaseManager = Singleton<DatabaseManager>.Instance.MapDatabaseManager;
            totalStage = Singleton<GameConfigManager>.Instance.GetValue().TOTAL_STAGE;
        }

        // Use this for initialization
        void Start()
        {
            currentStage = MapSceneUiControler.Instance.CurrentStage;
            Refresh();
            RefreshButtonState();
            // Button listeners are added once, in Start. Dispatcher listeners are added in
            // OnEnable and removed in OnDisable on every enable cycle.
            _btnPreMap.onClick.AddListener(CallPreStage);
            _btnNextMap.onClick.AddListener(CallNextStage);
        }
        private void OnEnable()
        {
            _eventDispatcher.AddListener<MapIndicatorClickEvent>(OnIndicatorClicked);
            _eventDispatcher.AddListener<Assets.Scripts.GameEvent.Events.Map.NextStageEvent>(OnNextStageClicked);
            _eventDispatcher.AddListener<PrevStageEvent>(OnPreviousStageClicked);
            _eventDispatcher.AddListener<StageLoadedEvent>(OnStageLoaded);
        }

        private void Hide()
        {
            _indicatorContainer.gameObject.SetActive(false);
            _btnNextMap.gameObject.SetActive(false);
            _btnPreMap.gameObject.SetActive(false);
        }

        private void Show()
        {
            _indicatorContainer.gameObject.SetActive(true);
            _btnNextMap.gameObject.SetActive(true);
            _btnPreMap.gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            if (_eventDispatcher != null)
            {
                _eventDispatcher.RemoveListener<Assets.Scripts.GameEvent.Events.Map.NextStageEvent>(OnNextStageClicked);
                _eventDispatcher.RemoveListener<PrevStageEvent>(OnPreviousStageClicked);
                _eventDispatcher.RemoveListener<MapIndicatorClickEvent>(OnIndicatorClicked);
                _eventDispatcher.RemoveListener<StageLoadedEvent>(OnStageLoaded);
            }
        }
        private void OnStageLoaded(StageLoadedEvent @event)
        {
            currentStage = @event.StageId;
            // Selects without sending a click event, so following a stage load does not produce a
            // new MapIndicatorClickEvent.
            SelectIndicator(currentStage,false);
        }

        private void OnPreviousStageClicked(PrevStageEvent @event)
        {
            if (currentStage > 0)
            {
                currentStage--;
                SelectIndicator(currentStage,false);
            }
            RefreshButtonState();
        }

        private void OnNextStageClicked(Assets.Scripts.GameEvent.Events.Map.NextStageEvent @event)
        {
            // Stops at the last stage: with TOTAL_STAGE 10, currentStage goes no higher than 9.
            // The button states are refreshed even when the stage does not change.
            if (currentStage < Singleton<GameConfigManager>.Instance.GetValue().TOTAL_STAGE - 1)
            {
                currentStage++;
                SelectIndicator(currentStage,false);
            }
            RefreshButtonState();
        }

        private void OnIndicatorClicked(MapIndicatorClickEvent @event)
        {
            // Only records the stage and updates the buttons. The clicked indicator has already
            // marked itself as selected.
            currentStage = @event.StageId;
            RefreshButtonState();
        }

        private void Refresh()
        {
            for (int i = 0; i < _listIndicator.Count; i++)
            {
                var totalStars = _mapDatabaseManager.GetTotalStar(i);
                var indicator = _listIndicator[i];
                // Stage 0 is treated as if the previous stage's last map had 1 star, so the first
                // stage is clickable whenever it is below totalStage.
                var starLastMap = i != 0 ? _mapDatabaseManager.GetStarOfLastMap(i - 1) : 1;

                indicator.StageId = i;
                indicator.Icon.sprite = _indicatorIcons[i];
                indicator.IsFullStar = _mapDatabaseManager.IsStageClearedWithFullStar(i);
                // A stage is clickable when it has stars of its own or the last map of the
                // previous stage has stars, and its index is below totalStage. For example, stage
                // 3 with no stars but 2 stars on stage 2's last map is clickable.
                indicator.IsClickable = (totalStars > 0 || starLastMap > 0) && i < totalStage;
            }
        }

        private void RefreshButtonState()
        {
            // Next is enabled only when the current stage is not the last one and its last map has
            // at least one star. Previous is enabled on every stage after 0.
            int star = _mapDatabaseManager.GetStarOfLastMap(currentStage);
            _btnPreMap.interactable = !(currentStage == 0);
            _btnNextMap.interactable = !(currentStage == totalStage - 1) && star > 0;
            // Stages 0 to 7 move the scrollbar to 0, and stage 8 and above move it to 1.
            if (currentStage <= 7)
            {
                scrollbar.value = 0;
            }
            else { scrollbar.value = 1; }    
        }

        private void SelectIndicator(int stageId, bool fireEvent = true)
        {
            for (int i = 0; i < _listIndicator.Count; i++)
            {
                // Only an interactable indicator that is not already on gets switched on. A call
                // for a locked or already selected stage does nothing.
                if (_listIndicator[i].StageId == stageId && _listIndicator[i].ToggleIndicator.IsInteractable() && !_listIndicator[i].ToggleIndicator.isOn)
                {
                    _listIndicator[i].SetSelected(fireEvent);
                }
            }

        }

        /// <summary>
        /// Returns true when any indicator carries that StageId. It checks only that the indicator
        /// exists, not whether it is clickable.
        /// </summary>
        private bool IsStageAvail(int stageId)
        {
            for (int i = 0; i < _listIndicator.Count; i++)
            {
                if (_listIndicator[i].StageId == stageId)
                {
                    return true;
                }
            }
            return false;
        }

        void CallNextStage()
        {
            // Moves forward only when a next stage exists and has an indicator. Selecting with the
            // event sent leads back into OnIndicatorClicked, which refreshes the buttons.
            if (currentStage<totalStage -1 && IsStageAvail(currentStage + 1))
            {
                currentStage++;
                SelectIndicator(currentStage, true);
            }
        }
        void CallPreStage()
        {
            // Mirrors CallNextStage: it moves back only past stage 0 and only to a stage that has
            // an indicator.
            if (currentStage>0 && IsStageAvail(currentStage - 1))
            {
                currentStage--;
                SelectIndicator(currentStage, true);
            }
        }
    }
}
