using Common.Utilities;

namespace SaleSystem
{
    // Sale offers' manager on its own singleton object; Home's warm-up creates it.
    public class SaleManager : Singleton<SaleManager>
    {
        public void WarmUp()
        {
        }
    }
}
