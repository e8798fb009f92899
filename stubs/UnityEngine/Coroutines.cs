// Stand-in for Unity's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, CustomYieldInstruction, AsyncOperation.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine: its routine and what it waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        // The frame in which it last yielded: it resumes in a later frame.
        internal int m_YieldFrame;
        // Scaled time to wait for (WaitForSeconds), or -1.
        internal double m_WaitUntil = -1;
        // An AsyncOperation or CustomYieldInstruction to wait for.
        internal object m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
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

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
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

        internal void Complete()
        {
            m_IsDone = true;
        }
    }
}
