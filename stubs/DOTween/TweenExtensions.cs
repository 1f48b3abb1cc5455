// Stand-in for DOTween (DG.Tweening): the chained settings (each returns the same tween, so chains keep
// their type) and the control extensions, which tolerate a null or dead tween as DOTween's do.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (t != null) t.relative = isRelative; return t; }

        // loops: -1 = endless; Yoyo plays every other loop backwards; Incremental adds (end - start) per loop.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        // complete: jump to the end first (OnComplete fires); endless loops cannot complete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            if (complete) t.DoComplete();
            t.DoKill();
        }
    }
}
