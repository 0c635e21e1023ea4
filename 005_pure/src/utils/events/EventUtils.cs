using System;
using System.Reflection;

namespace pure.utils.events
{
    public static class EventUtils
    {
        /// <summary>
        /// Takes every handler off the static event of T named name and returns them in call
        /// order (null when it had none), so a caller can put its own handler first.
        /// </summary>
        public static Delegate[] RemoveAllEvents<T>(string name)
        {
            var field = typeof(T).GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null)
                throw new ArgumentException($"{typeof(T)} has no static event {name}");
            var handlers = field.GetValue(null) as Delegate;
            field.SetValue(null, null);
            return handlers == null ? null : handlers.GetInvocationList();
        }
    }
}
