/*
 * Base for each reward tab: subclasses supply opening and visual refresh, closing hides the panel
 * object, and the tab button is exposed so the controller can place its highlight.
 */
using Common.Utilities;
using Database;
using DG.Tweening;
using GameEvent;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;
using DatabaseManager = Database.DatabaseManager;

namespace MainMenu
{
    public abstract class SubRewardPanelUI : MonoBehaviour
    {
        [SerializeField] protected GameObject subPanel;
        
        [SerializeField] protected RectTransform itsButton;
        
        public string subPanelKeyName;

        public virtual void CloseSubPanel()
        {
            subPanel.gameObject.SetActive(false);
        }

        public RectTransform GetItsButtonRect()
        {
            return itsButton;
        }

        public abstract void OpenSubPanel();

        public abstract void UpdateVisual();

        /// <summary>
        /// Reports no reward by default; subclasses can override this.
        /// </summary>
        public virtual bool IsAvailableReward()
        {
            return false;
        }
    }
}
