/*
 * Binds C# delegate calls to Lua functions through xLua's generated-code path. Init runs the two
 * wrapper initializers, installs a factory that builds a WrapPusher for each Lua environment, and
 * then starts the Lua manager. Touching DelegateBridgeWrap runs its static constructor, which
 * marks bridges as generated and registers the retriever. Each __Gen_Delegate_Imp method holds the
 * environment's lock and lets pcall_prepare put the error handler and target function on the Lua
 * stack. It then pushes its arguments in parameter order, calls PCall with matching argument and
 * result counts, reads any result, and cuts the stack back to where it started.
 */
using RealStatePtr = System.IntPtr;
using Lua = XLua.LuaDLL.Lua;

namespace XLua {
    /// <summary>
    /// Single entry point for this setup; calling Init a second time reassigns the factory and
    /// makes each initializer call again.
    /// </summary>
    public static class XLuaRegister {
        public static void Init() {
            // Both wrapper initializers run before the factory is set; the DelegateBridgeWrap call
            // matters only because it triggers that class's static constructor, since its Init
            // body is empty.
            ObjectTranslatorWrap.Init();
            DelegateBridgeWrap.Init();
            // The factory receives the environment and its raw state and returns a new WrapPusher.
            // The generated methods below cast luaEnv.translator to WrapPusher with as, so a
            // translator of any other type gives null there and the first push or read through it
            // throws NullReferenceException.
            LuaEnv.CustomObjectPool = (luaenv, lua_state) => new WrapPusher(luaenv, lua_state);
            // Runs after the factory is in place, so any code reached from this call already sees
            // the WrapPusher factory.
            pure.lua.LuaManager.Init();
        }
    }
    public static partial class DelegateBridgeWrap {
        /// <summary>
        /// A static constructor runs once, before the first access to any static member of this
        /// class, which the empty Init provides. Setting Gen_Flag and RegRetriever here means both
        /// are in place as soon as DelegateBridgeWrap.Init returns.
        /// </summary>
        static DelegateBridgeWrap() {
            DelegateBridge.Gen_Flag = true;
            DelegateBridge.RegRetriever = GetDelegateByType;
        }
        /// <summary>
        /// Has no body of its own; calling it forces the static constructor above to run if it has
        /// not already.
        /// </summary>
        public static void Init() { }
        /// <summary>
        /// Calls the bound Lua function with no arguments and no results. The lock keeps other
        /// threads off rawL for the whole push, call and cleanup, because one Lua state has one
        /// shared stack. Example: with 3 values on the stack, errFunc is the handler's slot 4 and
        /// the function sits at 5; PCall(L, 0, 0, errFunc) pops the function, leaving the top at 4,
        /// and settop(3) removes the handler, restoring the caller's stack.
        /// </summary>
        static void __Gen_Delegate_Imp0(this DelegateBridge db) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                db.PCall(L, 0, 0, errFunc);

                // errFunc - 1 is the stack top before pcall_prepare, so this drops the handler and
                // anything PCall left; without it the stack would grow by at least one slot per
                // call.
                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// Passes a single bool as a Lua boolean and expects no result.
        /// </summary>
        static void __Gen_Delegate_Imp1(this DelegateBridge db, bool p0) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                Lua.lua_pushboolean(L, p0);
                // The argument count must equal the number of values pushed after pcall_prepare,
                // because PCall uses it to locate the function below the arguments.
                db.PCall(L, 1, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// Two doubles in, one double out. Example: with errFunc at 4, the function is at 5 and the
        /// arguments at 6 and 7; after PCall(L, 2, 1, errFunc) the single result replaces all three
        /// at 5, which is errFunc + 1.
        /// </summary>
        static double __Gen_Delegate_Imp2(this DelegateBridge db, double p0,double p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                Lua.lua_pushnumber(L, p0);
                Lua.lua_pushnumber(L, p1);
                db.PCall(L, 2, 1, errFunc);

                // Read before settop, because the cleanup below removes this slot. With one result
                // requested Lua pads a missing return with nil, and lua_tonumber turns nil or any
                // non-numeric value into 0.
                double __gen_ret = Lua.lua_tonumber(L, errFunc + 1);
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        /// <summary>
        /// Returns the function's single result converted to LuaTable by the translator.
        /// </summary>
        static XLua.LuaTable __Gen_Delegate_Imp3(this DelegateBridge db) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                // Fetched before PCall but used only after it, to convert the result slot.
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                db.PCall(L, 0, 1, errFunc);

                // The cast throws InvalidCastException if GetObject returns something that is not
                // a LuaTable; a null return passes through as null.
                XLua.LuaTable __gen_ret = (XLua.LuaTable)translator.GetObject(L, errFunc + 1, typeof(XLua.LuaTable));
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        /// <summary>
        /// Passes one string and expects no result.
        /// </summary>
        static void __Gen_Delegate_Imp4(this DelegateBridge db, string p0) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                Lua.lua_pushstring(L, p0);
                db.PCall(L, 1, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// Passes one double and expects no result.
        /// </summary>
        static void __Gen_Delegate_Imp5(this DelegateBridge db, double p0) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                Lua.lua_pushnumber(L, p0);
                db.PCall(L, 1, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// The Vector3 goes through the pusher's dedicated PushUnityEngineVector3 rather than the
        /// generic Push used for class-typed values elsewhere in this class.
        /// </summary>
        static void __Gen_Delegate_Imp6(this DelegateBridge db, string p0, UnityEngine.Vector3 p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                Lua.lua_pushstring(L, p0);
                translator.PushUnityEngineVector3(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// ListEvent is pushed with the generic Push overload after the string, so the Lua function
        /// sees (p0, p1).
        /// </summary>
        static void __Gen_Delegate_Imp7(this DelegateBridge db, string p0, game.ui.ListEvent p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                Lua.lua_pushstring(L, p0);
                translator.Push(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        static void __Gen_Delegate_Imp8(this DelegateBridge db, string p0, game.mono.DragData p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                Lua.lua_pushstring(L, p0);
                translator.Push(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// PCall gets 3 to match the string, DragData and DropStatus pushed in that order.
        /// </summary>
        static void __Gen_Delegate_Imp9(this DelegateBridge db, string p0, game.mono.DragData p1, game.mono.DropStatus p2) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                Lua.lua_pushstring(L, p0);
                translator.Push(L, p1);
                translator.Push(L, p2);
                db.PCall(L, 3, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        static void __Gen_Delegate_Imp10(this DelegateBridge db, string p0, bool p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                Lua.lua_pushstring(L, p0);
                Lua.lua_pushboolean(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// The int goes through xlua_pushinteger, the integer push, not lua_pushnumber as used for
        /// doubles and floats.
        /// </summary>
        static void __Gen_Delegate_Imp11(this DelegateBridge db, string p0, int p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                Lua.lua_pushstring(L, p0);
                Lua.xlua_pushinteger(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        static void __Gen_Delegate_Imp12(this DelegateBridge db, string p0, string p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                Lua.lua_pushstring(L, p0);
                Lua.lua_pushstring(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// The float p1 is pushed with lua_pushnumber, the same call used for double arguments.
        /// </summary>
        static void __Gen_Delegate_Imp13(this DelegateBridge db, string p0, float p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                Lua.lua_pushstring(L, p0);
                Lua.lua_pushnumber(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// ScrollVO goes through its own PushgameuiScrollVO method on the pusher.
        /// </summary>
        static void __Gen_Delegate_Imp14(this DelegateBridge db, string p0, game.ui.ScrollVO p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                Lua.lua_pushstring(L, p0);
                translator.PushgameuiScrollVO(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// Casts and pushes in one expression instead of keeping the pusher in a local, since it is
        /// needed only once.
        /// </summary>
        static void __Gen_Delegate_Imp15(this DelegateBridge db, pure.utils.tween.TweenCore p0) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                (db.luaEnv.translator as WrapPusher).Push(L, p0);
                db.PCall(L, 1, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// Returns the Lua function's truth value for one IAuxiliary argument, which goes through
        /// PushAny as interface-typed arguments do throughout this class.
        /// </summary>
        static bool  __Gen_Delegate_Imp16(this DelegateBridge db, pure.entity.interfaces.IAuxiliary p0) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                (db.luaEnv.translator as WrapPusher).PushAny(L, p0);
                db.PCall(L, 1, 1, errFunc);

                // lua_toboolean follows Lua truthiness: nil and false give false, and every other
                // value, 0 included, gives true.
                bool __gen_ret = Lua.lua_toboolean(L, errFunc + 1);
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        static bool  __Gen_Delegate_Imp17(this DelegateBridge db, pure.entity.interfaces.IAuxiliary p0, double p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                (db.luaEnv.translator as WrapPusher).PushAny(L, p0);
                Lua.lua_pushnumber(L, p1);
                db.PCall(L, 2, 1, errFunc);

                bool __gen_ret = Lua.lua_toboolean(L, errFunc + 1);
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        /// <summary>
        /// Uses PushAny for the interface argument and Push for the GameObject, then reads a
        /// boolean result.
        /// </summary>
        static bool  __Gen_Delegate_Imp18(this DelegateBridge db, pure.entity.interfaces.IAuxiliary p0, UnityEngine.GameObject p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.PushAny(L, p0);
                translator.Push(L, p1);
                db.PCall(L, 2, 1, errFunc);

                bool __gen_ret = Lua.lua_toboolean(L, errFunc + 1);
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        /// <summary>
        /// Three arguments: interface via PushAny, Transform via Push, then a double; the result is
        /// read as a boolean.
        /// </summary>
        static bool  __Gen_Delegate_Imp19(this DelegateBridge db, pure.entity.interfaces.IAuxiliary p0, UnityEngine.Transform p1, double p2) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.PushAny(L, p0);
                translator.Push(L, p1);
                Lua.lua_pushnumber(L, p2);
                db.PCall(L, 3, 1, errFunc);

                bool __gen_ret = Lua.lua_toboolean(L, errFunc + 1);
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        /// <summary>
        /// The integer is pushed first, then the MediatorCore through Push, matching the parameter
        /// order.
        /// </summary>
        static void __Gen_Delegate_Imp20(this DelegateBridge db, int p0, game.mediator.MediatorCore p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                Lua.xlua_pushinteger(L, p0);
                translator.Push(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// ISceneObject is interface-typed, so it goes through PushAny before the int.
        /// </summary>
        static void __Gen_Delegate_Imp21(this DelegateBridge db, game.ai.entity.ISceneObject p0, int p1) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                (db.luaEnv.translator as WrapPusher).PushAny(L, p0);
                Lua.xlua_pushinteger(L, p1);
                db.PCall(L, 2, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// This method and the next two take the same three arguments and differ only in how the
        /// single result is read: as a LuaTable, an int or a string.
        /// </summary>
        static XLua.LuaTable __Gen_Delegate_Imp22(this DelegateBridge db, game.ui.IDataPane p0, object p1, int p2) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                Lua.xlua_pushinteger(L, p2);
                db.PCall(L, 3, 1, errFunc);

                XLua.LuaTable __gen_ret = (XLua.LuaTable)translator.GetObject(L, errFunc + 1, typeof(XLua.LuaTable));
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        static int __Gen_Delegate_Imp23(this DelegateBridge db, game.ui.IDataPane p0, object p1, int p2) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                Lua.xlua_pushinteger(L, p2);
                db.PCall(L, 3, 1, errFunc);

                // xlua_tointeger reads the result slot errFunc + 1 as an int before the cleanup
                // discards it.
                int __gen_ret = Lua.xlua_tointeger(L, errFunc + 1);
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        static string __Gen_Delegate_Imp24(this DelegateBridge db, game.ui.IDataPane p0, object p1, int p2) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.PushAny(L, p0);
                translator.PushAny(L, p1);
                Lua.xlua_pushinteger(L, p2);
                db.PCall(L, 3, 1, errFunc);

                string __gen_ret = Lua.lua_tostring(L, errFunc + 1);
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        /// <summary>
        /// Six arguments pushed in parameter order, the LuaTable first through Push; the count 6
        /// given to PCall must stay in step with these pushes if a parameter is added or removed.
        /// </summary>
        static void __Gen_Delegate_Imp25(this DelegateBridge db, XLua.LuaTable p0, game.ui.ISelectableItem p1, object p2, int p3, int p4, int p5) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.Push(L, p0);
                translator.PushAny(L, p1);
                translator.PushAny(L, p2);
                Lua.xlua_pushinteger(L, p3);
                Lua.xlua_pushinteger(L, p4);
                Lua.xlua_pushinteger(L, p5);
                db.PCall(L, 6, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        static void __Gen_Delegate_Imp26(this DelegateBridge db, XLua.LuaTable p0, game.ui.ISelectableItem p1, object p2, bool p3) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.Push(L, p0);
                translator.PushAny(L, p1);
                translator.PushAny(L, p2);
                Lua.lua_pushboolean(L, p3);
                db.PCall(L, 4, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        static void __Gen_Delegate_Imp27(this DelegateBridge db, XLua.LuaTable p0, game.ui.ISelectableItem p1, object p2, int p3, int p4) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.Push(L, p0);
                translator.PushAny(L, p1);
                translator.PushAny(L, p2);
                Lua.xlua_pushinteger(L, p3);
                Lua.xlua_pushinteger(L, p4);
                db.PCall(L, 5, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// Seven arguments, two item-and-object pairs each followed by an int, pushed in parameter
        /// order so Lua receives them positionally.
        /// </summary>
        static void __Gen_Delegate_Imp28(this DelegateBridge db, XLua.LuaTable p0, game.ui.ISelectableItem p1, object p2, int p3, game.ui.ISelectableItem p4, object p5, int p6) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.Push(L, p0);
                translator.PushAny(L, p1);
                translator.PushAny(L, p2);
                Lua.xlua_pushinteger(L, p3);
                translator.PushAny(L, p4);
                translator.PushAny(L, p5);
                Lua.xlua_pushinteger(L, p6);
                db.PCall(L, 7, 0, errFunc);

                Lua.lua_settop(L, errFunc - 1);
            }
        }
        /// <summary>
        /// Both LuaTable arguments use Push while the interface and object arguments use PushAny;
        /// the single result is read as a boolean.
        /// </summary>
        static bool __Gen_Delegate_Imp29(this DelegateBridge db, XLua.LuaTable p0, game.ui.ISelectableItem p1, object p2, XLua.LuaTable p3, object p4) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.Push(L, p0);
                translator.PushAny(L, p1);
                translator.PushAny(L, p2);
                translator.Push(L, p3);
                translator.PushAny(L, p4);
                db.PCall(L, 5, 1, errFunc);

                bool __gen_ret = Lua.lua_toboolean(L, errFunc + 1);
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        /// <summary>
        /// Returns the single result as a string read from errFunc + 1 with lua_tostring.
        /// </summary>
        static string __Gen_Delegate_Imp30(this DelegateBridge db, XLua.LuaTable p0, game.ui.ISelectableItem p1, object p2, int p3, int p4) {
            lock (db.luaEnv.luaEnvLock) {
                RealStatePtr L = db.luaEnv.rawL;
                int errFunc = Lua.pcall_prepare(L, db.errorFuncRef, db.luaReference);
                WrapPusher translator = db.luaEnv.translator as WrapPusher;
                translator.Push(L, p0);
                translator.PushAny(L, p1);
                translator.PushAny(L, p2);
                Lua.xlua_pushinteger(L, p3);
                Lua.xlua_pushinteger(L, p4);
                db.PCall(L, 5, 1, errFunc);

                // Read before settop, since the cleanup discards the slot holding the string.
                string __gen_ret = Lua.lua_tostring(L, errFunc + 1);
                Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
    }
}
