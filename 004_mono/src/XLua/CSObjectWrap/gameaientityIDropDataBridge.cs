/*
 * Lets C# code treat a Lua table as a game.ai.entity.IDropData. Each method or property getter
 * takes the shared Lua lock, pushes the referenced table onto the Lua stack, looks up the member
 * by name and converts the result back to a C# value. Methods call the Lua function with the table
 * as its first argument, through a protected call that uses the environment's error handler.
 * Getters read the field directly and pop it. The _errorFunc list is shared by both methods: a
 * name whose lookup gave no function is stored there, so later calls return the default without
 * touching Lua until DisposeSelf hands the list back to its pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pure.utils.memory;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class gameaientityIDropDataBridge : LuaBase, game.ai.entity.IDropData
    {
        /// <summary>
        /// Names of Lua members found not to be functions. It stays null until the first such miss,
        /// then comes from ListPool, and holds at most canPick and isPicked, because a name is only
        /// added after the Contains check failed.
        /// </summary>
        private List<string> _errorFunc;
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new gameaientityIDropDataBridge(reference, luaenv);
        }
        
        public gameaientityIDropDataBridge(int reference, LuaEnv luaenv) : base(reference, luaenv) {}
        
        /// <summary>
        /// Calls table:canPick(entity) and reads its single result as a bool. It returns false
        /// without calling Lua when the name is already recorded as missing.
        /// </summary>
        bool game.ai.entity.IDropData.canPick(long entity) 
        {
            lock (luaEnv.luaEnvLock)
            {
            if (_errorFunc != null && _errorFunc.Contains("canPick")) { return default(bool); }
            var L = luaEnv.L;
            // Pushes the environment's error handler and returns its stack index; every reset
            // below uses errFunc - 1, the height the stack had before this call. Example: with 5
            // slots in use, errFunc is 6, the table lands at 7, the key at 8, and after the lookup
            // the function value replaces the key at 8.
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "canPick");
                
                // Protected lookup that replaces the key with table[key]; a nonzero status means a
                // Lua error was raised during the lookup.
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    { luaEnv.ThrowExceptionFromError(errFunc - 1); }
                if(!LuaAPI.lua_isfunction(L, -1))
                {
                    // Drops the handler, the table and the non-function value, then records the
                    // name. From then on this method returns false until disposal, even if the
                    // table later gains such a function.
                    LuaAPI.lua_settop(L, errFunc - 1);if (_errorFunc == null) { _errorFunc = ListPool<string>.Get(); }
                _errorFunc.Add("canPick"); return default(bool);
                }
                // Copies the table above the function and removes the original, leaving handler,
                // function, self; in the example the function moves to 7 and self to 8.
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                
            // The entity id becomes the second argument, at 9 in the example, which is why the
            // call below passes two arguments.
            LuaAPI.lua_pushint64(L, entity);
            
            
            // lua_pcall replaces the function and its arguments with one result, so the result
            // sits at errFunc + 1, slot 7 in the example.
            if (LuaAPI.lua_pcall(L, 2, 1, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                // lua_toboolean yields false for nil and false and true for every other value, so
                // a function returning nothing reads as false.
                bool __gen_ret = LuaAPI.lua_toboolean(L, errFunc + 1);
                // Restores the stack to its height before the call, removing both the result and
                // the handler; the result must be read before this line.
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same pattern as canPick, but self is the only argument, hence one argument to lua_pcall.
        /// </summary>
        bool game.ai.entity.IDropData.isPicked() 
        {
            lock (luaEnv.luaEnvLock)
            {
            if (_errorFunc != null && _errorFunc.Contains("isPicked")) { return default(bool); }
            var L = luaEnv.L;
            int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
            LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "isPicked");
                
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                    { luaEnv.ThrowExceptionFromError(errFunc - 1); }
                if(!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);if (_errorFunc == null) { _errorFunc = ListPool<string>.Get(); }
                _errorFunc.Add("isPicked"); return default(bool);
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                
            
            
            if (LuaAPI.lua_pcall(L, 1, 1, errFunc) != 0)
                luaEnv.ThrowExceptionFromError(errFunc - 1);
                bool __gen_ret = LuaAPI.lua_toboolean(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        long game.ai.entity.IDropData.id
        {
            
            // Reads the table's id field directly: there is no error handler, no function check,
            // and the miss list is not consulted. oldTop is the height before the table was
            // pushed, and it is handed to ThrowExceptionFromError if the lookup raises.
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "id");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    long __gen_ret = LuaAPI.lua_toint64(L, -1);
                    // Pops the field value and the table, leaving the stack at oldTop.
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        long game.ai.entity.IDropData.dropper
        {
            
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "dropper");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    long __gen_ret = LuaAPI.lua_toint64(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        string game.ai.entity.IDropData.color
        {
            
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "color");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    // String fields are read with lua_tostring from the value on top, above the
                    // still-pushed table.
                    string __gen_ret = LuaAPI.lua_tostring(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        string game.ai.entity.IDropData.text
        {
            
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "text");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    string __gen_ret = LuaAPI.lua_tostring(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        string game.ai.entity.IDropData.prefab
        {
            
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "prefab");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    string __gen_ret = LuaAPI.lua_tostring(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        UnityEngine.Vector3 game.ai.entity.IDropData.src
        {
            
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    // Vector3 fields need the environment's translator, cast to WrapPusher, which
                    // fills the struct from the Lua value through its out parameter.
                    var translator = luaEnv.translator as WrapPusher;
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "src");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    UnityEngine.Vector3 __gen_ret;translator.Get(L, -1, out __gen_ret);
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        UnityEngine.Vector3 game.ai.entity.IDropData.dst
        {
            
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    var translator = luaEnv.translator as WrapPusher;
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "dst");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    UnityEngine.Vector3 __gen_ret;translator.Get(L, -1, out __gen_ret);
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        double game.ai.entity.IDropData.begtime
        {
            
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "begtime");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    // Read as a Lua number, i.e. a double, without narrowing.
                    double __gen_ret = LuaAPI.lua_tonumber(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        float game.ai.entity.IDropData.duetime
        {
            
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "duetime");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    // The Lua number is read as a double and narrowed to float, so precision
                    // beyond float is lost for large or fine-grained times.
                    float __gen_ret = (float)LuaAPI.lua_tonumber(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        int game.ai.entity.IDropData.dropType
        {
            
            get
            {
                lock (luaEnv.luaEnvLock)
                {
                    var L = luaEnv.L;
                    int oldTop = LuaAPI.lua_gettop(L);
                    LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "dropType");
                    
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) 
                        luaEnv.ThrowExceptionFromError(oldTop);
                    // Read with xlua_tointeger straight into an int.
                    int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
                    LuaAPI.lua_pop(L, 2);
                    return __gen_ret;
                }
            }
        }
        
        /// <summary>
        /// Returns the miss list to the pool and nulls the field, so a second call releases
        /// nothing.
        /// </summary>
        protected override void DisposeSelf() { 
            if (_errorFunc != null) { ListPool<string>.Release(_errorFunc); } 
            _errorFunc = null; 
            }
    }
}
