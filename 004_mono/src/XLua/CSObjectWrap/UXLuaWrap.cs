/*
 * Two classes let C# code use a Lua table as an implementation of a C# interface: one for
 * game.ai.machine.vo.IAttackSource and one for game.tutor.ITutorNode. Each holds a registry
 * reference to the table through LuaBase. On every member call it takes the LuaEnv lock, pushes
 * the table, looks up the field named after the member, converts that value to the C# type and
 * puts the Lua stack back as it was. Interface methods load the environment's error handler and
 * call the Lua function with the table as self, while property accessors read or write plain
 * fields. Method names whose field was not a function are remembered in a pooled list, and
 * DisposeSelf returns that list to the pool.
 */
namespace XLua.CSObjectWrap
{
//------------------------ gameaimachinevoIAttackSourceBridge ----------------------------
    using System;
    using System.Collections.Generic;
    using XLua;
    using System.Collections.Generic;
    using UnityEngine;
    using LuaAPI = XLua.LuaDLL.Lua;
    using pure.utils.memory;
    
    public class gameaimachinevoIAttackSourceBridge : LuaBase, game.ai.machine.vo.IAttackSource
    {
        /// <summary>
        /// Names of interface methods whose Lua field was found not to be a function. It stays null
        /// until the first such miss, and only then is a list taken from ListPool, so bridges that
        /// never miss allocate nothing. Each check is a linear Contains over this short list.
        /// </summary>
        private List<string> _errorFunc;
        
        /// <summary>
        /// Creates a bridge bound to the Lua value held at registry slot reference in luaenv and
        /// returns it typed as LuaBase.
        /// </summary>
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new gameaimachinevoIAttackSourceBridge(reference, luaenv);
        }

        /// <summary>
        /// The base class stores the reference and the environment, and _errorFunc stays null until
        /// a method lookup misses.
        /// </summary>
        public gameaimachinevoIAttackSourceBridge(int reference, LuaEnv luaenv)
            : base(reference, luaenv)
        {
        }
        

        /// <summary>
        /// Calls table:getBuffProperty(type) in Lua and turns its first result into a float.
        /// </summary>
        float game.ai.machine.vo.IAttackSource.getBuffProperty(int type)
        {
            // Every stack operation of this call must run while holding the environment's shared
            // lock, so no other member call on the same LuaEnv can interleave pushes and pops on
            // L.
            lock(luaEnv.luaEnvLock)
            {
                // Once a miss is recorded, later calls return 0f without touching Lua, so a
                // function added to the table afterwards is never called through this bridge.
                if (_errorFunc != null && _errorFunc.Contains("getBuffProperty"))
                {
                    return default(float);
                }
                var L = luaEnv.L;
                // Pushes the error handler and returns its stack index, so errFunc - 1 is the top
                // before this call and is used below to restore the stack. For example, if the top
                // was 3, the handler lands at 4 and settop(3) undoes everything.
                var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "getBuffProperty");
                // The key replaces itself with table[key], leaving handler, table and value on the
                // stack. A nonzero status means the lookup itself raised a Lua error, such as from
                // a metamethod.
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                // A nil or non-function value clears the stack back to the old top, records the
                // name so the check above skips future calls, and returns 0f.
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = ListPool<string>.Get();
                    }
                    _errorFunc.Add("getBuffProperty");
					return default(float);
                }
                // Pushing a copy of the table and removing the original turns [handler, table,
                // func] into [handler, func, table], so the table becomes the self argument.
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                LuaAPI.xlua_pushinteger(L, type);
                
                // Two arguments are passed (self and type) and one result is kept. The handler at
                // errFunc processes any error before the nonzero status is turned into an
                // exception.
                if (0 != LuaAPI.lua_pcall(L, 2, 1, errFunc))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }

                
                
                
                // The call consumed the function and its arguments, so the single result sits
                // directly above the handler at errFunc + 1. A non-number result converts to 0.
                float __gen_ret = (float)LuaAPI.lua_tonumber(L, errFunc + 1);
                // Pops both the result and the handler, leaving the stack exactly as it was on
                // entry.
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Follows the same flow as getBuffProperty, but the argument is a C# object pushed through
        /// the translator and the result is read as an integer.
        /// </summary>
        int game.ai.machine.vo.IAttackSource.canBreak(game.ai.machine.vo.IAttackSource other)
        {
            lock(luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("canBreak"))
                {
                    return default(int);
                }
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                WrapPusher translator = (object)luaEnv.translator as WrapPusher;
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "canBreak");
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = ListPool<string>.Get();
                    }
                    _errorFunc.Add("canBreak");
					return default(int);
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                // other is converted to a Lua value by the translator and becomes the second
                // argument after self.
                translator.PushAny(L, other);
                
                if (0 != LuaAPI.lua_pcall(L, 2, 1, errFunc))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }

                
                
                
                // The result is again read at errFunc + 1, just above the handler.
                int __gen_ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls table:setStyle(type, style) for its side effects only, so pcall is given three
        /// arguments and asked for zero results.
        /// </summary>
        void game.ai.machine.vo.IAttackSource.setStyle(int type, string style)
        {
            lock(luaEnv.luaEnvLock)
            {
                if (_errorFunc != null && _errorFunc.Contains("setStyle"))
                {
                    return;
                }
                var L = luaEnv.L;
                var errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
                LuaAPI.lua_getref(L, luaReference);
                LuaAPI.xlua_pushasciistring(L, "setStyle");
                if (0 != LuaAPI.xlua_pgettable(L, -2))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }
                if (!LuaAPI.lua_isfunction(L, -1))
                {
                    LuaAPI.lua_settop(L, errFunc - 1);
                    if (_errorFunc == null)
                    {
                        _errorFunc = ListPool<string>.Get();
                    }
                    _errorFunc.Add("setStyle");
					return;
                }
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_remove(L, -3);
                LuaAPI.xlua_pushinteger(L, type);
                LuaAPI.lua_pushstring(L, style);
                
                // With zero results requested, nothing is left above the handler after a
                // successful call.
                if (0 != LuaAPI.lua_pcall(L, 3, 0, errFunc))
                {
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                }

                
                // Only the handler remains above the old top, and this removes it.
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        
        /// <summary>
        /// Properties take a lighter path than methods. No error handler is loaded, errFunc is just
        /// the current top, and there is no miss cache, so an absent field is simply converted like
        /// nil.
        /// </summary>
        object game.ai.machine.vo.IAttackSource.fxlist
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					WrapPusher translator = (object)luaEnv.translator as WrapPusher;
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "fxlist");
                    // After the lookup the stack holds the table and then the field value, which
                    // is read at -1.
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					object __gen_ret = translator.GetObject(L, -1, typeof(object));
					// Pops the value and the table together, restoring the top recorded on entry.
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field with lua_tonumber and narrows the double to float. A nil or non-numeric
        /// field gives 0.
        /// </summary>
        float game.ai.machine.vo.IAttackSource.minRange
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "minRange");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					float __gen_ret = (float)LuaAPI.lua_tonumber(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field the same way as minRange, with the same 0 result for a missing or
        /// non-numeric field.
        /// </summary>
        float game.ai.machine.vo.IAttackSource.maxRange
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "maxRange");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					float __gen_ret = (float)LuaAPI.lua_tonumber(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field the same way as minRange. For example, a Lua value of 1.5 comes back as
        /// 1.5f.
        /// </summary>
        float game.ai.machine.vo.IAttackSource.animSpeed
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "animSpeed");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					float __gen_ret = (float)LuaAPI.lua_tonumber(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field the same way as minRange, narrowing from double to float.
        /// </summary>
        float game.ai.machine.vo.IAttackSource.fireRangeMul
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "fireRangeMul");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					float __gen_ret = (float)LuaAPI.lua_tonumber(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field through xlua_tointeger, so it yields an int rather than a float.
        /// </summary>
        int game.ai.machine.vo.IAttackSource.locateMode
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "locateMode");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field through lua_tostring, so the C# string is converted from whatever Lua
        /// value sits at -1.
        /// </summary>
        string game.ai.machine.vo.IAttackSource.locatePrefab
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "locatePrefab");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					string __gen_ret = LuaAPI.lua_tostring(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field through lua_toint64, so identifiers larger than int's range keep all 64
        /// bits, unlike typeSkillId below, which goes through xlua_tointeger.
        /// </summary>
        long game.ai.machine.vo.IAttackSource.skillId
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "skillId");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					long __gen_ret = LuaAPI.lua_toint64(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field as a 32-bit integer through xlua_tointeger.
        /// </summary>
        int game.ai.machine.vo.IAttackSource.typeSkillId
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "typeSkillId");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field as a 32-bit integer in the same way as locateMode.
        /// </summary>
        int game.ai.machine.vo.IAttackSource.fireMode
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "fireMode");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        /// <summary>
        /// Returns the miss list to the pool and clears the field, so a second call finds null and
        /// cannot release the same list twice.
        /// </summary>
        protected override void DisposeSelf()
        {
            if (_errorFunc != null)
            {
                ListPool<string>.Release(_errorFunc);
                _errorFunc = null;
            }
        }        
    }

//------------------------ gametutorITutorNodeBridge ----------------------------
    
    public class gametutorITutorNodeBridge : LuaBase, game.tutor.ITutorNode
    {
        private List<string> _errorFunc;
        
        /// <summary>
        /// Creates a tutorial-node bridge bound to the Lua value held at registry slot reference
        /// and returns it typed as LuaBase.
        /// </summary>
        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new gametutorITutorNodeBridge(reference, luaenv);
        }

        /// <summary>
        /// All state lives in the base class, which holds the registry reference and the
        /// environment.
        /// </summary>
        public gametutorITutorNodeBridge(int reference, LuaEnv luaenv)
            : base(reference, luaenv)
        {
        }
        

        
        
        /// <summary>
        /// Reads the field through lua_toint64, keeping its full 64-bit value.
        /// </summary>
        long game.tutor.ITutorNode.groupId
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "groupId");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					long __gen_ret = LuaAPI.lua_toint64(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field as a 64-bit integer in the same way as groupId.
        /// </summary>
        long game.tutor.ITutorNode.guid
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "guid");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					long __gen_ret = LuaAPI.lua_toint64(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field through lua_tostring, with the same table-then-value stack layout as the
        /// other getters.
        /// </summary>
        string game.tutor.ITutorNode.tutorKey
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "tutorKey");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					string __gen_ret = LuaAPI.lua_tostring(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        string game.tutor.ITutorNode.prefab
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "prefab");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					string __gen_ret = LuaAPI.lua_tostring(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// This is the only property of either interface with a setter, so C# writes go straight
        /// into the Lua table and Lua code reading status sees them.
        /// </summary>
        int game.tutor.ITutorNode.status
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "status");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
            
            // Pushes the table, the key and then the value. xlua_psettable at -3 assigns
            // table[key] = value and pops the key and the value, which leaves only the table for
            // the final pop.
            set
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					

					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "status");
                    LuaAPI.xlua_pushinteger(L, value);
                    if (0 != LuaAPI.xlua_psettable(L, -3)) { luaEnv.ThrowExceptionFromError(errFunc); }
					LuaAPI.lua_pop(L, 1);
                }
            }
        }
        
        
        /// <summary>
        /// Reads the field as a 32-bit integer through xlua_tointeger.
        /// </summary>
        int game.tutor.ITutorNode.maxCount
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "maxCount");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field through lua_tostring in the same way as tutorKey and prefab.
        /// </summary>
        string game.tutor.ITutorNode.description
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "description");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					string __gen_ret = LuaAPI.lua_tostring(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field through lua_tonumber and narrows the double to float, so a nil field
        /// gives 0.
        /// </summary>
        float game.tutor.ITutorNode.duration
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "duration");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					float __gen_ret = (float)LuaAPI.lua_tonumber(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// The translator converts the Lua value at -1 into the Vector2 struct through its out
        /// parameter before the table and value are popped.
        /// </summary>
        UnityEngine.Vector2 game.tutor.ITutorNode.extend
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					WrapPusher translator = (object)luaEnv.translator as WrapPusher;
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "extend");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					UnityEngine.Vector2 __gen_ret;translator.Get(L, -1, out __gen_ret);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Follows Lua truthiness, so only nil and false give false. For example, a field holding 0
        /// or an empty string reads as true.
        /// </summary>
        bool game.tutor.ITutorNode.autoSize
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "autoSize");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					bool __gen_ret = LuaAPI.lua_toboolean(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Reads the field as a 32-bit integer through xlua_tointeger.
        /// </summary>
        int game.tutor.ITutorNode.shape
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "shape");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					int __gen_ret = LuaAPI.xlua_tointeger(L, -1);
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        
        /// <summary>
        /// Converts the field through the translator with typeof(object) as the target, so the
        /// result's C# type depends on the Lua value found.
        /// </summary>
        object game.tutor.ITutorNode.targetObject
        {
            get
            {
				lock(luaEnv.luaEnvLock)
				{
					var L = luaEnv.L;
					var errFunc = LuaAPI.lua_gettop(L);
					WrapPusher translator = (object)luaEnv.translator as WrapPusher;
					
					LuaAPI.lua_getref(L, luaReference);
                    LuaAPI.xlua_pushasciistring(L, "targetObject");
                    if (0 != LuaAPI.xlua_pgettable(L, -2)) { luaEnv.ThrowExceptionFromError(errFunc); }
					object __gen_ret = translator.GetObject(L, -1, typeof(object));
					LuaAPI.lua_pop(L, 2);
					return __gen_ret;
			    }
            }
        }
        
        /// <summary>
        /// Returns any pooled list and clears the field, matching the cleanup in the attack-source
        /// bridge.
        /// </summary>
        protected override void DisposeSelf()
        {
            if (_errorFunc != null)
            {
                ListPool<string>.Release(_errorFunc);
                _errorFunc = null;
            }
        }        
    }
}
