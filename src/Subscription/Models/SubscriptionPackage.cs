using System;
using System.Collections.Generic;
using Subscription.Logic;

namespace Subscription.Models
{
    // A subscription offer: its kind, name key, sale percentage and the reward of each day.
    [Serializable]
    public class SubscriptionPackage
    {
        public SubscriptionType Type;
        public string PackageName;
        public int SaleValue;
        public List<SubscriptionItem> Data;
    }
}
