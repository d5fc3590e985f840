using System;

namespace Inventory.Models
{
    [Serializable]
    public class UpgradeHeroItem : BaseItem
    {
        public UpgradeHeroItem()
        {
            Type = ItemType.HeroUpgardeItem;
        }
    }
}
