// Unity stand-in: Debug and its logger, writing to the console (logs to stdout, the rest to stderr)
// and raising Application.logMessageReceived(Threaded).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    /// <summary>
    /// Unity's ILogger also has logHandler, logEnabled, filterLogType, IsLogTypeAllowed and
    /// LogWarning, LogError and LogFormat overloads; this one has only these three members.
    /// </summary>
    public interface ILogger
    {
        void Log(LogType logType, object message);
        void Log(LogType logType, object message, Object context);
        void LogException(Exception exception);
    }

    internal sealed class ConsoleLogger : ILogger
    {
        public bool logEnabled { get; set; } = true;

        static string Text(object message) => message == null ? "Null" : message is Object o && o == null ? "null" : message.ToString();

        public void Log(LogType logType, object message) => Log(logType, message, null);

        /// <summary>
        /// The context is ignored here; in Unity it only ties the message to that object in the
        /// Editor console.
        /// </summary>
        public void Log(LogType logType, object message, Object context)
        {
            if (logEnabled) Write(logType, Text(message), Environment.StackTrace);
        }

        public void LogException(Exception exception)
        {
            if (logEnabled) Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static void Write(LogType type, string message, string stack)
        {
            if (type == LogType.Log) Console.Out.WriteLine(message);
            else if (type == LogType.Exception) Console.Error.WriteLine("Exception: " + message + Environment.NewLine + stack);
            else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : "Error: ") + message);
            Application.RaiseLog(message, stack, type);
        }
    }

    public class Debug
    {
        public static ILogger unityLogger { get; } = new ConsoleLogger();

        public static void Log(object message) => unityLogger.Log(LogType.Log, message);
        public static void Log(object message, Object context) => unityLogger.Log(LogType.Log, message, context);
        public static void LogWarning(object message) => unityLogger.Log(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => unityLogger.Log(LogType.Warning, message, context);
        public static void LogError(object message) => unityLogger.Log(LogType.Error, message);
        public static void LogError(object message, Object context) => unityLogger.Log(LogType.Error, message, context);
        public static void LogException(Exception exception) => unityLogger.LogException(exception);
    }
}
