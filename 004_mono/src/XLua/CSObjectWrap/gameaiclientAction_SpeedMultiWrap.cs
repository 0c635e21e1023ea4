/*
 * Exposes game.ai.client.Action_SpeedMulti to Lua through xLua, with the same layout as the
 * speak-bubble wrapper. There is one Execute method, getters and setters for id and multi, and a
 * no-argument constructor. Each callback reads the object from stack slot 1. Setters and Execute
 * write it back afterwards, so Lua sees the change.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class gameaiclientAction_SpeedMultiWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(game.ai.client.Action_SpeedMulti);
			// The counts are metamethods 0, methods 1, getters 2 and setters 2, and they must
			// match the four field registrations plus Execute below.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 2, 2, -1);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Execute", _m_Execute);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "id", _g_get_id);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "multi", _g_get_multi);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "id", _s_set_id);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "multi", _s_set_multi);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			Utils.EndClassRegister(type, L, translator);
        }

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
				// Only the called type is on the stack when Lua passes no arguments. Any argument
				// falls through to the constructor error.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					translator.PushgameaiclientAction_SpeedMulti(L, new game.ai.client.Action_SpeedMulti());
					return 1;
				}
				
			} catch (System.Exception e) {
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return LuaAPI.luaL_error(L, "invalid arguments to game.ai.client.Action_SpeedMulti constructor!");
            
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Execute(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
            
			    game.ai.client.Action_SpeedMulti gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
			    
			    
                    gen_to_be_invoked.Execute(  );
                    // Pushes the object back into slot 1, so changes Execute made to the local
                    // copy survive in Lua.
                    translator.UpdategameaiclientAction_SpeedMulti(L, 1, gen_to_be_invoked);
                    
                    
                    
                    return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_id(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
            
			    game.ai.client.Action_SpeedMulti gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                // id crosses as a 64-bit integer in both directions, matching lua_toint64 in
                // _s_set_id.
                LuaAPI.lua_pushint64(L, gen_to_be_invoked.id);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_multi(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
            
			    game.ai.client.Action_SpeedMulti gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                // multi is widened from float to a Lua double on the way out.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.multi);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_id(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
			    game.ai.client.Action_SpeedMulti gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                gen_to_be_invoked.id = LuaAPI.lua_toint64(L, 2);
                // The write-back is required, or the new id stays only on the local copy.
                translator.UpdategameaiclientAction_SpeedMulti(L, 1, gen_to_be_invoked);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_multi(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
			    game.ai.client.Action_SpeedMulti gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                // Lua numbers are doubles and multi is a float, so precision is lost. For example,
                // setting 0.1 stores 0.1f, and reading it back gives about 0.100000001490116.
                gen_to_be_invoked.multi = (float)LuaAPI.lua_tonumber(L, 2);
                // Writes the narrowed multi back into slot 1, so later reads from Lua return the
                // stored float value.
                translator.UpdategameaiclientAction_SpeedMulti(L, 1, gen_to_be_invoked);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
    }
}
