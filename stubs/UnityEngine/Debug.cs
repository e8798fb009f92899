// Stand-in for Unity's Debug and ILogger: messages go to standard error and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        void Log(string tag, object message);
    }

    public class Logger : ILogger
    {
        public void Log(string tag, object message)
        {
            Debug.Write(LogType.Log, tag + ": " + Debug.Text(message), "");
        }
    }

    public sealed class Debug
    {
        static readonly ILogger s_Logger = new Logger();
        [ThreadStatic]
        static bool s_InHandler;

        public static ILogger unityLogger
        {
            get { return s_Logger; }
        }

        internal static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        internal static void Write(LogType type, string text, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.Error.WriteLine(type == LogType.Exception ? prefix + stackTrace : prefix + text);
            if (s_InHandler) return;
            s_InHandler = true;
            try
            {
                Application.RaiseLog(text, stackTrace, type);
            }
            finally
            {
                s_InHandler = false;
            }
        }

        public static void Log(object message)
        {
            // Log and LogWarning give logMessageReceived an empty stack trace in this stub, while
            // Unity by default passes the script stack trace for these too.
            Write(LogType.Log, Text(message), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), Environment.StackTrace);
        }

        public static void LogException(Exception exception)
        {
            if (exception == null) return;
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }
    }
}
