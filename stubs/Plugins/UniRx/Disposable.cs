// Stand-in for UniRx's disposables: an action run once on Dispose.
using System;

namespace UniRx
{
    public sealed class Disposable : IDisposable
    {
        private Action dispose;

        public Disposable(Action dispose) { this.dispose = dispose; }

        public bool IsDisposed => dispose == null;

        public void Dispose()
        {
            var d = dispose;
            dispose = null;
            d?.Invoke();
        }
    }
}
