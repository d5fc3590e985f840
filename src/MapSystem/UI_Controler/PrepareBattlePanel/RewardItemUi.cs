/*
 * Draws one reward slot. The icon shows only while the reward is neither locked nor completed, a
 * mask shows when it is completed, and the count is always printed.
 */
using Database;
using Inventory.LogicManger;
using UnityEngine;
using UnityEngine.UI;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
    public class RewardItemUi : MonoBehaviour
    {

        [SerializeField]
        private GameObject _goMaskComplete;
        [SerializeField]
        private Text textValue;
        [SerializeField]
        private Image _itemIcon;
        private ItemDatabaseManager itemdaDatabaseManager;

        public void RefreshUi(Sprite icon, bool isLock, bool isComplete, int value = 1)
        {
            if (itemdaDatabaseManager == null)
            {
                itemdaDatabaseManager = Common.Utilities.Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
            }

            // The sprite is assigned only when the icon will be visible, so a locked or completed
            // slot keeps whatever sprite it had before.
            if(!isLock && !isComplete)
            {
                _itemIcon.sprite = icon;
            }
            _itemIcon.gameObject.SetActive( !isLock && !isComplete);
           
            _goMaskComplete.SetActive(isComplete );
            // The count defaults to 1 when the caller gives no value.
            textValue.text = value.ToString();
        }
    }
}
