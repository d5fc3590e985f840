using GameEvent.Contracts;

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
