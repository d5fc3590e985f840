using System;
using Scene_Main_Menu.Special_Shop.Data;
using Subscription.Logic;

namespace Subscription.Models
{
    // The reward of one day (Id) of a subscription.
    [Serializable]
    public class SubscriptionItem
    {
        public int Id;
        public ItemIdWithvalue Item;
        public SubscriptionType Type;
    }
}
