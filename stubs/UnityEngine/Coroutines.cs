// Stand-in for the Unity engine (UnityEngine): coroutines and yield instructions, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        internal void Finish()
        {
            isDone = true;
            progress = 1;
        }
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int stepFrame = -1;
        internal bool done;

        internal bool Ready()
        {
            object w = wait;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.timeD + 1e-6 >= resumeAt;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        // Runs until the next yield that waits (or the end).
        internal void Step()
        {
            stepFrame = Time.frameCount;
            wait = null;
            while (!done)
            {
                if (stack.Count == 0) { done = true; Host.CoroutineDone(this); return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                wait = y;
                if (y is WaitForSeconds) resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
                return;
            }
        }
    }
}
