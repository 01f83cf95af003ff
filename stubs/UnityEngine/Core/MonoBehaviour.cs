// Stand-in for Unity's UnityEngine.MonoBehaviour and coroutine types (engine not available here): coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return StartRoutine(routine, null);
        }

        Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            EngineHost.coroutines.Add(co);
            co.Step();
            return co;
        }

        // Only stops coroutines started by name, as in Unity.
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName ?? ""); }

        public void StopCoroutine(Coroutine routine) { routine.done = true; }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invokes.Add(new EngineHost.InvokeEntry { owner = this, name = methodName, due = Time.time + time, rate = repeatRate });
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone is always true in this stub, so a coroutine yielding an AsyncOperation resumes on
        /// its next check; in Unity, isDone becomes true only once the operation has finished.
        /// </summary>
        public virtual bool isDone { get { return true; } }

    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    // A running coroutine: a stack of nested iterators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Operation }

        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal float resumeAt;
        internal Coroutine waitRoutine;
        internal AsyncOperation waitOperation;
        internal int stepFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                switch (wait)
                {
                    case Wait.Seconds: return Time.time + 1e-4f >= resumeAt;
                    case Wait.EndOfFrame: return false;
                    case Wait.Routine: return waitRoutine.done;
                    case Wait.Operation: return waitOperation.isDone;
                    default: return true;
                }
            }
        }

        // Coroutines yielding this one go on at once when it ends, as in Unity.
        void ResumeWaiters()
        {
            foreach (Coroutine co in EngineHost.coroutines.ToArray())
            {
                if (!co.done && co.wait == Wait.Routine && co.waitRoutine == this)
                {
                    co.Step();
                }
            }
        }

        // Runs until the next yield that has to wait.
        internal void Step()
        {
            stepFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        ResumeWaiters();
                    }
                    continue;
                }
                object y = top.Current;
                wait = Wait.NextFrame;
                if (y is WaitForSeconds)
                {
                    wait = Wait.Seconds;
                    resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                }
                else if (y is Coroutine)
                {
                    waitRoutine = (Coroutine)y;
                    if (waitRoutine.done)
                    {
                        continue;
                    }
                    wait = Wait.Routine;
                }
                else if (y is AsyncOperation)
                {
                    waitOperation = (AsyncOperation)y;
                    wait = Wait.Operation;
                }
                else if (y is IEnumerator && y != top)
                {
                    stack.Push((IEnumerator)y);
                    continue;
                }
                return;
            }
        }
    }
}
