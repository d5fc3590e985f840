/*
 * Empty marker; on receipt, EventPanelManager recomputes the IAP reward notification icon.
 */
namespace DradaNo.Base.GameEvents
{
    public class RefreshIAPPanelEvent
    {
    }

}
