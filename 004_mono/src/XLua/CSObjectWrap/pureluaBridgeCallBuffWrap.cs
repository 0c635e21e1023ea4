/*
 * Gives Lua the static methods of game.lua.BridgeCallBuff as functions on a class table, with one
 * wrapper per method. Each wrapper reads its arguments by position from the Lua stack and converts
 * them to long, int, float, double, string, Vector2, LuaTable or IAttackSource. It then calls the
 * matching static method and returns how many values it pushed back. That count is zero for every
 * wrapper except GetAnimatorHash, which returns one integer. No wrapper checks argument count or
 * type before converting. Any C# exception thrown while converting or calling is caught and raised
 * into Lua as an error string that begins with "c# exception:".
 */
using LuaAPI = XLua.LuaDLL.Lua;
using System;
using UnityEngine;
using XLua;

namespace XLua.CSObjectWrap
{
    public class pureluaBridgeCallBuffWrap
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(game.lua.BridgeCallBuff);
            // Zero counts and null callbacks register nothing for instances, so no member is
            // reachable from a Lua object of this type and everything goes through the class
            // table.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
			
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);

            // This opens the class table with __CreateInstance as its constructor and with no
            // static getters or setters. Each RegisterFunc that follows binds one Lua-visible name
            // to a wrapper below. EndClassRegister then closes the table that this call opened.
            Utils.BeginClassRegister(type, L, __CreateInstance, 25, 0, 0);
			
			
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ShowBuff", _m_ShowBuff_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "HideBuff", _m_HideBuff_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ExpendBuff", _m_ExpendBuff_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddBuffControl", _m_AddBuffControl_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddBlockBuffControl", _m_AddBlockBuffControl_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddSightMask", _m_AddSightMask_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "BreakOnHit", _m_BreakOnHit_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetAnimator", _m_SetAnimator_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetAnimatorHash", _m_GetAnimatorHash_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetColor", _m_SetColor_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetForceColor", _m_SetForceColor_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetRelation", _m_SetRelation_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetProperties", _m_SetProperties_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetThink", _m_SetThink_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddSpeedBuff", _m_AddSpeedBuff_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddWindzone", _m_AddWindzone_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddSceneFx", _m_AddSceneFx_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SkipHit", _m_SkipHit_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "EnterExecute", _m_EnterExecute_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PlaySkill", _m_PlaySkill_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PushSkill", _m_PushSkill_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddShield", _m_AddShield_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddGoldBell", _m_AddGoldBell_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AddAntiHit", _m_AddAntiHit_xlua_st_);
			
            
			Utils.EndClassRegister(type, L, translator);
        }
        
		
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			// Because this is the registered constructor, calling the type from Lua always fails
			// with this message. BridgeCallBuff can only be used through its static functions.
			return LuaAPI.luaL_error(L, "pure.lua.BridgeCallBuff does not have a constructor!");
        }
        
        /// <summary>
        /// Slots 1 and 2 are read as 64-bit integers, slots 3 and 4 as strings and slot 5 as a
        /// number. A nil or missing string slot reaches ShowBuff as null.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ShowBuff_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    // Arguments are read by fixed stack position starting at 1, so a Lua call must
			    // pass them in this order. Any arguments beyond slot 5 are ignored.
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                string gen_param_2 = LuaAPI.lua_tostring(L, 3);
                string gen_param_3 = LuaAPI.lua_tostring(L, 4);
                double gen_param_4 = LuaAPI.lua_tonumber(L, 5);
                
                game.lua.BridgeCallBuff.ShowBuff( gen_param_0, gen_param_1, gen_param_2, gen_param_3, gen_param_4 );
                
                
                // Returning 0 after a void call tells Lua there are no results, so a Lua caller
                // that assigns from this function gets nil.
                return 0;
            } catch(System.Exception gen_e) {
                // Concatenating gen_e uses its ToString(), so the Lua error text carries the
                // exception type, message and stack trace. The same handler pattern ends every
                // wrapper in this class.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This reads only the two 64-bit integers in slots 1 and 2, the same leading pair that
        /// ShowBuff reads.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HideBuff_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                
                game.lua.BridgeCallBuff.HideBuff( gen_param_0, gen_param_1 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This reads two 64-bit integers and a double. Under lua_tonumber's rule, a non-numeric or
        /// missing third argument arrives as 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ExpendBuff_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                
                game.lua.BridgeCallBuff.ExpendBuff( gen_param_0, gen_param_1, gen_param_2 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Slot 4 is read with xlua_tointeger into a 32-bit int, unlike the 64-bit reads of slots 1
        /// and 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddBuffControl_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                int gen_param_3 = LuaAPI.xlua_tointeger(L, 4);
                
                game.lua.BridgeCallBuff.AddBuffControl( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This uses the same argument layout as AddBuffControl (long, long, double, int); only the
        /// static method called differs.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddBlockBuffControl_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                int gen_param_3 = LuaAPI.xlua_tointeger(L, 4);
                
                game.lua.BridgeCallBuff.AddBlockBuffControl( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// A Vector2 is not a Lua primitive, so slot 4 is filled through translator.Get. For that
        /// reason this wrapper looks up the translator first, which the purely numeric wrappers
        /// never do.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddSightMask_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                UnityEngine.Vector2 gen_param_3;translator.Get(L, 4, out gen_param_3);
                
                game.lua.BridgeCallBuff.AddSightMask( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// These reads match ExpendBuff exactly: long, long, then a double that falls back to 0 for
        /// a non-number.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_BreakOnHit_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                
                game.lua.BridgeCallBuff.BreakOnHit( gen_param_0, gen_param_1, gen_param_2 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This takes six arguments: two longs, two 32-bit ints, a float and a double. Slot 5 is
        /// narrowed from the Lua double to float, so 0.1 arrives as about 0.100000001490116, the
        /// nearest float. Slot 6 keeps full double precision.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetAnimator_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                int gen_param_2 = LuaAPI.xlua_tointeger(L, 3);
                int gen_param_3 = LuaAPI.xlua_tointeger(L, 4);
                float gen_param_4 = (float)LuaAPI.lua_tonumber(L, 5);
                double gen_param_5 = LuaAPI.lua_tonumber(L, 6);
                
                game.lua.BridgeCallBuff.SetAnimator( gen_param_0, gen_param_1, gen_param_2, gen_param_3, gen_param_4, gen_param_5 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This is the only wrapper in this class that returns a value. The string from slot 1 goes
        /// to GetAnimatorHash, and the resulting int is pushed with xlua_pushinteger, hence return
        /// 1. It is also the only wrapper whose first argument is not a long.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAnimatorHash_xlua_st_(RealStatePtr L)
        {
            
            
            try {
			    string gen_param_0 = LuaAPI.lua_tostring(L, 1);
                
                    int gen_ret = game.lua.BridgeCallBuff.GetAnimatorHash( gen_param_0 );
                LuaAPI.xlua_pushinteger(L, gen_ret);

                
                
                
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This reads long, long, int, double. SetForceColor and SetRelation below use the same
        /// layout and differ only in the static method they call.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetColor_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                int gen_param_2 = LuaAPI.xlua_tointeger(L, 3);
                double gen_param_3 = LuaAPI.lua_tonumber(L, 4);
                
                game.lua.BridgeCallBuff.SetColor( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// The argument layout matches SetColor, so a Lua caller can switch between the two without
        /// changing its arguments.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetForceColor_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                int gen_param_2 = LuaAPI.xlua_tointeger(L, 3);
                double gen_param_3 = LuaAPI.lua_tonumber(L, 4);
                
                game.lua.BridgeCallBuff.SetForceColor( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetRelation_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                int gen_param_2 = LuaAPI.xlua_tointeger(L, 3);
                double gen_param_3 = LuaAPI.lua_tonumber(L, 4);
                
                game.lua.BridgeCallBuff.SetRelation( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Slot 4 is fetched through the translator as a LuaTable and cast. An xLua LuaTable wraps
        /// a reference to the Lua table, not a snapshot of its fields.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetProperties_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                LuaTable gen_param_3 = (LuaTable)translator.GetObject(L, 4, typeof(LuaTable));
                
                game.lua.BridgeCallBuff.SetProperties( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This reads long, long, double, int, and a string in slot 5 that arrives as null when Lua
        /// passes nil there.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetThink_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                int gen_param_3 = LuaAPI.xlua_tointeger(L, 4);
                string gen_param_4 = LuaAPI.lua_tostring(L, 5);
                
                game.lua.BridgeCallBuff.SetThink( gen_param_0, gen_param_1, gen_param_2, gen_param_3, gen_param_4 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Slot 3 is narrowed to float before the call, while slot 4 stays a double.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddSpeedBuff_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                float gen_param_2 = (float)LuaAPI.lua_tonumber(L, 3);
                double gen_param_3 = LuaAPI.lua_tonumber(L, 4);
                
                game.lua.BridgeCallBuff.AddSpeedBuff( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// The Vector2 in slot 4 comes through the translator, and slot 5 is narrowed from double
        /// to float, as in SetAnimator.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddWindzone_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                UnityEngine.Vector2 gen_param_3;translator.Get(L, 4, out gen_param_3);
                float gen_param_4 = (float)LuaAPI.lua_tonumber(L, 5);
                
                game.lua.BridgeCallBuff.AddWindzone( gen_param_0, gen_param_1, gen_param_2, gen_param_3, gen_param_4 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// The first four slots match AddWindzone and AddSightMask (long, long, double, Vector2),
        /// followed by a string in slot 5.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddSceneFx_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                UnityEngine.Vector2 gen_param_3;translator.Get(L, 4, out gen_param_3);
                string gen_param_4 = LuaAPI.lua_tostring(L, 5);
                
                game.lua.BridgeCallBuff.AddSceneFx( gen_param_0, gen_param_1, gen_param_2, gen_param_3, gen_param_4 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This is the only wrapper that takes a single long: slot 1 is a long and slot 2 is a
        /// double.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SkipHit_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                double gen_param_1 = LuaAPI.lua_tonumber(L, 2);
                
                game.lua.BridgeCallBuff.SkipHit( gen_param_0, gen_param_1 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This takes two longs, reads nothing else and returns no result to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_EnterExecute_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                
                game.lua.BridgeCallBuff.EnterExecute( gen_param_0, gen_param_1 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Slot 3 is converted to the IAttackSource interface by the translator's GetObject and
        /// then cast. PushSkill below uses the same layout and differs only in the method it calls.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PlaySkill_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                // If the object from slot 3 does not implement IAttackSource, this cast throws
                // InvalidCastException, and the catch turns it into a Lua error.
                game.ai.machine.vo.IAttackSource gen_param_2 = (game.ai.machine.vo.IAttackSource)translator.GetObject(L, 3, typeof(game.ai.machine.vo.IAttackSource));
                
                game.lua.BridgeCallBuff.PlaySkill( gen_param_0, gen_param_1, gen_param_2 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PushSkill_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                game.ai.machine.vo.IAttackSource gen_param_2 = (game.ai.machine.vo.IAttackSource)translator.GetObject(L, 3, typeof(game.ai.machine.vo.IAttackSource));
                
                game.lua.BridgeCallBuff.PushSkill( gen_param_0, gen_param_1, gen_param_2 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This has the same layout as SetProperties and AddGoldBell: long, long, double, and a
        /// LuaTable fetched through the translator from slot 4.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddShield_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                LuaTable gen_param_3 = (LuaTable)translator.GetObject(L, 4, typeof(LuaTable));
                
                game.lua.BridgeCallBuff.AddShield( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// This is the last of the three wrappers that take a LuaTable in slot 4. Each looks up the
        /// translator only for that one conversion.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddGoldBell_xlua_st_(RealStatePtr L)
        {
			var translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                LuaTable gen_param_3 = (LuaTable)translator.GetObject(L, 4, typeof(LuaTable));
                
                game.lua.BridgeCallBuff.AddGoldBell( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// No translator is needed because every argument is a number: long, long, double, then
        /// slot 4 narrowed to float.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddAntiHit_xlua_st_(RealStatePtr L)
        {
			
            
            try {
			    long gen_param_0 = (long)LuaAPI.lua_toint64(L, 1);
                long gen_param_1 = (long)LuaAPI.lua_toint64(L, 2);
                double gen_param_2 = LuaAPI.lua_tonumber(L, 3);
                float gen_param_3 = (float)LuaAPI.lua_tonumber(L, 4);
                
                game.lua.BridgeCallBuff.AddAntiHit( gen_param_0, gen_param_1, gen_param_2, gen_param_3 );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
    }
}
