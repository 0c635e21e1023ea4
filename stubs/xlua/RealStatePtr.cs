// xLua stand-in: the Lua state handle that the generated wraps name (a System.IntPtr).
using System;

namespace XLua
{
    /// <summary>Lua state pointer; converts to and from System.IntPtr both ways.</summary>
    public struct RealStatePtr
    {
        readonly IntPtr ptr;

        public RealStatePtr(IntPtr p)
        {
            ptr = p;
        }

        public static implicit operator IntPtr(RealStatePtr s)
        {
            return s.ptr;
        }

        public static implicit operator RealStatePtr(IntPtr p)
        {
            return new RealStatePtr(p);
        }
    }
}
