using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class PanelItemDetailOpenedEvent : IGameEvent
    {
        public bool IsLeftPanel;

        public PanelItemDetailOpenedEvent(bool isLeftPanel)
        {
            IsLeftPanel = isLeftPanel;
        }
    }
}
