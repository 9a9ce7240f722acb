// Stands in for Unity's coroutine machinery and yield instructions (WaitForSeconds, WaitForFixedUpdate, CustomYieldInstruction, AsyncOperation...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        private int frame;
        private double until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Whether what it waits for (checked after Update) is over: null or any other value waits one frame.
        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForFixedUpdate _:
                    return false;
                case WaitForSeconds _:
                    return Time.time >= until;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine inner:
                    return inner.done;
                default:
                    return frame < Time.frameCount;
            }
        }

        // Moves the innermost routine on until something is yielded to wait for; a yielded IEnumerator
        // (a CustomYieldInstruction too) runs nested and the outer one goes on when it ends.
        internal void Run()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    Stop();
                    foreach (var c in EngineHost.coroutines.ToArray())
                        if (!c.done && c.wait == this) c.Run();
                    return;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { stack.Push(nested); continue; }
                if (yielded is Coroutine inner && inner.done) continue;
                wait = yielded;
                frame = Time.frameCount;
                if (yielded is WaitForSeconds w) until = Time.time + (double)w.seconds;
                return;
            }
        }

        internal void Stop()
        {
            done = true;
            owner.m_coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Yielded like a nested routine: it is asked keepWaiting once a frame until false.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float waitTime;
        private double end = -1;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (end < 0) end = Time.realtimeSinceStartup + (double)waitTime;
                bool wait = Time.realtimeSinceStartup < end;
                if (!wait) end = -1;
                return wait;
            }
        }
    }

    // A background operation; a coroutine that yields it goes on once isDone.
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;

        public virtual bool isDone { get { return m_done; } }

        public bool allowSceneActivation { get; set; } = true;

    }
}
