/*
 * Makes the EaseType enum usable from Lua. __Register publishes all 28 named easing values as
 * constants on a Lua class table and adds __CastFrom. __CastFrom converts a Lua number or an exact
 * name string into an EaseType and pushes it as the call's single result. Both methods fetch the
 * translator kept in the pool for the given Lua state and push values through it.
 */
using System;
using XLua;
using pure.utils.tween;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class pureutilstweenEaseTypeWrap 
    {
        /// <summary>
        /// Builds the Lua-side type in two phases, the instance metatable and then the class table.
        /// The class phase relies on stack positions set up by its Begin call, so the sequence of
        /// calls inside must stay as it is.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			// The zero counts mean no instance methods, getters or setters are registered for
			// EaseType values.
			Utils.BeginObjectRegister(typeof(pure.utils.tween.EaseType), L, translator, 0, 0, 0, 0, (int)LuaTypes.LUA_TNONE);
			
			
			
			
			
            // Every handler slot is null, which finishes the instance metatable empty before the
            // class table is started.
            Utils.EndObjectRegister(typeof(pure.utils.tween.EaseType), L, translator, null, null,
			    null, null, null);

            // 29 counts the class-table entries added below: 28 ease names plus __CastFrom. Adjust
            // it together with those calls when a name is added or removed.
            Utils.BeginClassRegister(typeof(pure.utils.tween.EaseType), L, null, 29, 0, 0);
            // Index -4 reaches the class table as BeginClassRegister leaves the stack. Each call
            // stores one named constant there, so these calls must stay between BeginClassRegister
            // and EndClassRegister.
            Utils.RegisterObject(L, translator, -4, "Linear", pure.utils.tween.EaseType.Linear);
            
            Utils.RegisterObject(L, translator, -4, "Bounce", pure.utils.tween.EaseType.Bounce);
            
            Utils.RegisterObject(L, translator, -4, "BackEaseIn", pure.utils.tween.EaseType.BackEaseIn);
            
            Utils.RegisterObject(L, translator, -4, "BackEaseOut", pure.utils.tween.EaseType.BackEaseOut);
            
            Utils.RegisterObject(L, translator, -4, "BackEaseInOut", pure.utils.tween.EaseType.BackEaseInOut);
            
            Utils.RegisterObject(L, translator, -4, "CircEaseIn", pure.utils.tween.EaseType.CircEaseIn);
            
            Utils.RegisterObject(L, translator, -4, "CircEaseOut", pure.utils.tween.EaseType.CircEaseOut);
            
            Utils.RegisterObject(L, translator, -4, "CircEaseInOut", pure.utils.tween.EaseType.CircEaseInOut);
            
            Utils.RegisterObject(L, translator, -4, "CubicEaseIn", pure.utils.tween.EaseType.CubicEaseIn);
            
            Utils.RegisterObject(L, translator, -4, "CubicEaseOut", pure.utils.tween.EaseType.CubicEaseOut);
            
            Utils.RegisterObject(L, translator, -4, "CubicEaseInOut", pure.utils.tween.EaseType.CubicEaseInOut);
            
            Utils.RegisterObject(L, translator, -4, "ExpoEaseIn", pure.utils.tween.EaseType.ExpoEaseIn);
            
            Utils.RegisterObject(L, translator, -4, "ExpoEaseOut", pure.utils.tween.EaseType.ExpoEaseOut);
            
            Utils.RegisterObject(L, translator, -4, "ExpoEaseInOut", pure.utils.tween.EaseType.ExpoEaseInOut);
            
            Utils.RegisterObject(L, translator, -4, "QuadEaseIn", pure.utils.tween.EaseType.QuadEaseIn);
            
            Utils.RegisterObject(L, translator, -4, "QuadEaseOut", pure.utils.tween.EaseType.QuadEaseOut);
            
            Utils.RegisterObject(L, translator, -4, "QuadEaseInOut", pure.utils.tween.EaseType.QuadEaseInOut);
            
            Utils.RegisterObject(L, translator, -4, "QuartEaseIn", pure.utils.tween.EaseType.QuartEaseIn);
            
            Utils.RegisterObject(L, translator, -4, "QuartEaseOut", pure.utils.tween.EaseType.QuartEaseOut);
            
            Utils.RegisterObject(L, translator, -4, "QuartEaseInOut", pure.utils.tween.EaseType.QuartEaseInOut);
            
            Utils.RegisterObject(L, translator, -4, "QuintEaseIn", pure.utils.tween.EaseType.QuintEaseIn);
            
            Utils.RegisterObject(L, translator, -4, "QuintEaseOut", pure.utils.tween.EaseType.QuintEaseOut);
            
            Utils.RegisterObject(L, translator, -4, "QuintEaseInOut", pure.utils.tween.EaseType.QuintEaseInOut);
            
            Utils.RegisterObject(L, translator, -4, "SineEaseIn", pure.utils.tween.EaseType.SineEaseIn);
            
            Utils.RegisterObject(L, translator, -4, "SineEaseOut", pure.utils.tween.EaseType.SineEaseOut);

            Utils.RegisterObject(L, translator, -4, "SineEaseInOut", pure.utils.tween.EaseType.SineEaseInOut);
            
            Utils.RegisterObject(L, translator, -4, "Spring", pure.utils.tween.EaseType.Spring);
            
            Utils.RegisterObject(L, translator, -4, "Curve", pure.utils.tween.EaseType.Curve);
			// Stored beside the constants so scripts can turn a plain number or name into an
			// EaseType through the same table.
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			
			
			
			// Ends the class registration; the -4 index used above is only meaningful before this
			// call.
			Utils.EndClassRegister(typeof(pure.utils.tween.EaseType), L, translator);
        }

        
		/// <summary>
		/// The attribute lets the Lua runtime call this static method through a native function
		/// pointer, which ahead-of-time compiled builds require.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
			// Same pool lookup as __Register; the state pointer L selects which translator to push
			// through.
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
		    // Only argument 1 is read, and any further arguments are ignored.
		    LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// The integer is cast without a range check: 3 gives (EaseType)3, and a number
				// with no matching name still passes as an EaseType.
				translator.PushpureutilstweenEaseType(L, (pure.utils.tween.EaseType)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
				// Names are compared one after another in declaration order, so "Curve" is reached
				// only after 27 failed comparisons. Matching is exact and case-sensitive.
				if(LuaAPI.xlua_is_eq_str(L, 1, "Linear")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.Linear);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Bounce")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.Bounce);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "BackEaseIn")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.BackEaseIn);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "BackEaseOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.BackEaseOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "BackEaseInOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.BackEaseInOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "CircEaseIn")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.CircEaseIn);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "CircEaseOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.CircEaseOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "CircEaseInOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.CircEaseInOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "CubicEaseIn")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.CubicEaseIn);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "CubicEaseOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.CubicEaseOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "CubicEaseInOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.CubicEaseInOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "ExpoEaseIn")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.ExpoEaseIn);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "ExpoEaseOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.ExpoEaseOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "ExpoEaseInOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.ExpoEaseInOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "QuadEaseIn")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.QuadEaseIn);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "QuadEaseOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.QuadEaseOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "QuadEaseInOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.QuadEaseInOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "QuartEaseIn")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.QuartEaseIn);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "QuartEaseOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.QuartEaseOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "QuartEaseInOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.QuartEaseInOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "QuintEaseIn")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.QuintEaseIn);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "QuintEaseOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.QuintEaseOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "QuintEaseInOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.QuintEaseInOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "SineEaseIn")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.SineEaseIn);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "SineEaseOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.SineEaseOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "SineEaseInOut")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.SineEaseInOut);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Spring")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.Spring);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Curve")) 
				{
					translator.PushpureutilstweenEaseType(L, pure.utils.tween.EaseType.Curve);
				}
				else 
				{
					// An unknown name, such as "linear" in lowercase, raises a Lua error instead
					// of pushing a value.
					return LuaAPI.luaL_error(L, "invalid string for pure.utils.tween.EaseType!");
				}
            }
            else 
            {
                // Nil, booleans, tables and other non-number, non-string arguments land here, and
                // the Lua type is appended to the message.
                return LuaAPI.luaL_error(L, "invalid lua type for pure.utils.tween.EaseType! Expect number or string, got + " + lua_type);
            }
            
            // Returning 1 tells Lua that exactly one value, the pushed EaseType, is the result.
            return 1;
        }
    }
}
