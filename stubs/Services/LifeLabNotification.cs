// Stand-in for the LifeLab local-notification plug-in: records and logs what is scheduled and cancelled.
using System.Collections.Generic;
using UnityEngine;

namespace LifeLabNotification
{
    public class Notification
    {
        public string Title { get; private set; }

        public Notification(string title, string content)
        {
            Title = title;
        }

        public void EnableSound(bool enable)
        {
        }

        public void SetVibrate(long[] patternMs)
        {
        }

        public void SetLights(Color32 argb, int onMs, int offMs)
        {
        }

        public void SetSticky(bool sticky)
        {
        }

        public void SetWhen(long when)
        {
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
        Pending.Add(new Scheduled { Id = id, DelayMs = delayMs, RepeatIntervalMs = repeatIntervalMs });
        Debug.Log("Notification " + id + " \"" + notification.Title + "\" in " + delayMs + " ms, repeat " + repeatIntervalMs + " ms");
    }

    public static void CancelAll()
    {
        Cancelled.AddRange(Pending);
        Pending.Clear();
        Debug.Log("Notifications cancelled");
    }
}
