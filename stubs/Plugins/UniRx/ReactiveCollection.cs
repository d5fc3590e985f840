// Stand-in for UniRx's ReactiveCollection<T> (used as a plain list) and ToReactiveCollection.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UniRx
{
    public class ReactiveCollection<T> : Collection<T>
    {
        public ReactiveCollection() { }

        public ReactiveCollection(IEnumerable<T> collection) : base(new List<T>(collection)) { }
    }

    public static class ReactiveCollectionExtensions
    {
        public static ReactiveCollection<T> ToReactiveCollection<T>(this IEnumerable<T> source) => new ReactiveCollection<T>(source);
    }
}
