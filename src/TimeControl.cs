using UnityEngine;

/// <summary>
/// The game clock: seconds of game time since the game started.
/// </summary>
public class TimeControl : Singleton<TimeControl>
{
    private float m_StartTime;

    public void InitializeTimecontrol()
    {
        m_StartTime = Time.time;
    }

    public float GetTime()
    {
        return Time.time - m_StartTime;
    }
}
