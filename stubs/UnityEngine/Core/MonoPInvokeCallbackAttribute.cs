// Unity stand-in: AOT.MonoPInvokeCallbackAttribute (UnityEngine.CoreModule). Marks a static method handed
// to native code as a callback; on .NET it is only a marker, the delegate type is kept for reflection.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public Type type;
        public MonoPInvokeCallbackAttribute(Type type) { this.type = type; }
    }
}
