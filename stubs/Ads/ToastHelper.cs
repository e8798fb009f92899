// Stand-in for the ToastPlugin Android toast: the message goes to the log.
using UnityEngine;

namespace ToastPlugin
{
    public static class ToastHelper
    {
        public static void ShowToast(string message, bool longDuration = false)
        {
            Debug.Log("Toast: " + message);
        }
    }
}
