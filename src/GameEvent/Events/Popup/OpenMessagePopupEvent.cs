using GameEvent.Contracts;
using System;

namespace GameEvent.Events.Popup
{
    public class OpenMessagePopupEvent : IGameEvent
    {
        public string MessageContent;
        public Action OnCloseAction;

        public OpenMessagePopupEvent(string messageContent, Action onCloseAction = null)
        {
            MessageContent = messageContent;
            OnCloseAction = onCloseAction;
        }
    }
}
