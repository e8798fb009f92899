// Stand-in for the TalkingData analytics wrapper: records and logs what the game reports.
using System.Collections.Generic;
using UnityEngine;

public class TalkingDataManager
{
    private static TalkingDataManager instance;

    /// <summary>
    /// Every report in order, e.g. "OnBegin 101" or "OnFailed 101 失败".
    /// </summary>
    public List<string> Events = new List<string>();

    public static TalkingDataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new TalkingDataManager();
        }
        return instance;
    }

    public void TDSetAccount(string account)
    {
        Record("SetAccount " + account);
    }

    public void TDOnBegin(string level)
    {
        Record("OnBegin " + level);
    }

    public void TDOnCompleted(string level)
    {
        Record("OnCompleted " + level);
    }

    public void TDOnFailed(string level, string reason)
    {
        Record("OnFailed " + level + " " + reason);
    }

    private void Record(string evt)
    {
        Events.Add(evt);
        Debug.Log("TalkingData: " + evt);
    }
}
