// Stand-in for DOTween (DG.Tweening): the tween types, enums and delegates, and the per-tween clock
// (delay, loops, ease, callbacks). Written from the game's calls and DOTween's documented behaviour.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    // The game imports this namespace but names nothing in it; this placeholder lets the using compile.
    public struct VectorOptions { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutCirc,
        InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }

    // A tween's clock. Nothing happens before the first DOTween.ManualUpdate after creation; the delay is
    // waited once; then start values are captured (Startup), OnStart fires, and the position (time since
    // the delay ended) runs through the loops. Each update applies the value; at the end of the last
    // loop OnComplete fires, then the tween is killed.
    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsedDelay, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal bool relative, independent, started, active = true;
        internal TweenCallback onStart, onComplete;

        internal Tween() { }
        internal virtual void Startup() { }
        internal virtual void Apply(float f) { }

        // DOTween's safe mode: a tween whose target Object was destroyed dies quietly.
        bool TargetGone()
        {
            if (!(target is UnityEngine.Object o) || o != null) return false;
            active = false;
            return true;
        }

        internal void Update(float dt)
        {
            if (TargetGone()) return;
            if (!started)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                if (!Begin()) return;
                Call(onStart);
                if (!active) return;
            }
            GoTo(position + dt);
        }

        bool Begin()
        {
            started = true;
            return Safe(Startup);
        }

        bool Safe(Action a)
        {
            try { a(); return true; }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: tween killed, its target or value is missing (" + e.Message + ")");
                active = false;
                return false;
            }
        }

        void GoTo(float to)
        {
            position = to;
            bool done = loops >= 0 && (duration <= 0 || to >= duration * loops);
            int k = done ? loops - 1 : duration > 0 ? (int)(to / duration) : 0;
            float f = done || duration <= 0 ? 1f : (to - k * duration) / duration;
            if (loopType == LoopType.Yoyo && k % 2 == 1) f = 1f - f;
            float v = EaseCurves.Evaluate(ease, f) + (loopType == LoopType.Incremental ? k : 0);
            if (!Safe(() => Apply(v))) return;
            if (done && active)
            {
                Call(onComplete);
                DoKill();
            }
        }

        internal void DoComplete()
        {
            if (!active || loops < 0 || TargetGone()) return;
            if (!started && !Begin()) return;
            GoTo(duration * loops);
        }

        internal void DoKill()
        {
            active = false;
        }

        static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    // A tweener whose startup captures the start values (given the relative flag) and returns the
    // function that writes the value for an eased progress f (0..1, plus the loop count when Incremental).
    internal sealed class CoreTweener : Tweener
    {
        readonly Func<bool, Action<float>> startup;
        Action<float> apply;

        internal CoreTweener(object target, float duration, Func<bool, Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        internal override void Startup() { apply = startup(relative); }
        internal override void Apply(float f) { apply(f); }
    }
}
