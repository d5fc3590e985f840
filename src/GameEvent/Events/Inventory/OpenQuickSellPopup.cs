using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class OpenQuickSellPopup : IGameEvent
    {
    }
}
