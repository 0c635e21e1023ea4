// Unity stand-in: Android's Java bridge. This player has no Java VM: every call throws, as a call into
// a missing Java class does on a device.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        protected Exception NoJava(string method)
            => new InvalidOperationException($"No Java VM in this player: {m_ClassName}.{method} cannot be called");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args) => throw NoJava(methodName);
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => throw NoJava(methodName);
    }
}
