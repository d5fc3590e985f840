// Stand-in for DOTween's shortcut tweens on Unity objects (DOFade, DOFillAmount, DOMoveY, DOLocalMoveY, DOScale, DOLocalRotate, DOOffset).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, target);

        private static Tweener Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, target);

        private static Color Alpha(Color c, float a)
        {
            c.a = a;
            return c;
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Float(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration);

        public static Tweener DOFade(this Image target, float endValue, float duration)
            => Float(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
            => Float(target, () => target.volume, v => target.volume = v, endValue, duration);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => Float(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => Float(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => Float(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);

        public static Tweener DOOffset(this Material target, Vector2 endValue, float duration)
            => Tweener.Create(() => target.mainTextureOffset, v => target.mainTextureOffset = v, endValue, duration, (a, b, p) => a + (b - a) * p, target);
    }
}
