/*
 * Caches a BossDatabaseManager for the boss select panel. The first read of BossDatabase fetches
 * it from the DatabaseManager singleton, and the setter replaces the cached value.
 */
using BossSystem.Data;
using Common.Utilities;
using Database;
using UnityEngine;

namespace MapSystem.UI_Controler.Boss_Select
{
    public class BossSeledtPanelUi : MonoBehaviour
    {
        #region BOSS SELECT PAGE
        private BossDatabaseManager _bossDatabaseManager;

        public BossDatabaseManager BossDatabase
        {
            get
            {
                // If null is assigned through the setter, the next read fetches the manager from
                // DatabaseManager again.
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
    }
}
