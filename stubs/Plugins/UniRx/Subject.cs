// Stand-in for UniRx's Subject<T>: pushes each value to the observers subscribed at that moment.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void OnNext(T value)
        {
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception error)
        {
            foreach (var o in observers.ToArray()) o.OnError(error);
            observers.Clear();
        }

        public void OnCompleted()
        {
            foreach (var o in observers.ToArray()) o.OnCompleted();
            observers.Clear();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Disposable(() => observers.Remove(observer));
        }
    }
}
