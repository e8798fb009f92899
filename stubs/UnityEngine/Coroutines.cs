// Stand-in for Unity's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine: the stack of nested routines and what the top one waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        // The frame in which it last yielded: it resumes in a later frame.
        internal int m_YieldFrame;
        // Scaled time to wait for (WaitForSeconds), or -1.
        internal double m_WaitUntil = -1;
        // An AsyncOperation, CustomYieldInstruction or Coroutine to wait for.
        internal object m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>
    /// Work that finishes later (a level load); a coroutine yielding it waits until isDone.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            if (completed != null) completed(this);
        }
    }
}
