using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Repeating timers driven by AppMain.Update. A callback that should run once disposes its own
/// tick first; disposing inside the callback and scheduling new timers there are both safe.
/// </summary>
public class TimerManager : Singleton<TimerManager>
{
    private List<Timer> m_Timers = new List<Timer>();
    private Timer m_Firing;

    public void Init()
    {
        m_Timers.Clear();
        m_Firing = null;
    }

    /// <summary>
    /// scaled = true counts game time (Time.time): the timer waits while Time.timeScale is 0
    /// (BattlePauseUI freezes the battle's timers) and runs faster at battle speed. Without it the
    /// timer counts real time and runs while the game is paused.
    /// </summary>
    public Timer Schedule(float delay, OnTimerTick callback, bool scaled = false)
    {
        Timer timer = new Timer();
        timer.onTimerTick = callback;
        timer.delay = delay;
        timer.scaled = scaled;
        timer.nextTime = Now(scaled) + delay;
        m_Timers.Add(timer);
        return timer;
    }

    /// <summary>
    /// Removes the timer with this callback: the one firing now if it has it, else the first.
    /// </summary>
    public void Dispose(OnTimerTick callback)
    {
        Timer timer = null;
        if (m_Firing != null && m_Firing.onTimerTick == callback)
        {
            timer = m_Firing;
        }
        else
        {
            for (int i = 0; i < m_Timers.Count; i++)
            {
                if (!m_Timers[i].disposed && m_Timers[i].onTimerTick == callback)
                {
                    timer = m_Timers[i];
                    break;
                }
            }
        }
        if (timer != null)
        {
            timer.disposed = true;
            m_Timers.Remove(timer);
        }
    }

    public void OnUpdate()
    {
        // Timers added by a callback wait for the next frame.
        Timer[] timers = m_Timers.ToArray();
        for (int i = 0; i < timers.Length; i++)
        {
            Timer timer = timers[i];
            if (timer.disposed || Now(timer.scaled) < timer.nextTime)
            {
                continue;
            }
            timer.nextTime += timer.delay;
            if (timer.nextTime < Now(timer.scaled))
            {
                timer.nextTime = Now(timer.scaled) + timer.delay;
            }
            m_Firing = timer;
            try
            {
                timer.onTimerTick(timer);
            }
            finally
            {
                m_Firing = null;
            }
        }
    }

    private static float Now(bool scaled)
    {
        return scaled ? Time.time : Time.unscaledTime;
    }
}
