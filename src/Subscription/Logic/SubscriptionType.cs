/*
 * Lists the subscription kinds: none, or a gem or gold subscription in its 7 and 30 variants.
 */
namespace Subscription.Logic
{
    public enum SubscriptionType
    {
        None,
        GemSubscription7,
        GemSubscription30,
        GoldSubscription7,
        GoldSubscription30
    }
}
