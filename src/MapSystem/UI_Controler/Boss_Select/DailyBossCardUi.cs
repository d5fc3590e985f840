/*
 * Shows the first daily boss from the boss database. OnEnable reloads the daily list, takes entry
 * 0 and fills the cover, name and available count. OpenBossScene stores the daily boss type and
 * asks the main menu to show the Boss screen. The database manager is fetched and cached on the
 * first read of BossDatabase.
 */
using BossSystem.Data;
using Common.Utilities;
using CommonComponents.Managers;
using Database;
using GameEvent;
using MainMenu;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MapSystem.UI_Controler.Boss_Select
{
    public class DailyBossCardUi : MonoBehaviour
    {
        #region BOSS SELECT PAGE
        [SerializeField] private Text _textBossName = null;
        [SerializeField] private Text _textBossAvailable = null;
        [SerializeField] private Image _bossCover = null;
        private BossDatabaseManager _bossDatabaseManager;
        private BossModel _boss;
        private List<BossModel> _dailyBossList = new List<BossModel>();

        public BossModel Boss
        {
            get
            {
                return _boss;
            }

            set
            {
                this._boss = value;
            }
        }

        public BossDatabaseManager BossDatabase
        {
            get
            {
                if (_bossDatabaseManager == null)
                {
                    _bossDatabaseManager = Singleton<DatabaseManager>.Instance.BossDatabaseManager;
                }
                return _bossDatabaseManager;
            }
            set
            {
                _bossDatabaseManager = value;
            }
        }

        #endregion

        /// <summary>
        /// Call by UI to open Daily Boss
        /// </summary>
        public void OpenBossScene()
        {
            StackSceneManager.Instance.BossTypeSelected = BossType.DailyBoss;
            Singleton<EventDispatcher>.Instance.Dispatch(new ShowMainMenuScreenEvent(ScreenMainMenu.Boss));
        }

        private void Start()
        {
        }

        private void OnEnable()
        {
            _dailyBossList = BossDatabase.GetDailyBoss();
            // The card always shows index 0. An empty list from GetDailyBoss throws here.
            _boss = _dailyBossList[0];
            RefreshUi();
        }

        public void RefreshUi()
        {
            // The card is filled only for a boss whose type is DailyBoss. Any other type leaves
            // the previous sprite and texts as they were.
            if (_boss.BossType == BossType.DailyBoss)
            {
                // Visuals are looked up by BossId, so the daily boss needs an entry in
                // BossVisuals.
                BossVisual bossVisual = BossDatabase.BossVisuals[_boss.BossId];
                _bossCover.sprite = bossVisual.Cover;
                _textBossName.text = _boss.Name;
                // The backing field is used directly here. It is already set, because BossDatabase
                // was read a few lines above.
                _textBossAvailable.text = $"available: {_bossDatabaseManager.GetDailyBossAvailable()}";
            }
        }
    }
}
