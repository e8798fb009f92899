// Stand-in for NGUI's EventDelegate: a callback kept in a list (a tween's onFinished).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>
    /// Calls each delegate of the list once; the list may change meanwhile.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        EventDelegate[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            if (copy[i] != null)
            {
                copy[i].Execute();
            }
        }
    }
}
