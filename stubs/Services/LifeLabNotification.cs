// Stand-in for the LifeLab local-notification plug-in: records and logs what is scheduled and cancelled.
using System.Collections.Generic;
using UnityEngine;

namespace LifeLabNotification
{
    public class Notification
    {
        public string Title { get; private set; }
        public string Content { get; private set; }
        public bool Sound { get; private set; }
        public long[] Vibrate { get; private set; }
        public Color32 LightColor { get; private set; }
        public int LightOnMs { get; private set; }
        public int LightOffMs { get; private set; }
        public bool Sticky { get; private set; }
        public long When { get; private set; }

        public Notification(string title, string content)
        {
            Title = title;
            Content = content;
        }

        public void EnableSound(bool enable)
        {
            Sound = enable;
        }

        public void SetVibrate(long[] patternMs)
        {
            Vibrate = patternMs;
        }

        public void SetLights(Color32 argb, int onMs, int offMs)
        {
            LightColor = argb;
            LightOnMs = onMs;
            LightOffMs = offMs;
        }

        public void SetSticky(bool sticky)
        {
            Sticky = sticky;
        }

        public void SetWhen(long when)
        {
            When = when;
        }
    }
}

/// <summary>
/// Keeps the notifications the game has scheduled (one per id: a new one replaces the old) and
/// those CancelAll took away. Nothing is shown: there is no device to show them on.
/// </summary>
public static class NotificationManager
{
    public class Scheduled
    {
        public int Id;
        public LifeLabNotification.Notification Notification;
        public long DelayMs;
        /// <summary>
        /// -1 for a one-shot notification.
        /// </summary>
        public long RepeatIntervalMs;
    }

    public static readonly List<Scheduled> Pending = new List<Scheduled>();
    public static readonly List<Scheduled> Cancelled = new List<Scheduled>();

    public static void ShowNotification(int id, LifeLabNotification.Notification notification, long delayMs, long repeatIntervalMs)
    {
        Pending.RemoveAll(s => s.Id == id);
        Pending.Add(new Scheduled { Id = id, Notification = notification, DelayMs = delayMs, RepeatIntervalMs = repeatIntervalMs });
        Debug.Log("Notification " + id + " \"" + notification.Title + "\" in " + delayMs + " ms, repeat " + repeatIntervalMs + " ms");
    }

    public static void CancelAll()
    {
        Cancelled.AddRange(Pending);
        Pending.Clear();
        Debug.Log("Notifications cancelled");
    }
}
