/*
 * Declares message types for the subscription UI: a purchase notice carrying the bought
 * SubscriptionType, and two signals without payload that refresh or show the subscription panel.
 */
using Common.Utilities;
using GameEvent;
using Inventory.Models;
using PlayerData;
using Scene_Main_Menu;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Subscription.Logic
{
    public class OnSubscriptionPurchase
    {
        public SubscriptionType type;

        public OnSubscriptionPurchase(SubscriptionType type)
        {
            this.type = type;
        }
    }

    public class RefreshSubscriptionPanel
    {
        
    }

    public class ShowSubscriptionPanelEvent
    {
        
    }
}
