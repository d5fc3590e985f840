/*
 * Empty marker message that ButtonOpenEventPanel publishes on MessageBroker when clicked.
 */
namespace Assets.Scripts.DradaNo.Base.GameEvents
{
    public class ShowCristmasEventPanelEvent
    {
    }
}
