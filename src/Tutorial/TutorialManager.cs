using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using Newtonsoft.Json;
using UnityEngine;

namespace Tutorial
{
    // Starts tutorials from their prefabs, keeps which are done (file and cloud JSON), and knows
    // the anchors the running tutorial points at.
    public class TutorialManager : MonoBehaviour
    {
        public static string storageFile = "/tut.dat";

        [SerializeField] private List<TutorialController> tutorialPrefabs = new List<TutorialController>();
        [SerializeField] private TutorialFinger tutFinger;

        private TutorialData _data = new TutorialData();
        private TutorialController _currentTutorial;
        private RectTransform _lastAnchor;
        private readonly Dictionary<int, RectTransform> _anchors = new Dictionary<int, RectTransform>();
        private EventDispatcher _eventDispatcher;

        public TutorialFinger TutFinger => tutFinger;

        private void Awake()
        {
            _data = FileHelper.LoadPlayerResourceFromFile<TutorialData>(storageFile) ?? new TutorialData();
            _eventDispatcher = Singleton<EventDispatcher>.Instance;
            _eventDispatcher.AddListener<TutorialClearStepsEvent>(OnClearSteps);
        }

        private void OnDestroy()
        {
            if (_eventDispatcher != null) _eventDispatcher.RemoveListener<TutorialClearStepsEvent>(OnClearSteps);
        }

        public string JsonDataFormat
        {
            get => JsonConvert.SerializeObject(_data);
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("Tutorial json value IsNullOrEmpty");
                    return;
                }

                _data = JsonConvert.DeserializeObject<TutorialData>(value) ?? new TutorialData();
                SaveData();
            }
        }

        // Entering the game starts the first-play tutorial until it is passed or skipped.
        public void InitTutorial()
        {
            if (!IsCompleteTutorial(TutorialType.GetStart) && !IsClearStepATutorial(TutorialType.GetStart) &&
                !GameSingleton.Instance.isSkipGetStartTutorial)
            {
                SelectTut(TutorialType.GetStart);
            }
        }

        public void SelectTut(TutorialType type)
        {
            if (IsDoingTutorial()) return;
            var prefab = tutorialPrefabs.Find(tutorial => tutorial != null && tutorial.tutType == type);
            if (prefab == null)
            {
                Debug.LogWarning("No tutorial prefab for " + type);
                return;
            }

            _currentTutorial = Instantiate(prefab);
        }

        public bool IsDoingTutorial()
        {
            return _currentTutorial != null;
        }

        public bool IsCompleteTutorial(TutorialType type)
        {
            return _data.CompletedTutorials.Contains(type);
        }

        public bool IsClearStepATutorial(TutorialType type)
        {
            return _data.ClearedTutorials.Contains(type);
        }

        public void CompleteATutorial(TutorialType type)
        {
            if (!_data.CompletedTutorials.Contains(type)) _data.CompletedTutorials.Add(type);
            SaveData();
        }

        private void OnClearSteps(TutorialClearStepsEvent @event)
        {
            if (_data.ClearedTutorials.Contains(@event.tutType)) return;
            _data.ClearedTutorials.Add(@event.tutType);
            SaveData();
        }

        private void SaveData()
        {
            FileHelper.SaveDataToFile(_data, storageFile);
        }

        public void RegisterAnchor(int id, RectTransform anchor)
        {
            _anchors[id] = anchor;
        }

        public void UnregisterAnchor(int id, RectTransform anchor)
        {
            if (_anchors.TryGetValue(id, out var registered) && registered == anchor) _anchors.Remove(id);
        }

        public RectTransform GetAnchorWithID(int id)
        {
            return _anchors.TryGetValue(id, out var anchor) && anchor != null ? anchor : null;
        }

        public void PointAtAnchor(int id, bool isWorldSpace, int direction, float distance)
        {
            var anchor = GetAnchorWithID(id);
            if (anchor == null) return;
            _lastAnchor = anchor;
            PointAtRectTransform(anchor, isWorldSpace, direction, distance);
        }

        // A tap on the control the finger was sent to finishes the running tutorial's step.
        public void TapAnchor(RectTransform anchor)
        {
            if (anchor != _lastAnchor || !IsDoingTutorial()) return;
            _lastAnchor = null;
            _eventDispatcher.Dispatch(new TutorialDoneStateEvent(_currentTutorial.tutType));
        }

        public void PointAtRectTransform(RectTransform target, bool isWorldSpace, int direction, float distance)
        {
            if (tutFinger != null) tutFinger.PointAt(target, isWorldSpace, direction, distance);
        }

        public void HidePointer()
        {
            if (tutFinger != null) tutFinger.Hide();
        }

        // Lets the finger go from the anchor it was last sent to.
        public void ResetLastAnchor()
        {
            if (_lastAnchor != null && tutFinger != null) tutFinger.FixAnchor();
            _lastAnchor = null;
        }
    }
}
