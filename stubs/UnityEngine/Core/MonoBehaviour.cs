// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions: StartCoroutine runs to the first
// yield at once; WaitForSeconds uses scaled game time; coroutines stop when their object is deactivated
// or destroyed; Invoke calls a method by name later.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened, started, startPending;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine gives null here, while Unity throws a NullReferenceException.
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        /// <summary>A value is passed only to a method that takes one parameter.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            var c = StartCoroutine(routine);
            if (c != null) c.methodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A yield that keeps its coroutine waiting while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_done;
        public bool isDone => m_done;
        public float progress => m_progress;
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { m_progress = 1f; m_done = true; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { Frame, Seconds, Fixed, EndOfFrame, Other, Async }

        internal readonly MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        Wait wait;
        int waitFrame;
        float resumeAt;
        Coroutine waitOther;
        AsyncOperation waitAsync;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool WaitsForFixed => !done && wait == Wait.Fixed;
        internal bool WaitsForEndOfFrame => !done && wait == Wait.EndOfFrame;

        /// <summary>True when the coroutine is due in the frame's coroutine phase.</summary>
        internal bool Due()
        {
            if (done || waitFrame >= Time.frameCount) return false;
            switch (wait)
            {
                case Wait.Frame: return true;
                case Wait.Seconds: return Time.time >= resumeAt;
                case Wait.Other: return waitOther.done;
                case Wait.Async: return waitAsync.isDone;
                default: return false;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var y = top.Current;
                waitFrame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case Coroutine other when other.done: continue;
                    case Coroutine other: wait = Wait.Other; waitOther = other; return;
                    case AsyncOperation op: wait = Wait.Async; waitAsync = op; return;
                    case WaitForSeconds w: wait = Wait.Seconds; resumeAt = Time.time + w.seconds; return;
                    case WaitForFixedUpdate _: wait = Wait.Fixed; return;
                    case WaitForEndOfFrame _: wait = Wait.EndOfFrame; return;
                    default: wait = Wait.Frame; return;
                }
            }
        }
    }
}
