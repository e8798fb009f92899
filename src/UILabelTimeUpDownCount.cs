using System;
using UnityEngine;

/// <summary>
/// Shows a countdown (mm:ss, or h:mm:ss from an hour up) on its UILabel and calls the registered
/// method once when it reaches 0.
/// </summary>
public class UILabelTimeUpDownCount : MonoBehaviour
{
    private float endTime;
    private bool counting = false;
    private Action timeFunc;

    public void SetTimeDown(int seconds)
    {
        endTime = Time.unscaledTime + seconds;
        counting = true;
        ShowTime(seconds);
    }

    public void RegiserTimeFunc(Action func)
    {
        timeFunc = func;
    }

    void Update()
    {
        if (!counting)
        {
            return;
        }
        int left = Mathf.CeilToInt(endTime - Time.unscaledTime);
        if (left > 0)
        {
            ShowTime(left);
            return;
        }
        counting = false;
        ShowTime(0);
        Action func = timeFunc;
        timeFunc = null;
        if (func != null)
        {
            func();
        }
    }

    private void ShowTime(int seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);
        GetComponent<UILabel>().text = t.TotalHours >= 1 ? string.Format("{0}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds) : string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
    }
}
