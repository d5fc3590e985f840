// Stand-in for UniRx's SubscribeToText: writes each value into a UI Text.
using System;
using UnityEngine.UI;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text)
            => source.Subscribe(x => text.text = x.ToString());
    }
}
