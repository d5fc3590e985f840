using GameEvent.Contracts;
using GameEvent.Events;

namespace GameEvent.Events.Popup
{
    public class OpenPopupOutOfResource : IGameEvent
    {
        public PlayerResourceType Type;

        public OpenPopupOutOfResource(PlayerResourceType type)
        {
            Type = type;
        }
    }
}
