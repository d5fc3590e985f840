// Stand-in for DOTween's DOTween.To (float and int getter/setter tweens).
using System;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, (a, b, p) => (int)Math.Round(a + (b - a) * p));
    }
}
