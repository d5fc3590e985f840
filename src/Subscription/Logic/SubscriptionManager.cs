using Common.Utilities;

namespace Subscription.Logic
{
    // Subscriptions' manager on its own singleton object; Home's warm-up creates it.
    public class SubscriptionManager : Singleton<SubscriptionManager>
    {
        public void WarmUp()
        {
        }
    }
}
