/*
 * Exposes the static API of game.lua.BridgeCallEntity to Lua through xLua. __Register builds a
 * class table whose entries are the wrapper functions below, plus static getters and setters for
 * four fields, and it registers no instance members. Each wrapper reads its arguments from fixed
 * Lua stack positions, converts them to C# types, calls the matching static method, pushes any
 * result and returns how many values it pushed. Any exception thrown during conversion or during
 * the call is turned into a Lua error. AddEffect, Create and ChangeRenderer choose between
 * overloads by argument count and Lua types, and raise an error when nothing matches.
 */
namespace XLua.CSObjectWrap {
    using System;
    using XLua.LuaDLL;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;

    /// <summary>
    /// Holds only static members and is never instantiated. Its functions are reached through the
    /// delegates that __Register hands to Utils.RegisterFunc, so they can only be called from Lua
    /// after registration has run for that Lua state.
    /// </summary>
    public class pureluaBridgeCallEntityWrap {
        /// <summary>
        /// Binds the type into the given Lua state. It fills two tables in order: first the object
        /// table, then the class table. The Begin and End call of each pair must stay balanced and
        /// in this sequence.
        /// </summary>
        public static void __Register(System.IntPtr L) {
             // Looks up the translator bound to this Lua state. The as-cast yields null if that
             // translator is not a WrapPusher. The wrappers below repeat their own lookup instead
             // of sharing this one.
             WrapPusher temp_pusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;;
            System.Type type = typeof(game.lua.BridgeCallEntity);
            // The object table is opened with zero counts and closed with null callbacks, so a Lua
            // value of this type gets no methods, fields or indexers. Everything usable lives on
            // the class table filled below.
            Utils.BeginObjectRegister(type, L, temp_pusher, 0, 0, 0, 0);
            
            Utils.EndObjectRegister(type, L, temp_pusher, null, 
                null, 
                null, 
                null, null);

            // __CreateInstance becomes the constructor entry for the class, so calling the class
            // from Lua raises an error. The last two numbers match the four getters and four
            // setters registered further down.
            Utils.BeginClassRegister(type, L, __CreateInstance, 52, 4, 4);
			// Each RegisterFunc at CLS_IDX adds a Lua-callable static function to the class table
			// under the given key. The Lua name and the wrapper are tied together only by this
			// line, so renaming either side means editing it here.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InitEntityMode", _m_InitEntityMode_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PlaySceneAct", _m_PlaySceneAct_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetMode", _m_SetMode_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetMode", _m_GetMode_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetModeTime", _m_GetModeTime_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetModeTime", _m_SetModeTime_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetInteractive", _m_SetInteractive_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetInteractive", _m_GetInteractive_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ChangeState", _m_ChangeState_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetAnimatorHash", _m_GetAnimatorHash_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetAnimator", _m_SetAnimator_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PlayAnimQueue", _m_PlayAnimQueue_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CreateMachine", _m_CreateMachine_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CreateSummon", _m_CreateSummon_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CreateSummonOnPosition", _m_CreateSummonOnPosition_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "DeleteSummon", _m_DeleteSummon_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "MoveTo", _m_MoveTo_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetPosition", _m_GetPosition_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "MoveToEntrance", _m_MoveToEntrance_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetOrientation", _m_SetOrientation_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetOrientation", _m_GetOrientation_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetSpeed", _m_SetSpeed_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetRVO", _m_SetRVO_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetNavLayer", _m_SetNavLayer_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetRelation", _m_SetRelation_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetType", _m_SetType_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetDetectMode", _m_SetDetectMode_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AutoSkill", _m_AutoSkill_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ForceSkill", _m_ForceSkill_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetAuxSkillCount", _m_GetAuxSkillCount_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "InvalidProperty", _m_InvalidProperty_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetProperty", _m_SetProperty_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddEffect", _m_AddEffect_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "RemoveEffect", _m_RemoveEffect_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Create", _m_Create_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddToMap", _m_AddToMap_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CreateDrops", _m_CreateDrops_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PickDrops", _m_PickDrops_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetMovieLabel", _m_SetMovieLabel_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetDialog", _m_GetDialog_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CanTeleportUse", _m_CanTeleportUse_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetTeleportActive", _m_SetTeleportActive_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetTarget", _m_GetTarget_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CalcDropPosition", _m_CalcDropPosition_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "UnlockStun", _m_UnlockStun_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Distance", _m_Distance_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Dispose", _m_Dispose_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ChangeRenderer", _m_ChangeRenderer_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CreateNpcInstance", _m_CreateNpcInstance_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetOperationMode", _m_SetOperationMode_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetOperationMode", _m_GetOperationMode_xlua_st_);
            
			// Getter and setter entries use the same four names. Lua reads of those fields go
			// through the _g_get_ wrappers, and assignments go through the _s_set_ wrappers.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "hostId", _g_get_hostId);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "heroId", _g_get_heroId);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "careerId", _g_get_careerId);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "gender", _g_get_gender);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "hostId", _s_set_hostId);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "heroId", _s_set_heroId);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "careerId", _s_set_careerId);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "gender", _s_set_gender);
            
			// Must come after every RegisterFunc call, because those calls write into the tables
			// opened by BeginClassRegister.
			Utils.EndClassRegister(type, L, temp_pusher);
        }
        
        /// <summary>
        /// The MonoPInvokeCallback attribute marks each static wrapper as a native callback of the
        /// lua_CSFunction shape. Ahead-of-time compiled builds need this mark before a method can
        /// be handed to the Lua runtime.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L) {
            // Always raises an error, so Lua code cannot construct the type and must use the
            // static functions on the class table.
            return LuaAPI.luaL_error(L, "pure.lua.BridgeCallEntity does not have a constructor!");
        }
        
        
        /// <summary>
        /// Lua signature (id, entityMode, time). Reads a 64-bit id, an integer mode and a double
        /// time from positions 1 to 3, and returns no values to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InitEntityMode_xlua_st_(RealStatePtr L)
        {
            // The try covers both argument conversion and the call, so a failure in either one is
            // reported to Lua in the same way.
            try {
            
                {
                    // Stack positions are 1-based and start at the first argument. An id read with
                    // lua_toint64 keeps all 64 bits, so large ids survive the trip from Lua.
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _entityMode = LuaAPI.xlua_tointeger(L, 2);
                    // lua_tonumber yields 0 for an argument that is missing or cannot be converted
                    // to a number, so an omitted time arrives as 0.
                    double _time = LuaAPI.lua_tonumber(L, 3);
                    
                    game.lua.BridgeCallEntity.InitEntityMode( _id, _entityMode, _time );
                    
                    
                    
                    // The returned count tells Lua how many values this call leaves as results. A
                    // count of 0 means the Lua call produces nothing.
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                // luaL_error raises a Lua error whose message is the prefix plus the exception's
                // ToString text, stack trace included. The exception therefore never unwinds into
                // the native caller, and a Lua pcall can catch the error.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, act, onFinish). Needs the object translator because the third
        /// argument is a Lua function, which must be wrapped as an XLua.LuaFunction before C# can
        /// hold it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PlaySceneAct_xlua_st_(RealStatePtr L)
        {
		    try {
                // The translator is found from the Lua state pointer, so each Lua state converts
                // objects with its own translator.
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _act = LuaAPI.xlua_tointeger(L, 2);
                    // GetObject converts position 3 into a LuaFunction reference. When that
                    // function is invoked is left to BridgeCallEntity.PlaySceneAct.
                    XLua.LuaFunction _onFinish = (XLua.LuaFunction)translator.GetObject(L, 3, typeof(XLua.LuaFunction));
                    
                    game.lua.BridgeCallEntity.PlaySceneAct( _id, _act, _onFinish );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, entityMode). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetMode_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _entityMode = LuaAPI.xlua_tointeger(L, 2);
                    
                    game.lua.BridgeCallEntity.SetMode( _id, _entityMode );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). Returns the mode as one integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetMode_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    
                    int gen_ret = game.lua.BridgeCallEntity.GetMode( _id );
                    // The result is pushed before returning 1; that push is how the single value
                    // reaches Lua.
                    LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, entityMode). Returns one number.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetModeTime_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _entityMode = LuaAPI.xlua_tointeger(L, 2);
                    
                    double gen_ret = game.lua.BridgeCallEntity.GetModeTime( _id, _entityMode );
                    // The double result is pushed as a Lua number with no narrowing.
                    LuaAPI.lua_pushnumber(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, entityMode, time). The time keeps double precision, unlike the float
        /// arguments of the movement wrappers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetModeTime_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _entityMode = LuaAPI.xlua_tointeger(L, 2);
                    double _time = LuaAPI.lua_tonumber(L, 3);
                    
                    game.lua.BridgeCallEntity.SetModeTime( _id, _entityMode, _time );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, flag). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetInteractive_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    // lua_toboolean follows Lua truthiness. nil and false give false, and every
                    // other value, including the number 0, gives true. An omitted flag arrives as
                    // false.
                    bool _flag = LuaAPI.lua_toboolean(L, 2);
                    
                    game.lua.BridgeCallEntity.SetInteractive( _id, _flag );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). Returns one boolean.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetInteractive_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    
                    bool gen_ret = game.lua.BridgeCallEntity.GetInteractive( _id );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, entityMode, func). The second argument is taken as a whole Lua table
        /// and converted through the translator. The third argument is read as an integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ChangeState_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    XLua.LuaTable _entityMode = (XLua.LuaTable)translator.GetObject(L, 2, typeof(XLua.LuaTable));
                    int _func = LuaAPI.xlua_tointeger(L, 3);
                    
                    game.lua.BridgeCallEntity.ChangeState( _id, _entityMode, _func );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (name). Reads no id; the string at position 1 is passed on and an integer
        /// result is returned.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAnimatorHash_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    string _name = LuaAPI.lua_tostring(L, 1);
                    
                    int gen_ret = game.lua.BridgeCallEntity.GetAnimatorHash( _name );
                    LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, hash, type, value). The value arrives as a Lua double and is narrowed
        /// to float. For example, 0.1 becomes the nearest float, about 0.100000001.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetAnimator_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _hash = LuaAPI.xlua_tointeger(L, 2);
                    int _type = LuaAPI.xlua_tointeger(L, 3);
                    float _value = (float)LuaAPI.lua_tonumber(L, 4);
                    
                    game.lua.BridgeCallEntity.SetAnimator( _id, _hash, _type, _value );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, queue). The translator converts the queue into an AnimVO array. How a
        /// Lua value maps into that array is decided by the translator, not here.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PlayAnimQueue_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    game.ai.machine.vo.AnimVO[] _queue = (game.ai.machine.vo.AnimVO[])translator.GetObject(L, 2, typeof(game.ai.machine.vo.AnimVO[]));
                    
                    game.lua.BridgeCallEntity.PlayAnimQueue( _id, _queue );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, label), with the label read as a string.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateMachine_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    string _label = LuaAPI.lua_tostring(L, 2);
                    
                    game.lua.BridgeCallEntity.CreateMachine( _id, _label );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (prefabId, summon). The first argument is a prefab id rather than an
        /// entity id. The summon description is passed on as a LuaTable reference.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateSummon_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    long _prefabId = LuaAPI.lua_toint64(L, 1);
                    XLua.LuaTable _summon = (XLua.LuaTable)translator.GetObject(L, 2, typeof(XLua.LuaTable));
                    
                    game.lua.BridgeCallEntity.CreateSummon( _prefabId, _summon );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (prefabId, position, summon). Uses the WrapPusher form of the translator,
        /// because the Vector3 at position 2 is read through its typed Get overload.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateSummonOnPosition_xlua_st_(RealStatePtr L)
        {
		    try {
                // If the translator for this state is not a WrapPusher, the as-cast gives null.
                // The first member access then throws, and the catch below turns that into a Lua
                // error.
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            
                {
                    long _prefabId = LuaAPI.lua_toint64(L, 1);
                    // The out-parameter Get fills the Vector3 from the Lua value at position 2.
                    // The declaration and the read share one line.
                    UnityEngine.Vector3 _position;translator.Get(L, 2, out _position);
                    XLua.LuaTable _summon = (XLua.LuaTable)translator.GetObject(L, 3, typeof(XLua.LuaTable));
                    
                    game.lua.BridgeCallEntity.CreateSummonOnPosition( _prefabId, _position, _summon );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_DeleteSummon_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    
                    game.lua.BridgeCallEntity.DeleteSummon( _id );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, target). The target is read as a Vector3 through the WrapPusher.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_MoveTo_xlua_st_(RealStatePtr L)
        {
		    try {
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    UnityEngine.Vector3 _target;translator.Get(L, 2, out _target);
                    
                    game.lua.BridgeCallEntity.MoveTo( _id, _target );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). Returns the position as one Vector3 value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetPosition_xlua_st_(RealStatePtr L)
        {
		    try {
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    
                    UnityEngine.Vector3 gen_ret = game.lua.BridgeCallEntity.GetPosition( _id );
                    // PushUnityEngineVector3 is the WrapPusher's typed push for Vector3, used here
                    // in place of the general Push.
                    translator.PushUnityEngineVector3(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, entrance). Both arguments are read as 64-bit integers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_MoveToEntrance_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    long _entrance = LuaAPI.lua_toint64(L, 2);
                    
                    game.lua.BridgeCallEntity.MoveToEntrance( _id, _entrance );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, degrees). The angle is narrowed from double to float before the call.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetOrientation_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    float _degrees = (float)LuaAPI.lua_tonumber(L, 2);
                    
                    game.lua.BridgeCallEntity.SetOrientation( _id, _degrees );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). The float result widens to a double when pushed, so whole values
        /// such as 90 arrive exactly, while fractional ones carry float rounding.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetOrientation_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    
                    float gen_ret = game.lua.BridgeCallEntity.GetOrientation( _id );
                    LuaAPI.lua_pushnumber(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, speed), with speed narrowed to float.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetSpeed_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    float _speed = (float)LuaAPI.lua_tonumber(L, 2);
                    
                    game.lua.BridgeCallEntity.SetSpeed( _id, _speed );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, agentTimeHorizon, obstacleTimeHorizon, radius, maxSpeed). All four
        /// tuning values are narrowed to float and are matched purely by position, so they must be
        /// passed in this order. An omitted trailing value arrives as 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetRVO_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    float _newAgentTimeHorizon = (float)LuaAPI.lua_tonumber(L, 2);
                    float _newObstacleTimeHorizon = (float)LuaAPI.lua_tonumber(L, 3);
                    float _radius = (float)LuaAPI.lua_tonumber(L, 4);
                    float _maxSpeed = (float)LuaAPI.lua_tonumber(L, 5);
                    
                    game.lua.BridgeCallEntity.SetRVO( _id, _newAgentTimeHorizon, _newObstacleTimeHorizon, _radius, _maxSpeed );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Lua signature (id, navLayerId). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetNavLayer_xlua_st_(RealStatePtr L)
        {
            try {
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    // The integer is cast to short without a range check. Outside -32768 to 32767
                    // the value wraps, so 70000 arrives as 4464 (70000 minus 65536).
                    short _navLayerId = (short)LuaAPI.xlua_tointeger(L, 2);
                    
                    game.lua.BridgeCallEntity.SetNavLayer( _id, _navLayerId );
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, relation). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetRelation_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _relation = LuaAPI.xlua_tointeger(L, 2);
                    
                    game.lua.BridgeCallEntity.SetRelation( _id, _relation );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, type). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetType_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _type = LuaAPI.xlua_tointeger(L, 2);
                    
                    game.lua.BridgeCallEntity.SetType( _id, _type );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (detectMode). Unlike its neighbours it reads no entity id, so the mode
        /// sits at position 1.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetDetectMode_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    int _detectMode = LuaAPI.xlua_tointeger(L, 1);
                    
                    game.lua.BridgeCallEntity.SetDetectMode( _detectMode );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, attack). The translator decides how the value at position 2 becomes
        /// an IAttackSource.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AutoSkill_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    game.ai.machine.vo.IAttackSource _attack = (game.ai.machine.vo.IAttackSource)translator.GetObject(L, 2, typeof(game.ai.machine.vo.IAttackSource));
                    
                    game.lua.BridgeCallEntity.AutoSkill( _id, _attack );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Same arguments and conversion as AutoSkill; only the target method differs.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ForceSkill_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    game.ai.machine.vo.IAttackSource _attack = (game.ai.machine.vo.IAttackSource)translator.GetObject(L, 2, typeof(game.ai.machine.vo.IAttackSource));
                    
                    game.lua.BridgeCallEntity.ForceSkill( _id, _attack );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, type). Returns one integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAuxSkillCount_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _type = LuaAPI.xlua_tointeger(L, 2);
                    
                    int gen_ret = game.lua.BridgeCallEntity.GetAuxSkillCount( _id, _type );
                    LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InvalidProperty_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);

                    game.lua.BridgeCallEntity.InvalidProperty( _id );



                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, type, value). The value is narrowed to float.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetProperty_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _type = LuaAPI.xlua_tointeger(L, 2);
                    float _value = (float)LuaAPI.lua_tonumber(L, 3);
                    
                    game.lua.BridgeCallEntity.SetProperty( _id, _type, _value );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Dispatches between two AddEffect overloads by argument count and types. Three arguments
        /// call AddEffect(id, effect, time); four call the form that adds a render index. For
        /// example, (7, "fx", 2.5) takes the first branch and (7, "fx", 2.5, 1) takes the second.
        /// (7, 5, 2.5) matches neither, because position 2 is a number rather than nil or a string,
        /// so it ends in the invalid-arguments error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddEffect_xlua_st_(RealStatePtr L)
        {
		    try {
                
            
            
                
                {
                    // Position 1 may be a plain Lua number or an xLua int64 value. Position 2 may
                    // be nil as well as a string.
                    if(LuaAPI.lua_gettop(L) == 3
                        && (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1) || LuaAPI.lua_isint64(L, 1))
                        && (LuaTypes.LUA_TNIL == LuaAPI.lua_type(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                        && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 3))
                    {
                        long _id = LuaAPI.lua_toint64(L, 1);
                        string _effect = LuaAPI.lua_tostring(L, 2);
                        float _time = (float)LuaAPI.lua_tonumber(L, 3);
                        
                        game.lua.BridgeCallEntity.AddEffect( _id, _effect, _time );
                        
                        
                        
                        return 0;
                    }
                }
                // This branch repeats the three-argument conditions and adds a number at position
                // 4. The required counts differ, so the two branches can never both match.
                if(LuaAPI.lua_gettop(L) == 4
                    && (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1) || LuaAPI.lua_isint64(L, 1))
                    && (LuaTypes.LUA_TNIL == LuaAPI.lua_type(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 3) && LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4)) 
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    string _effect = LuaAPI.lua_tostring(L, 2);
                    float _time = (float)LuaAPI.lua_tonumber(L, 3);
                    // The render index at position 4 is checked as a number but read as an
                    // integer.
                    int _renderIndex = LuaAPI.xlua_tointeger(L, 4);
                    
                    game.lua.BridgeCallEntity.AddEffect( _id, _effect, _time, _renderIndex );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when no branch matched and nothing threw. An exception inside a branch
            // returns through the catch instead.
            return LuaAPI.luaL_error(L, "invalid arguments to pure.lua.BridgeCallEntity.AddEffect!");
        }
        
        /// <summary>
        /// Lua signature (id, renderIndex). Effects are removed by index, not by effect name.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RemoveEffect_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _renderIndex = LuaAPI.xlua_tointeger(L, 2);
                    
                    game.lua.BridgeCallEntity.RemoveEffect( _id, _renderIndex );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Chooses an overload. Exactly two arguments with a boolean second call Create(prefabId,
        /// push); exactly one numeric argument calls Create(prefabId). A call such as (5, nil)
        /// matches neither: the count is 2 but the second type is not boolean, so it raises the
        /// invalid-arguments error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Create_xlua_st_(RealStatePtr L)
        {
            try {
                
            
            
                
                {
                    if(LuaAPI.lua_gettop(L) == 2
                        && (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1) || LuaAPI.lua_isint64(L, 1))
                        && LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 2))
                    {
                        long _prefabId = LuaAPI.lua_toint64(L, 1);
                        bool _push = LuaAPI.lua_toboolean(L, 2);
                        
                        game.lua.BridgeCallEntity.Create( _prefabId, _push );
                        
                        
                        
                        return 0;
                    }
                }
                if(LuaAPI.lua_gettop(L) == 1
                    && (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1) || LuaAPI.lua_isint64(L, 1))) 
                {
                    long _prefabId = LuaAPI.lua_toint64(L, 1);
                    
                    game.lua.BridgeCallEntity.Create( _prefabId );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Also raised for zero arguments, for more than two, or for a non-numeric first
            // argument.
            return LuaAPI.luaL_error(L, "invalid arguments to pure.lua.BridgeCallEntity.Create!");
        }
        
        /// <summary>
        /// Lua signature (id). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddToMap_xlua_st_(RealStatePtr L)
        {
            try {

                {
                    long _id = LuaAPI.lua_toint64(L, 1);

                    game.lua.BridgeCallEntity.AddToMap( _id );



                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (drops). Takes a single IDropData object at position 1, converted inline
        /// by the translator, and no id.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateDrops_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                game.lua.BridgeCallEntity.CreateDrops( (game.ai.entity.IDropData)translator.GetObject(L, 1, typeof(game.ai.entity.IDropData)) );



                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PickDrops_xlua_st_(RealStatePtr L)
        {
            try {

                {
                    long _id = LuaAPI.lua_toint64(L, 1);

                    game.lua.BridgeCallEntity.PickDrops( _id );



                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, label). Here the label is read as an integer, unlike the string label
        /// of CreateMachine.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetMovieLabel_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _label = LuaAPI.xlua_tointeger(L, 2);
                    
                    game.lua.BridgeCallEntity.SetMovieLabel( _id, _label );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). Returns one LuaTable.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetDialog_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    
                    XLua.LuaTable gen_ret = game.lua.BridgeCallEntity.GetDialog( _id );
                    // translator.Push places the returned LuaTable on the stack, which gives Lua
                    // its single result.
                    translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (teleportId). Returns one boolean.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CanTeleportUse_xlua_st_(RealStatePtr L)
        {
            try {

                {
                    long _teleportId = LuaAPI.lua_toint64(L, 1);

                    bool gen_ret = game.lua.BridgeCallEntity.CanTeleportUse( _teleportId );
                    LuaAPI.lua_pushboolean(L, gen_ret);



                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (teleportId, active). An omitted active flag reads as false.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetTeleportActive_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _teleportId = LuaAPI.lua_toint64(L, 1);
                    bool _active = LuaAPI.lua_toboolean(L, 2);
                    
                    game.lua.BridgeCallEntity.SetTeleportActive( _teleportId, _active );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, targetType). Returns a 64-bit id pushed with lua_pushint64, the same
        /// width at which ids are read elsewhere here.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetTarget_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _targetType = LuaAPI.xlua_tointeger(L, 2);
                    
                    long gen_ret = game.lua.BridgeCallEntity.GetTarget( _id, _targetType );
                    LuaAPI.lua_pushint64(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id, dropRadius), with the radius as a Vector2. The C# method fills two
        /// out Vector3 values, and the wrapper returns three results in this order: the boolean,
        /// the drop position, then the faraway position. Both vectors are pushed whatever the
        /// boolean is.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CalcDropPosition_xlua_st_(RealStatePtr L)
        {
		    try {
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    UnityEngine.Vector2 _dropRadius;translator.Get(L, 2, out _dropRadius);
                    // The out locals are declared without values; C# requires the call below to
                    // assign both before they are pushed.
                    UnityEngine.Vector3 _dropPosition;UnityEngine.Vector3 _farawayPosition;
                    
                    bool gen_ret = game.lua.BridgeCallEntity.CalcDropPosition( _id, _dropRadius, out _dropPosition, out _farawayPosition );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    translator.PushUnityEngineVector3(L, _dropPosition);
                        
                    translator.PushUnityEngineVector3(L, _farawayPosition);
                        
                    
                    
                    // Returning 3 matches the three pushes above. Changing the pushes without
                    // changing this count would misalign the results Lua sees.
                    return 3;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_UnlockStun_xlua_st_(RealStatePtr L)
        {
            try {

                {
                    long _id = LuaAPI.lua_toint64(L, 1);

                    game.lua.BridgeCallEntity.UnlockStun( _id );



                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (sourceId, targetId). Returns one number, the float result widened to
        /// double.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Distance_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _sourceId = LuaAPI.lua_toint64(L, 1);
                    long _targetId = LuaAPI.lua_toint64(L, 2);
                    
                    float gen_ret = game.lua.BridgeCallEntity.Distance( _sourceId, _targetId );
                    LuaAPI.lua_pushnumber(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). A static call keyed by id; it does not dispose this wrapper or any
        /// Lua object.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Dispose_xlua_st_(RealStatePtr L)
        {
            try {

                {
                    long _id = LuaAPI.lua_toint64(L, 1);

                    game.lua.BridgeCallEntity.Dispose( _id );



                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Chooses between two ChangeRenderer overloads, both taking two arguments. The typed
        /// branch runs first: if the translator judges position 2 assignable to a RenderSlot array,
        /// that overload is called. Only otherwise is the LuaTable overload tried, which accepts
        /// nil or any table. Anything else, such as a string at position 2 or a wrong count, ends
        /// in the invalid-arguments error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ChangeRenderer_xlua_st_(RealStatePtr L) {
            try {
                // The translator is needed both for the assignability check and for the
                // conversions in each branch.
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                {
                    if (LuaAPI.lua_gettop(L) == 2
                        && (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1) || LuaAPI.lua_isint64(L, 1))
                        && translator.Assignable<game.ai.entity.avatar.RenderSlot[]>(L, 2)) {
                        long _id = LuaAPI.lua_toint64(L, 1);
                        game.ai.entity.avatar.RenderSlot[] _slots = (game.ai.entity.avatar.RenderSlot[])translator.GetObject(L, 2, typeof(game.ai.entity.avatar.RenderSlot[]));

                        game.lua.BridgeCallEntity.ChangeRenderer(_id, _slots);



                        return 0;
                    }
                }

                {
                    if (LuaAPI.lua_gettop(L) == 2
                        && (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1) || LuaAPI.lua_isint64(L, 1))
                        && (LuaTypes.LUA_TNIL == LuaAPI.lua_type(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TTABLE)) {
                        long _id = LuaAPI.lua_toint64(L, 1);
                        XLua.LuaTable _slots = (XLua.LuaTable)translator.GetObject(L, 2, typeof(XLua.LuaTable));

                        game.lua.BridgeCallEntity.ChangeRenderer(_id, _slots);



                        return 0;
                    }
                }

            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when neither two-argument branch matched and nothing threw.
            return LuaAPI.luaL_error(L, "invalid arguments to pure.lua.BridgeCallEntity.ChangeRenderer!");
        }

        /// <summary>
        /// Lua signature (id). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateNpcInstance_xlua_st_(RealStatePtr L)
        {
            try {

                {
                    long _id = LuaAPI.lua_toint64(L, 1);

                    game.lua.BridgeCallEntity.CreateNpcInstance( _id );



                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }

        /// <summary>
        /// Lua signature (id, mode). Returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetOperationMode_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    int _mode = LuaAPI.xlua_tointeger(L, 2);
                    
                    game.lua.BridgeCallEntity.SetOperationMode( _id, _mode );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature (id). Returns one integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetOperationMode_xlua_st_(RealStatePtr L)
        {
            try {
            
                {
                    long _id = LuaAPI.lua_toint64(L, 1);
                    
                    int gen_ret = game.lua.BridgeCallEntity.GetOperationMode( _id );
                    LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        /// <summary>
        /// Static getter for hostId. Pushes the current value as a 64-bit integer. The success
        /// return of 1 sits after the try block, unlike in the method wrappers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_hostId(RealStatePtr L)
        {
            try {
                LuaAPI.lua_pushint64(L, game.lua.BridgeCallEntity.hostId);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Static getter for heroId, pushed as an integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_heroId(RealStatePtr L)
        {
            try {
                LuaAPI.xlua_pushinteger(L, game.lua.BridgeCallEntity.heroId);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Static getter for careerId, pushed as an integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_careerId(RealStatePtr L)
        {
            try {
                LuaAPI.xlua_pushinteger(L, game.lua.BridgeCallEntity.careerId);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Static getter for gender, pushed as an integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_gender(RealStatePtr L)
        {
            try {
                LuaAPI.xlua_pushinteger(L, game.lua.BridgeCallEntity.gender);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        /// <summary>
        /// Static setter for hostId. The assigned value sits at stack position 1 and is read as a
        /// 64-bit integer. The setter returns 0 results.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_hostId(RealStatePtr L)
        {
		    try {
                
			    game.lua.BridgeCallEntity.hostId = LuaAPI.lua_toint64(L, 1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Static setter for heroId. The new value is read from position 1 as an integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_heroId(RealStatePtr L)
        {
		    try {
                
			    game.lua.BridgeCallEntity.heroId = LuaAPI.xlua_tointeger(L, 1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Static setter for careerId. The new value is read from position 1 as an integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_careerId(RealStatePtr L)
        {
		    try {
                
			    game.lua.BridgeCallEntity.careerId = LuaAPI.xlua_tointeger(L, 1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Static setter for gender. The new value is read from position 1 as an integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_gender(RealStatePtr L)
        {
		    try {
                
			    game.lua.BridgeCallEntity.gender = LuaAPI.xlua_tointeger(L, 1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
