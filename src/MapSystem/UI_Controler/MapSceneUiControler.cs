using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using GameEvent.Events.Map;
using MapSystem.UI_Controler.PrepareBattlePanel;
using UnityEngine;

namespace MapSystem.UI_Controler
{
    // The campaign map screen: remembers the stage shown (from stage loads and indicator clicks), shows
    // the stage whose indicator is clicked and opens the prepare panel on a map.
    public class MapSceneUiControler : MonoBehaviour
    {
        [SerializeField] private GameObject bossSelectPanel;
        [SerializeField] private List<StageUiControler> stages;
        [SerializeField] private PanelPrepareBattle panelPrepareBattle;

        public static MapSceneUiControler Instance { get; private set; }

        public int CurrentStage { get; private set; }

        private void Awake()
        {
            Instance = this;
            Singleton<EventDispatcher>.Instance.AddListener<StageLoadedEvent>(OnStageLoaded);
            Singleton<EventDispatcher>.Instance.AddListener<MapIndicatorClickEvent>(OnIndicatorClicked);
        }

        private void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener<StageLoadedEvent>(OnStageLoaded);
            Singleton<EventDispatcher>.Instance.RemoveListener<MapIndicatorClickEvent>(OnIndicatorClicked);
        }

        private void OnStageLoaded(StageLoadedEvent @event) => CurrentStage = @event.StageId;

        private void OnIndicatorClicked(MapIndicatorClickEvent @event)
        {
            CurrentStage = @event.StageId;
            foreach (var stage in stages) stage.gameObject.SetActive(stage.StageId == CurrentStage);
        }

        public void OpenPreparePanel(int mapId)
        {
            panelPrepareBattle.CurrentMapId = mapId;
            EventDispatcherPortal.ShowUIWithCoverEvent(panelPrepareBattle.GetComponent<RectTransform>(), true, true);
            panelPrepareBattle.RefreshUi();
        }

        public void CloseBossSelectPanel()
        {
            bossSelectPanel.SetActive(false);
        }
    }
}
