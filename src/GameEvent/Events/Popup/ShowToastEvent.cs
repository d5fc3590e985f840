using GameEvent.Contracts;

namespace GameEvent.Events.Popup
{
    public class ShowToastEvent : IGameEvent
    {
        public string Message;

        public ShowToastEvent(string message)
        {
            Message = message;
        }
    }
}
