using Inventory.UIControler;
using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class ChangeStorageStateEvent : IGameEvent
    {
        public StorageState State;

        public ChangeStorageStateEvent(StorageState state)
        {
            State = state;
        }
    }
}
