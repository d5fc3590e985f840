using System;
using System.Collections.Generic;
using Hero.Data;

namespace Models.Inventory
{
    // The player's saved inventory: count by item id, and each hero's equipment (slot -> item id).
    [Serializable]
    public class InventoryData
    {
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        public Dictionary<HeroId, Dictionary<int, int>> HeroItems = new Dictionary<HeroId, Dictionary<int, int>>();
    }
}
