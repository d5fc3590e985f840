using GameEvent.Contracts;
using System;

namespace GameEvent.Events
{
    public class LoadingScreenEvent : IGameEvent
    {
        public LoadingType Type;
        public Action OnDone;

        public LoadingScreenEvent(LoadingType type, Action onDone)
        {
            Type = type;
            OnDone = onDone;
        }
    }
}
