// Stand-in for the Unity engine (UnityEngine.dll): Debug, writing to the console and to the callback that
// Application.RegisterLogCallback registered. Not the engine; only what the game's scripts call.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object s_Lock = new object();

        static void Write(LogType type, string message, string stackTrace, string console = null)
        {
            Application.LogCallback callback;
            lock (s_Lock)
            {
                console = console ?? message;
                Console.WriteLine(type == LogType.Log ? console : "[" + type + "] " + console);
                callback = Application.s_LogCallback;
            }
            if (callback != null)
            {
                callback(message, stackTrace, type);
            }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message == null ? "Null" : message.ToString(), "");
        }

        public static void Log(object message, Object context)
        {
            // The context object is dropped. Unity uses it only to point at that object in the
            // Editor, so only that link is lost.
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message == null ? "Null" : message.ToString(), "");
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message == null ? "Null" : message.ToString(), Environment.StackTrace);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", exception.ToString());
        }
    }
}
