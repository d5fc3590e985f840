// Stand-in for UniRx's Subscribe(onNext) on any IObservable<T>: an error is thrown on, completion is ignored.
using System;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
            => source.Subscribe(new Observer<T>(onNext));

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> onNext;

            public Observer(Action<T> onNext) => this.onNext = onNext;

            public void OnNext(T value) => onNext?.Invoke(value);
            public void OnError(Exception error) => throw error;
            public void OnCompleted() { }
        }
    }
}
