using System;
using System.Reflection;

namespace XLua {
    public static partial class DelegateBridgeWrap {
        /// <summary>
        /// The typed adapter for a delegate type: the __Gen_Delegate_Imp whose parameters and result
        /// are those of the type's Invoke, bound to db; null when none fits (the bridge builds one).
        /// </summary>
        static Delegate GetDelegateByType(DelegateBridge db, Type type) {
            var invoke = type.GetMethod("Invoke");
            if (invoke == null) return null;
            var ps = invoke.GetParameters();
            foreach (var m in typeof(DelegateBridgeWrap).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)) {
                if (!m.Name.StartsWith("__Gen_Delegate_Imp") || m.ReturnType != invoke.ReturnType) continue;
                var mp = m.GetParameters();
                if (mp.Length != ps.Length + 1) continue;
                bool same = true;
                for (int i = 0; i < ps.Length && same; i++) same = mp[i + 1].ParameterType == ps[i].ParameterType;
                if (same) return Delegate.CreateDelegate(type, db, m);
            }
            return null;
        }
    }
}
