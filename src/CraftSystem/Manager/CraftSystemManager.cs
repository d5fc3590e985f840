using Common.Utilities;

namespace CraftSystem.Manager
{
    // Warmed up by Home; the exchange itself is done by the exchange popups.
    public class CraftSystemManager : Singleton<CraftSystemManager>
    {
        public void WarmUp()
        {
        }
    }
}
