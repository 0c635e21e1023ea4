using System.Text;
using UnityEngine;

namespace pure.utils.debug
{
    /// <summary>
    /// The game's logger: every message goes to Unity's Debug log at the matching level. The
    /// overloads with a bool first argument carry messages from Lua (LuaLogger). Cache collects
    /// pieces of one message, FlushCache writes them as one entry; anything still cached at the end
    /// of a frame is written by Release, which the game ticker calls once per frame.
    /// </summary>
    public static class GlobalLogger
    {
        private static readonly object s_lock = new object();
        private static readonly StringBuilder s_cache = new StringBuilder();

        /// <summary>
        /// A shared scratch builder for callers that compose a text; take the string before anyone
        /// else uses it.
        /// </summary>
        public static readonly StringBuilder helpBuilder = new StringBuilder();

        public static void Log(object message)
        {
            Debug.Log(message);
        }

        public static void Log(bool fromLua, string message)
        {
            Debug.Log(tagged(fromLua, message));
        }

        public static void Warn(object message)
        {
            Debug.LogWarning(message);
        }

        public static void Warn(bool fromLua, string message)
        {
            Debug.LogWarning(tagged(fromLua, message));
        }

        public static void Error(object message)
        {
            Debug.LogError(message);
        }

        public static void Error(object message, Object context)
        {
            Debug.LogError(message, context);
        }

        public static void Error(bool fromLua, string message)
        {
            Debug.LogError(tagged(fromLua, message));
        }

        static string tagged(bool fromLua, string message)
        {
            return fromLua ? "[lua] " + message : message;
        }

        /// <summary>
        /// Appends text to the pending message without writing it.
        /// </summary>
        public static void Cache(string text)
        {
            lock (s_lock)
            {
                s_cache.Append(text);
            }
        }

        /// <summary>
        /// Writes everything cached so far as one log entry and empties the cache.
        /// </summary>
        public static void FlushCache()
        {
            string text;
            lock (s_lock)
            {
                if (s_cache.Length == 0) return;
                text = s_cache.ToString();
                s_cache.Length = 0;
            }

            Debug.Log(text);
        }

        /// <summary>
        /// End of frame: writes a cache nobody flushed, so no message is held over to the next
        /// frame.
        /// </summary>
        public static void Release()
        {
            FlushCache();
        }
    }
}
