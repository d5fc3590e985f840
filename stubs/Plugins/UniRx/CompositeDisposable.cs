// Stand-in for UniRx's CompositeDisposable: Clear disposes the held items and stays usable; after Dispose, added items are disposed at once.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> items = new List<IDisposable>();
        private bool disposed;

        public void Add(IDisposable item)
        {
            if (disposed) item.Dispose();
            else items.Add(item);
        }

        public void Clear()
        {
            var all = items.ToArray();
            items.Clear();
            foreach (var d in all) d.Dispose();
        }

        public void Dispose()
        {
            disposed = true;
            Clear();
        }
    }
}
