/*
 * Event payload that carries a single item star value, set once by the constructor.
 */
using UnityEngine;
namespace Inventory.Events
{
    public class ItemBulkRegistrationEvent    
    {
        public int ItemStar;

        public ItemBulkRegistrationEvent(int itemStar)
        {
            ItemStar = itemStar;
        }
    }
}
