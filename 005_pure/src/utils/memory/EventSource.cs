using System;

namespace pure.utils.memory
{
    /// <summary>
    /// set event attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class EventAttribute : Attribute
    {
        private EventLevel _level;
        /// <summary>
        /// The id is not stored, and level can only be written.
        /// </summary>
        public EventAttribute(int id)
        {

        }
        public EventLevel level { set { _level = value; } }
    }

    /// <summary>
    /// Reports as always disabled. WriteEvent ignores its arguments.
    /// </summary>
    public class EventSource
    {
        /// <summary>
        /// do nothing
        /// </summary>
        /// <param name="unused"></param>
        public void WriteEvent(params object[] unused)
        {
        }

        public bool IsEnabled()
        {
            return false;
        }

    }
}
