/// <summary>
/// Called every time a timer's delay has passed, with the timer itself.
/// </summary>
public delegate void OnTimerTick(Timer timer);

/// <summary>
/// One scheduled callback of TimerManager. It fires every delay seconds until
/// TimerManager.Dispose(onTimerTick) removes it.
/// </summary>
public class Timer
{
    public OnTimerTick onTimerTick;
    public float delay;
    public bool scaled;
    public float nextTime;
    public bool disposed;
}
