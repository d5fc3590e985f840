// Stand-in for DOTween's tween settings and controls: SetDelay, SetEase, SetLoops, OnComplete, Kill, Pause.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // loops = -1 repeats for ever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // As in DOTween, safe on a null or finished tween; complete = true jumps to the end and fires OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Complete();
            else t.killed = true;
        }

        public static void Pause(this Tween t)
        {
            if (t != null) t.paused = true;
        }
    }
}
