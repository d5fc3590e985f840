using Assets.Scripts.Inventory.UIControler;
using Inventory.Models;

namespace Inventory.UIControler
{
    // The icon of a reward, a price or a picked item.
    public class IconVisualForReward : IconClickable
    {
        public BaseItem ItemData => Item;
    }
}
