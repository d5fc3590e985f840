using Common.Utilities;
using GameEvent;
using GameEvent.Events.Map;
using UnityEngine;

namespace MapSystem.UI_Controler
{
    // The campaign map screen: remembers the stage shown (from stage loads and indicator clicks).
    public class MapSceneUiControler : MonoBehaviour
    {
        [SerializeField] private GameObject bossSelectPanel;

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

        private void OnIndicatorClicked(MapIndicatorClickEvent @event) => CurrentStage = @event.StageId;

        public void CloseBossSelectPanel()
        {
            bossSelectPanel.SetActive(false);
        }
    }
}
