// xLua stand-in: DelegateBridge, a Lua function seen from C# as delegates of any type. Generated
// adapters come from RegRetriever; other delegate types get an adapter built at run time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public abstract class DelegateBridgeBase : LuaBase
    {
        public readonly int errorFuncRef;

        protected DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
            errorFuncRef = luaenv.errorFuncRef;
        }
    }

    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>Set by the generated adapters when they are present.</summary>
        public static bool Gen_Flag = false;

        /// <summary>The generated adapter of a delegate type for a bridge, or null when there is none.</summary>
        public static Func<DelegateBridge, Type, Delegate> RegRetriever;

        static readonly MethodInfo s_invoke = typeof(DelegateBridge).GetMethod("invoke", BindingFlags.Instance | BindingFlags.NonPublic);

        readonly Dictionary<Type, Delegate> delegates = new Dictionary<Type, Delegate>();

        public DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>lua_pcall that raises a Lua error as a C# exception (stack restored to errFunc - 1).</summary>
        public void PCall(IntPtr L, int nArgs, int nResults, int errFunc)
        {
            if (LuaAPI.lua_pcall(L, nArgs, nResults, errFunc) != 0) luaEnv.ThrowExceptionFromError(errFunc - 1);
        }

        /// <summary>The delegate of type calling this function; the same one for the same type.</summary>
        public Delegate GetDelegateByType(Type type)
        {
            Delegate d;
            if (delegates.TryGetValue(type, out d)) return d;
            var retriever = RegRetriever;
            d = retriever == null ? null : retriever(this, type);
            if (d == null) d = build(type);
            delegates.Add(type, d);
            return d;
        }

        Delegate build(Type type)
        {
            MethodInfo sig = type.GetMethod("Invoke");
            var ps = sig.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            var args = Expression.NewArrayInit(typeof(object), ps.Select(p => (Expression)Expression.Convert(p, typeof(object))));
            Expression body = Expression.Call(Expression.Constant(this), s_invoke, args, Expression.Constant(sig.ReturnType, typeof(Type)));
            if (sig.ReturnType != typeof(void)) body = Expression.Convert(body, sig.ReturnType);
            return Expression.Lambda(type, body, ps).Compile();
        }

        object invoke(object[] args, Type returnType)
        {
            lock (luaEnv.luaEnvLock)
            {
                IntPtr L = luaEnv.L;
                var translator = luaEnv.translator;
                int errFunc = LuaAPI.pcall_prepare(L, errorFuncRef, luaReference);
                foreach (var a in args) translator.Push(L, a);
                bool hasResult = returnType != typeof(void);
                PCall(L, args.Length, hasResult ? 1 : 0, errFunc);
                object ret = hasResult ? translator.GetObject(L, errFunc + 1, returnType) : null;
                LuaAPI.lua_settop(L, errFunc - 1);
                if (ret == null && hasResult && returnType.IsValueType) ret = Activator.CreateInstance(returnType);
                return ret;
            }
        }
    }
}
