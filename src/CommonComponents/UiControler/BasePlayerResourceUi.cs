/*
 * Base for labels that show one player resource. Awake caches the PlayerManager and
 * EventDispatcher singletons and wires the optional add button; OnEnable redraws and subscribes to
 * money-change events, and OnDisable unsubscribes. Subclasses supply the redraw and the add-button
 * action.
 */
using System;
using Common.Utilities;
using UnityEngine;
using UnityEngine.UI;
using GameEvent.Events;
using PlayerData;

namespace CommonComponents.UiControler
{
    public abstract class BasePlayerResourceUi : MonoBehaviour
    {
        [SerializeField] protected PlayerResourceType _resourceType;

        [SerializeField] protected Text TextValue;

        [SerializeField] private Button BtnAddValue;

        protected PlayerManager _playerManager;

        protected GameEvent.EventDispatcher _eventDispatcher;

        // Use this for initialization
        void Awake()
        {
            _playerManager = Singleton<PlayerManager>.Instance;
            _eventDispatcher = Singleton<GameEvent.EventDispatcher>.Instance;

            if (BtnAddValue != null)
            {
                BtnAddValue.onClick.AddListener(OnBtnAddValueClicked);
            }
        }

        void OnEnable()
        {
            // Redraws before subscribing so the label is right even if the value changed while the
            // object was disabled and no event reached it.
            RefreshUi();
            _eventDispatcher.AddListener<GameEvent.Events.MoneyValueChangeEvent>(
                OnValueChange);
        }

        private void OnDisable()
        {
            // Guards the case where OnDisable runs without Awake having cached the dispatcher.
            if (_eventDispatcher != null)
            {
                _eventDispatcher.RemoveListener<GameEvent.Events.MoneyValueChangeEvent>(
                    OnValueChange);
            }
        }

        public void OnValueChange(GameEvent.Events.MoneyValueChangeEvent @event)
        {
            // Events for other resource types are ignored, so one money-change stream can drive
            // several labels, each filtered by its serialized type.
            if (@event.Type == _resourceType)
            {
                RefreshUi();
            }
        }

        public abstract void OnBtnAddValueClicked();
        public abstract void RefreshUi();
    }
}
