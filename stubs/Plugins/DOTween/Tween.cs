// Stand-in for DOTween's Tween/Tweener (DG.Tweening): runs over stepped frame time and ends exactly on its target value.
using System;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal object target;
        internal bool paused, started, killed;
        internal TweenCallback onComplete;
        private readonly Action capture;
        private readonly Action<float> apply;

        // capture reads the start value when the tween starts (after its delay); apply sets the value at a position (1 = target).
        internal Tween(float duration, Action capture, Action<float> apply)
        {
            this.duration = duration;
            this.capture = capture;
            this.apply = apply;
            Ticker.Add(Step);
        }

        private bool Step(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return false;
            }
            if (paused) return true;
            elapsed += dt;
            if (elapsed + 1e-5f < delay) return true;
            Start();
            float t = elapsed - delay + 1e-5f;
            if (duration <= 0 || (loops >= 0 && t >= duration * Math.Max(loops, 1)))
            {
                Complete();
                return false;
            }
            int loop = (int)(t / duration);
            float pos = Evaluate((t - loop * duration) / duration);
            apply(loopType == LoopType.Incremental ? loop + pos : loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - pos : pos);
            return true;
        }

        private void Start()
        {
            if (started) return;
            started = true;
            capture();
        }

        internal void Complete()
        {
            Start();
            int n = Math.Max(loops, 1);
            apply(loopType == LoopType.Incremental ? n : loopType == LoopType.Yoyo && n % 2 == 0 ? 0 : 1);
            killed = true;
            onComplete?.Invoke();
        }

        private float Evaluate(float x)
        {
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InQuad: return x * x;
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x);
                default: return 1 - (1 - x) * (1 - x);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(float duration, Action capture, Action<float> apply) : base(duration, capture, apply) { }

        // A tween of one value from the getter's value at start to endValue; position 1 gives endValue exactly.
        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target = null)
        {
            T start = default;
            return new Tweener(duration, () => start = getter(), p => setter(p == 1f ? endValue : lerp(start, endValue, p))) { target = target };
        }
    }
}
