// xLua stand-in: the code-generation attributes the code carries. They only mark types here.
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
    }

    public class LuaCallCSharpAttribute : Attribute
    {
        public GenFlag Flag { get; private set; }

        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
            Flag = flag;
        }
    }

    public class CSharpCallLuaAttribute : Attribute
    {
    }

    public class BlackListAttribute : Attribute
    {
    }

    public class GCOptimizeAttribute : Attribute
    {
    }

    public class ReflectionUseAttribute : Attribute
    {
    }

    /// <summary>Marks a method handed to native code as a callback (needed by IL2CPP/AOT).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t)
        {
        }
    }
}
