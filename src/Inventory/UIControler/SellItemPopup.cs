using System.Linq;
using Common.Utilities;
using GameEvent.Events;
using GameEvent.Events.Inventory;
using Managers.Inventory;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;

namespace Inventory.UIControler
{
    // Confirms selling the picked items for the sum of their sell prices in gold.
    public class SellItemPopup : MonoBehaviour
    {
        [SerializeField] private Text textGold;
        [SerializeField] private Button btnSell;

        private RequestSellItemListEvent _sellItemEvent;

        public RequestSellItemListEvent SellItemEvent
        {
            get => _sellItemEvent;
            set
            {
                _sellItemEvent = value;
                if (textGold != null) textGold.text = GetGold().ToString();
            }
        }

        private void Awake()
        {
            if (btnSell != null) btnSell.onClick.AddListener(Sell);
        }

        private int GetGold()
        {
            return _sellItemEvent == null ? 0 : _sellItemEvent.Items.Sum(item => item.SellPrice * item.ItemValue);
        }

        public void Sell()
        {
            if (_sellItemEvent == null || _sellItemEvent.Items.Count == 0) return;
            if (Singleton<InventoryManager>.Instance.ConsumeItems(_sellItemEvent.Items))
            {
                Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.Gold, GetGold(), true);
            }
            _sellItemEvent = null;
            gameObject.SetActive(false);
        }
    }
}
