/*
 * One creep card in the grid. RefrehUi binds it to a model and draws the icon, level, stars, lock
 * and party mark. A button click broadcasts CreepIconClickedEvent through the dispatcher, while a
 * QuickTap gesture adds the creep to or removes it from the team directly through the database
 * manager. PlayEffectLevelUp plays a pooled particle burst over the card.
 */
using Common.Utilities;
using CreepSystem.Models;
using GameEvent;
using GameEvent.Events.Creep;
using Hero.UI_Controler;
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using CreepSystem.Manager;

namespace CreepSystem.UI_Manager
{
    public class CreepIconUi : MonoBehaviour
    {
        [SerializeField] private Image _creepIcon;

        [SerializeField] private Text _textLevel;

        [SerializeField] private HeroStarManager _starManager;

        [SerializeField] private GameObject _objMark;
        [SerializeField] private GameObject partyMark;

        [SerializeField] private GameObject objLock;

        [SerializeField] private GameObject effectLevelUp;

        [SerializeField] private QuickTap tapControler;

        private Models.CreepId _creepId;

        private bool _isSelected;

        /// <summary>
        /// Set only by RefrehUi. The tap toggle reads it, so it reflects the last refresh rather
        /// than live team data.
        /// </summary>
        private bool isInTeam;

        private bool isActive;

        #region properties

        /// <summary>
        /// Get, set selected. Show mark when selected
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                _objMark.SetActive(_isSelected);
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                gameObject.SetActive(isActive);
            }
        }

        public Text TextLevel
        {
            get { return _textLevel; }
            set { _textLevel = value; }
        }

        public Models.CreepId CreepId
        {
            get { return _creepId; }
            set { _creepId = value; }
        }
        #endregion properties

        void Awake()
        {
            // Replaces any serialized QuickTap with the one on this GameObject, so that component
            // must sit on the same object as the Button.
            tapControler = GetComponent<QuickTap>();
            GetComponent<Button>().onClick.AddListener(OnIconClick);
            _objMark.SetActive(_isSelected);
            creepDatabaseManager = Singleton<Database.DatabaseManager>.Instance.CreepDatabaseManager;

            tapControler.onTap.AddListener(OnDoubleTap);
        }

        private void OnDoubleTap(Gesture arg0)
        {
            OnBtnTeamControlClicked();
        }

        public void RefrehUi(Sprite icon, BaseCreepModel creep, int teamId = -1)
        {
            currentCreep = creep;
            _creepIcon.sprite = icon;
            _textLevel.text = currentCreep.CreepLevel + string.Empty;
            _starManager.SetStar(currentCreep.StarLevel);

            // The default teamId of -1 means not in team, which is what the detail panel's call
            // relies on.
            isInTeam = teamId >= 0;

            partyMark.SetActive(isInTeam);

            objLock.SetActive(!currentCreep.IsUnlock);

            // Locked creeps are tinted a uniform gray of 99/255 per channel; unlocked ones use
            // full white.
            _creepIcon.color = !currentCreep.IsUnlock ? new Color(99f / 255f, 99f / 255f, 99f / 255f) : new Color(1f, 1f, 1f);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Send select event to event system
        /// </summary>
        private void OnIconClick()
        {
            Singleton<EventDispatcher>.Instance
                .Dispatch(new CreepIconClickedEvent(_creepId));
        }

        CreepDatabaseManager creepDatabaseManager;

        BaseCreepModel currentCreep;

        private void OnBtnTeamControlClicked()
        {
            // Relies on RefrehUi having run, because currentCreep is set only there; taps on
            // locked creeps are ignored.
            if (!currentCreep.IsUnlock)
            {
                return;
            }
            if (isInTeam)
            {
                creepDatabaseManager.RemoveCreepFromTeam(CreepId);
            }
            else
            {
                creepDatabaseManager.SetCreepToTeam(CreepId);
            }
        }

        public void PlayEffectLevelUp()
        {
            // The effect is pooled through TrashMan. The instance is parented to this card at unit
            // scale with a local z of -10, restarted if it is still playing from an earlier use,
            // and returned to the pool after one second.
            GameObject go = TrashMan.spawn(effectLevelUp);
            go.transform.SetParent(transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0, -10);

            ParticleSystem particle = go.GetComponent<ParticleSystem>();
            if (particle.isPlaying)
            {
                particle.Stop();
            }

            particle.Play();

            TrashMan.despawnAfterDelay(go, 1f);
        }
    }
}
