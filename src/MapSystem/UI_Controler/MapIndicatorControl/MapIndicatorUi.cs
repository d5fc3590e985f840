/*
 * One stage indicator built on the Toggle on the same GameObject. It shows the full-star and
 * selected marks and copies IsClickable onto the toggle. When the toggle turns on while clickable,
 * it dispatches MapIndicatorClickEvent with its stage id and marks itself selected. SetSelected
 * lets code turn it on with or without that event.
 */
using Common.Utilities;
using GameEvent;
using GameEvent.Events.Map;
using UnityEngine;
using UnityEngine.UI;

namespace MapSystem.UI_Controler.MapIndicatorControl
{
    public class MapIndicatorUi : MonoBehaviour
    {
        [SerializeField]
        private GameObject _iconStageFullStar;

        [SerializeField]
        private GameObject _iconSelected;

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private int _stageId;

        /// <summary>
        /// Read from the same GameObject in Awake. The IsClickable setter writes to it, so that
        /// setter must not run before Awake.
        /// </summary>
        private Toggle _toggleIndicator;

        private bool _isFullStar;
        private bool _isSelected;
        private bool _isClickable = true;
        /// <summary>
        /// A one-shot flag: false suppresses only the next dispatch, then it resets to true.
        /// </summary>
        private bool _fireEvent = true;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            { 
                _isSelected = value;
                _iconSelected.SetActive(_isSelected);
                
            }
        }

        public Toggle ToggleIndicator
        {
            get
            {
                return _toggleIndicator;
            }

            set
            {
                _toggleIndicator = value;
            }
        }

        public bool IsFullStar
        {
            get
            {
                return _isFullStar;
            }

            set
            {
                _isFullStar = value;
                _iconStageFullStar.SetActive(_isFullStar);
            }
        }

        public bool IsClickable
        {
            get
            {
                return _isClickable;
            }

            set
            {
                _isClickable = value;
                _toggleIndicator.interactable = value;
            }
        }

        public int StageId
        {
            get
            {
                return _stageId;
            }

            set
            {
                _stageId = value;
            }
        }

        public Image Icon
        {
            get
            {
                return _icon;
            }

            set
            {
                _icon = value;
            }
        }

        private void Awake()
        {
            _toggleIndicator = GetComponent<Toggle>();
            _toggleIndicator.onValueChanged.AddListener(OnIconClicked);
        }


        private void OnIconClicked(bool isOn)
        {
            // Turning the toggle off is ignored. In this class IsSelected is only ever set to
            // true.
            if (_isClickable && isOn)
            {
                if (_fireEvent)
                {
                    EventDispatcherPortal.Dispatch<MapIndicatorClickEvent>(new MapIndicatorClickEvent(_stageId));
                }
                // Reset right after use, so a suppression requested by SetSelected(false) covers
                // just one turn-on and later clicks dispatch normally.
                _fireEvent = true;
                IsSelected = true;
            }
        }

        public void SetSelected(bool fireEvent)
        {
            // The flag is set before isOn because changing isOn calls OnIconClicked synchronously.
            // If the toggle is already on, no change event runs, so the flag is reset to true
            // once isOn has been set.
            _fireEvent = fireEvent;
            _toggleIndicator.isOn = true;
            _fireEvent = true;

        }
    }
}
