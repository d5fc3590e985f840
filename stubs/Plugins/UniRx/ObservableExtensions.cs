// Stand-in for UniRx's Subscribe overloads (onNext, onError, onCompleted) on any IObservable<T>.
using System;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
            => source.Subscribe(new Observer<T>(onNext, null, null));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
            => source.Subscribe(new Observer<T>(onNext, onError, null));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
            => source.Subscribe(new Observer<T>(onNext, null, onCompleted));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
            => source.Subscribe(new Observer<T>(onNext, onError, onCompleted));

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> onNext;
            private readonly Action<Exception> onError;
            private readonly Action onCompleted;

            public Observer(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                this.onNext = onNext;
                this.onError = onError;
                this.onCompleted = onCompleted;
            }

            public void OnNext(T value) => onNext?.Invoke(value);

            public void OnError(Exception error)
            {
                if (onError == null) throw error;
                onError(error);
            }

            public void OnCompleted() => onCompleted?.Invoke();
        }
    }
}
