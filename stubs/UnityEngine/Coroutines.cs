// Stand-in for Unity's coroutine handles and yield instructions; Engine.cs runs them in the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int waitKind, frame;
        internal float until;
        internal Coroutine wait;
        internal bool done;
        internal void Stop()
        {
            done = true;
            owner?.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly System.Func<bool> predicate;
        public WaitUntil(System.Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction, IEnumerator
    {
        /// <summary>
        /// isDone starts true, so a yielded AsyncOperation ends at once unless something sets it
        /// false; Unity's finishes only when its load ends.
        /// </summary>
        public bool isDone { get; internal set; } = true;
        internal void Complete() { isDone = true; }
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !isDone;
        void IEnumerator.Reset() { }
    }
}
