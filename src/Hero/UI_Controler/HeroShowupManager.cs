using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using Hero.Models;
using Inventory.Models;
using Inventory.UIControler;
using Managers.Inventory;
using UnityEngine;

namespace Hero.UI_Controler
{
    // The selected hero's figure and its equipped items, one slot per equipment slot.
    public class HeroShowupManager : MonoBehaviour
    {
        [SerializeField] private HeroVisualUIManager heroVisual;
        [SerializeField] private List<ItemInStorageUi> itemSlots = new List<ItemInStorageUi>();

        private BaseHero _currentHero;

        public BaseHero CurrentHero
        {
            get => _currentHero;
            set
            {
                _currentHero = value;
                if (heroVisual != null) heroVisual.Hero = value;
                RefreshItems();
            }
        }

        public void RefreshItems()
        {
            if (_currentHero == null) return;
            var items = Singleton<InventoryManager>.Instance.GetHeroItems(_currentHero.HeroId);
            for (int i = 0; i < itemSlots.Count; i++)
            {
                itemSlots[i].SlotId = i;
                itemSlots[i].Item = items.TryGetValue(i, out var item) ? item : null;
            }
        }

        public void RefreshItem(List<BaseItem> items)
        {
            var list = items ?? new List<BaseItem>();
            for (int i = 0; i < itemSlots.Count; i++)
            {
                itemSlots[i].SlotId = i;
                itemSlots[i].Item = list.ElementAtOrDefault(i);
            }
        }
    }
}
