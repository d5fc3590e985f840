/*
 * Runs the boss list panel and tracks which boss icon is selected. On enable it listens for icon
 * clicks and daily refresh events, picks today's boss from the weekday and collects the icons
 * under the container. It then restores the saved selection and schedules a refresh that asks
 * BossDatabaseManager for the bosses of the selected boss type. Selection changes are written back
 * to BossData.LastBossId, so they outlast the panel.
 */
using System;
using System.Collections.Generic;
using CommonComponents.Managers;
using Database;
using BossSystem.Data;
using Common.Utilities;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events.Boss;
using DradaNo.Base.GameEvents;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BossSystem
{
    public class ListDailyBossPanel : MonoBehaviour
    {
        [SerializeField] private List<DailyBossIconUi> _bossIconList = new List<DailyBossIconUi>();
        [SerializeField] private Transform _bossIconContainer;

        private BossDatabaseManager _bossDatabaseManager;
        private EventDispatcher _eventDispatcher;
        private int _currentBossSelected;
        private BossId currentBossId;

        private CompositeDisposable disposable = new CompositeDisposable();

        public BossId CurrentBossId
        {
            get => currentBossId;
            set => currentBossId = value;
        }

        public int CurrentBossSelected => _currentBossSelected;

        private void Awake()
        {
            _bossDatabaseManager = Singleton<DatabaseManager>.Instance.BossDatabaseManager;
            _eventDispatcher = Singleton<EventDispatcher>.Instance;
        }

        private void GetBossData()
        {
            // Sunday is DayOfWeek 0, so Sunday gives BossId value 1 and Saturday gives 7, read
            // from the device's local clock. Each icon's Id is its child index, the value
            // OnBossIconClicked later matches against.
            DateTime now = new DateTime(DateTime.Now.Ticks); 
            currentBossId = (BossId) ((int)now.DayOfWeek + 1);
            
            DailyBossIconUi _bossIcon;
            for (int i = 0; i < _bossIconContainer.childCount; i++)
            {
                _bossIcon = _bossIconContainer.GetChild(i).GetComponent<DailyBossIconUi>();
                _bossIcon.Id = i;
                _bossIconList.Add(_bossIcon);
            }

            _currentBossSelected = _bossDatabaseManager.BossData.LastBossId;
            SetSelected(_currentBossSelected);
        }

        /// <summary>
        /// Invoke defers the parameterless refresh by Time.deltaTime seconds instead of running it
        /// inside OnEnable.
        /// </summary>
        private void OnEnable()
        {
            _eventDispatcher.AddListener<DailyBossIconClicked>(OnBossIconClicked);
            _eventDispatcher.AddListener<RefreshDailyBossDataEvent>(OnResetDailyBoss);
            MessageBroker.Default.Receive<RefreshEventBoss>().Subscribe(OnEventBossRefresh).AddTo(disposable);
            GetBossData();
            Invoke("RefreshUi", Time.deltaTime);
        }

        private void OnEventBossRefresh(RefreshEventBoss refreshEventBoss)
        {
        }

        /// <summary>
        /// Removes both listeners and disposes the broker subscription, so the next OnEnable does
        /// not register them twice.
        /// </summary>
        private void OnDisable()
        {
            if (_eventDispatcher != null)
            {
                _eventDispatcher.RemoveListener<DailyBossIconClicked>(OnBossIconClicked);
                _eventDispatcher.RemoveListener<RefreshDailyBossDataEvent>(OnResetDailyBoss);
            }
            disposable.Clear();
        }

        private void OnResetDailyBoss(RefreshDailyBossDataEvent @event)
        {
            RefreshUi();
        }

        /// <summary>
        /// World boss returns without touching the icons. Chapter boss and other types pass an
        /// empty list, and event uses BossListEvent. Every icon then gets today's currentBossId.
        /// </summary>
        private void RefreshUi()
        {
            List<BossModel> listBoss = new List<BossModel>();
            
            BossType bossType = StackSceneManager.Instance.BossTypeSelected;
            
            switch (bossType)
            {
                case BossType.WorldBoss:
                    return;
                case BossType.DailyBoss:
                    listBoss =_bossDatabaseManager.GetDailyBoss(currentBossId);
                    break;
                case BossType.ChapterBoss:
                    break;
                case BossType.Event:
                    listBoss = _bossDatabaseManager.BossListEvent;
                    break;
                default:
                    break;
            }
            
            for (int i = 0; i < _bossIconList.Count; i++)
            {
                _bossIconList[i].BossId = currentBossId;
                _bossIconList[i].RefreshUi(listBoss, bossType);
            }
        }
        
        /// <summary>
        /// Shows the daily bosses for the given id without changing currentBossId, so a later
        /// RefreshDailyBossDataEvent goes back to today's boss.
        /// </summary>
        public void RefreshUi(BossId bossId)
        {
            List<BossModel> listBoss = _bossDatabaseManager.GetDailyBoss(bossId);
            for (int i = 0; i < _bossIconList.Count; i++)
            {
                _bossIconList[i].BossId = bossId;
                _bossIconList[i].RefreshUi(listBoss, BossType.DailyBoss);
            }
        }

        private void OnBossIconClicked (DailyBossIconClicked @event)
        {
            SetSelected(@event.Position);
        }

        /// <summary>
        /// Saves the id to BossData.LastBossId and marks only icons whose Id equals it; an id that
        /// matches no child leaves none selected.
        /// </summary>
        private void SetSelected(int id)
        {
            _currentBossSelected = id;
            _bossDatabaseManager.BossData.LastBossId = id;

            for (int i = 0; i < _bossIconList.Count; i++)
            {
                _bossIconList[i].IsSelected = _bossIconList[i].Id == id;
            }
        }
    }
}
