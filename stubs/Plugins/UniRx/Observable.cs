// Stand-in for UniRx's Observable.TimerFrame / Observable.Timer, driven by the stepped frames (EngineHost.FrameTick).
using System;
using UnityEngine;

namespace UniRx
{
    public enum FrameCountType { Update }

    public static class Observable
    {
        // Emits 0 and completes in the dueTimeFrameCount-th frame after the one it is subscribed in (the next one for 0).
        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update)
            => new TimerObservable(() =>
            {
                int start = Time.frameCount;
                return dt => Time.frameCount - start >= Math.Max(dueTimeFrameCount, 1) || Time.frameCount < start;
            });

        // Emits 0 and completes once dueTime of (scaled) frame time has passed.
        public static IObservable<long> Timer(TimeSpan dueTime)
            => new TimerObservable(() =>
            {
                double left = dueTime.TotalSeconds;
                return dt => (left -= dt) <= 1e-6;
            });

        private sealed class TimerObservable : IObservable<long>
        {
            private readonly Func<Func<float, bool>> newClock;

            // newClock makes, for each subscription, a test of whether the time is due, called once a frame.
            public TimerObservable(Func<Func<float, bool>> newClock) { this.newClock = newClock; }

            public IDisposable Subscribe(IObserver<long> observer)
            {
                var due = newClock();
                var cancel = new Disposable(() => { });
                Ticker.Add(dt =>
                {
                    if (cancel.IsDisposed) return false;
                    if (!due(dt)) return true;
                    observer.OnNext(0);
                    observer.OnCompleted();
                    return false;
                });
                return cancel;
            }
        }
    }
}
