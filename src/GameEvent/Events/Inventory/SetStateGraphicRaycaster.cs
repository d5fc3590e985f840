using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class SetStateGraphicRaycaster : IGameEvent
    {
        public bool Enable;
    }
}
