// Stand-in for UniRx's MessageBroker: Publish<T> hands the message to every Receive<T>() subscriber, in order.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class MessageBroker
    {
        public static readonly MessageBroker Default = new MessageBroker();

        private readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            if (subjects.TryGetValue(typeof(T), out var s)) ((Subject<T>)s).OnNext(message);
        }

        public IObservable<T> Receive<T>()
        {
            if (!subjects.TryGetValue(typeof(T), out var s)) subjects[typeof(T)] = s = new Subject<T>();
            return (Subject<T>)s;
        }
    }
}
