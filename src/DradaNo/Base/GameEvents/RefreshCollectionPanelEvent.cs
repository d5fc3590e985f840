/*
 * Empty marker; on receipt, EventPanelManager recomputes the exchange reward notification icon.
 */
namespace DradaNo.Base.GameEvents
{
    public class RefreshCollectionPanelEvent
    {
    }
}
