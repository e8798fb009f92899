// Stand-in for Unity's Debug and ILogger: messages go to standard error and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(object message);
        void Log(string tag, object message);
        void Log(LogType logType, object message);
        void Log(LogType logType, string tag, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
        void LogException(Exception exception);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;

        public void Log(object message)
        {
            Log(LogType.Log, message);
        }

        public void Log(string tag, object message)
        {
            Log(LogType.Log, tag, message);
        }

        public void Log(LogType logType, object message)
        {
            if (logEnabled) Debug.Write(logType, Debug.Text(message), "");
        }

        public void Log(LogType logType, string tag, object message)
        {
            if (logEnabled) Debug.Write(logType, tag + ": " + Debug.Text(message), "");
        }

        public void LogWarning(string tag, object message)
        {
            Log(LogType.Warning, tag, message);
        }

        public void LogError(string tag, object message)
        {
            Log(LogType.Error, tag, message);
        }

        public void LogException(Exception exception)
        {
            if (logEnabled) Debug.LogException(exception);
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

        public static bool isDebugBuild
        {
            get { return true; }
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
            Write(LogType.Log, Text(message), "");
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), "");
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), Environment.StackTrace);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            if (exception == null) return;
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition) Write(LogType.Assert, "Assertion failed", Environment.StackTrace);
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) Write(LogType.Assert, Text(message), Environment.StackTrace);
        }
    }
}
