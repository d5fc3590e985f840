// Stand-in for UniRx's ReactiveProperty<T> / IntReactiveProperty: a value whose changes go to its subscribers (the current one first).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>
    {
        private readonly Subject<T> changes = new Subject<T>();
        private T value;

        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changes.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return changes.Subscribe(observer);
        }
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }
}
