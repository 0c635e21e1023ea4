// xLua stand-in: InternalGlobals, hooks the generated code fills in.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace XLua
{
    public delegate bool TryArrayGet(Type type, IntPtr L, ObjectTranslator translator, object obj, int index);
    public delegate bool TryArraySet(Type type, IntPtr L, ObjectTranslator translator, object obj, int array_idx, int obj_idx);

    public static class InternalGlobals
    {
        /// <summary>Extension methods by the type they extend.</summary>
        public static Dictionary<Type, IEnumerable<MethodInfo>> extensionMethodMap;
        /// <summary>Pushes obj[index] of a value-type array without boxing; false when it does not know the type.</summary>
        public static TryArrayGet genTryArrayGetPtr;
        /// <summary>Reads obj[array_idx] from the Lua value at obj_idx; false when it does not know the type.</summary>
        public static TryArraySet genTryArraySetPtr;
    }
}
