// Stand-in for Unity's coroutines and yield instructions: null (next frame), WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, nested enumerators,
// coroutines and async operations.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Yielding this only waits for the next frame here, since Waiting has no case for it; Unity
    /// resumes the routine after the next FixedUpdate.
    /// </summary>
    public class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public class WaitUntil : CustomYieldInstruction
    {
        readonly System.Func<bool> predicate;
        public WaitUntil(System.Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// allowSceneActivation is ignored, so isDone turns true one frame after creation; Unity
        /// keeps isDone false, with progress at 0.9, until activation is allowed.
        /// </summary>
        internal int doneFrame = Time.frameCount + 1;
        float progressRaw;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public virtual bool isDone => Time.frameCount >= doneFrame;
        public float progress { get { return isDone ? 1f : progressRaw; } internal set { progressRaw = value; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        float waitUntil;
        int yieldFrame;
        internal string methodName;
        internal bool done;
        internal bool atEndOfFrame;
        internal IEnumerator Root { get; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        /// <summary>True while the current yield still holds the routine back.</summary>
        internal bool Waiting(bool endOfFrame)
        {
            if (endOfFrame != atEndOfFrame || (!endOfFrame && yieldFrame == Time.frameCount)) return true;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time < waitUntil;
                case Coroutine c: return !c.done;
                case AsyncOperation op: return !op.isDone;
                case IEnumerator e when e is CustomYieldInstruction cy: return cy.keepWaiting;
                default: return false;
            }
        }

        /// <summary>Runs the routine to its next yield.</summary>
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e) { Debug.LogException(e); Stop(); return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                waitingOn = y;
                yieldFrame = Time.frameCount;
                atEndOfFrame = y is WaitForEndOfFrame;
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                return;
            }
        }
    }
}
