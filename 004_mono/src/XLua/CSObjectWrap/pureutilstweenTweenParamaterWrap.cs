/*
 * Publishes the TweenParamater enum to Lua. __Register stores its ten named values (X, Y, Z, three
 * scales, three rotations and Alpha) on a class table and adds __CastFrom, which maps a Lua number
 * or exact name string to a TweenParamater and pushes it back. Registration first closes an empty
 * instance metatable, then fills the class table, whose stack position the RegisterObject calls
 * rely on.
 */
using System;
using XLua;
using pure.utils.tween;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class pureutilstweenTweenParamaterWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			// Zero method, getter and setter counts mean a TweenParamater value offers no members
			// to Lua.
			Utils.BeginObjectRegister(typeof(pure.utils.tween.TweenParamater), L, translator, 0, 0, 0, 0, (int)LuaTypes.LUA_TNONE);
			
			
			
			
			
            Utils.EndObjectRegister(typeof(pure.utils.tween.TweenParamater), L, translator, null, null,
			    null, null, null);

            // 11 is ten values plus __CastFrom; the number tracks the RegisterObject and
            // RegisterFunc calls that follow.
            Utils.BeginClassRegister(typeof(pure.utils.tween.TweenParamater), L, null, 11, 0, 0);
            // -4 is the class table's position on the stack while registration is open, so every
            // entry here must come before EndClassRegister.
            Utils.RegisterObject(L, translator, -4, "X", pure.utils.tween.TweenParamater.X);
            
            Utils.RegisterObject(L, translator, -4, "Y", pure.utils.tween.TweenParamater.Y);
            
            Utils.RegisterObject(L, translator, -4, "Z", pure.utils.tween.TweenParamater.Z);
            
            Utils.RegisterObject(L, translator, -4, "ScaleX", pure.utils.tween.TweenParamater.ScaleX);
            
            Utils.RegisterObject(L, translator, -4, "ScaleY", pure.utils.tween.TweenParamater.ScaleY);
            
            Utils.RegisterObject(L, translator, -4, "ScaleZ", pure.utils.tween.TweenParamater.ScaleZ);
            
            Utils.RegisterObject(L, translator, -4, "RotateX", pure.utils.tween.TweenParamater.RotateX);
            
            Utils.RegisterObject(L, translator, -4, "RotateY", pure.utils.tween.TweenParamater.RotateY);
            
            Utils.RegisterObject(L, translator, -4, "RotateZ", pure.utils.tween.TweenParamater.RotateZ);

            Utils.RegisterObject(L, translator, -4, "Alpha", pure.utils.tween.TweenParamater.Alpha);
			// __CastFrom is stored as a function next to the constants, so scripts reach it on the
			// same table.
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			
			
			
			Utils.EndClassRegister(typeof(pure.utils.tween.TweenParamater), L, translator);
        }

        
		/// <summary>
		/// Lets native Lua code call this static method through a function pointer, as
		/// ahead-of-time builds require.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
		    // Argument 1 is the only input read.
		    LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// There is no validity check: a number such as 42 is cast to (TweenParamater)42
				// even though no name has that value.
				translator.PushpureutilstweenTweenParamater(L, (pure.utils.tween.TweenParamater)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
            {
				// Single-letter names must match exactly, so "x" and "Scalex" both fall to the
				// error below.
				if(LuaAPI.xlua_is_eq_str(L, 1, "X")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.X);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Y")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.Y);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Z")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.Z);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "ScaleX")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.ScaleX);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "ScaleY")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.ScaleY);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "ScaleZ")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.ScaleZ);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "RotateX")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.RotateX);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "RotateY")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.RotateY);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "RotateZ")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.RotateZ);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Alpha")) 
				{
					translator.PushpureutilstweenTweenParamater(L, pure.utils.tween.TweenParamater.Alpha);
				}
				else 
				{
					// An unrecognised name raises a Lua error instead of pushing a value.
					return LuaAPI.luaL_error(L, "invalid string for pure.utils.tween.TweenParamater!");
				}
            }
            else 
            {
                return LuaAPI.luaL_error(L, "invalid lua type for pure.utils.tween.TweenParamater! Expect number or string, got + " + lua_type);
            }
            
            // One result, the converted value, is left on the stack.
            return 1;
        }
    }
}
