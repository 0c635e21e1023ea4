/*
 * Exposes game.ai.client.Action_SpeakBubble to Lua through xLua. __Register fills the type's
 * metatables with one method (Execute) and six fields (id, color, word, font, prefab, duetime),
 * and makes the type callable as a constructor through __CreateInstance. Every callback looks up
 * the WrapPusher for the calling Lua state and reads the object from stack slot 1. Setters and
 * Execute then write the possibly changed object back into that slot, so Lua keeps the updated
 * value. Any C# exception becomes a Lua error carrying the exception text.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class gameaiclientAction_SpeakBubbleWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(game.ai.client.Action_SpeakBubble);
			// The counts are metamethods 0, methods 1, getters 6 and setters 6, and they must
			// equal the RegisterFunc calls below. Adding or removing a field means changing both
			// the count and its registration.
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 6, 6, -1);
			
			// Getters and setters are registered under the same field names but go into separate
			// tables. So "id" on the read side reaches _g_get_id, and on the write side it reaches
			// _s_set_id.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Execute", _m_Execute);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "id", _g_get_id);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "color", _g_get_color);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "word", _g_get_word);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "font", _g_get_font);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "prefab", _g_get_prefab);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "duetime", _g_get_duetime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "id", _s_set_id);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "color", _s_set_color);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "word", _s_set_word);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "font", _s_set_font);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "prefab", _s_set_prefab);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "duetime", _s_set_duetime);
            
			// No custom indexers or base type are passed, so member lookups resolve only through
			// the tables filled above.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);
            // The class side registers only the constructor callback, with no static getters or
            // setters.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			Utils.EndClassRegister(type, L, translator);
        }

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
				// A count of 1 means only the called type itself is on the stack, as in
				// Action_SpeakBubble() with no arguments. Any extra argument skips this branch and
				// reaches the invalid-arguments error below.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					translator.PushgameaiclientAction_SpeakBubble(L, new game.ai.client.Action_SpeakBubble());
					return 1;
				}
				
			} catch (System.Exception e) {
				// luaL_error raises a Lua error rather than returning normally. The return
				// statement only satisfies the int signature. The message embeds the full
				// exception text.
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return LuaAPI.luaL_error(L, "invalid arguments to game.ai.client.Action_SpeakBubble constructor!");
            
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Execute(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
            
			    // Slot 1 holds the receiver, as passed by a colon call such as obj:Execute().
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
			    
			    
                    gen_to_be_invoked.Execute(  );
                    // Writes the object back after Execute, so state that Execute changed on the
                    // local copy reaches the Lua-side value.
                    translator.UpdategameaiclientAction_SpeakBubble(L, 1, gen_to_be_invoked);
                    
                    
                    
                    // Zero results: Execute gives Lua nothing back.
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
            
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                // id is pushed as a 64-bit Lua integer, and _s_set_id reads it back with
                // lua_toint64, so both directions keep the full 64-bit range.
                LuaAPI.lua_pushint64(L, gen_to_be_invoked.id);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_color(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
            
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                // color, word and font share this pattern. Each is pushed with xlua_pushinteger
                // and read back with xlua_tointeger in the matching setter.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.color);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_word(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
            
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.word);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_font(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
            
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.font);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_prefab(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
            
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                // prefab goes through the translator's dedicated HashCode pusher rather than a
                // plain Lua number. Its setter reads it back with translator.Get.
                translator.PushpureutilsmathToolsHashCode(L, gen_to_be_invoked.prefab);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_duetime(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
            
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                // duetime is pushed as a Lua number (a double). Its setter assigns lua_tonumber
                // directly with no cast.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.duetime);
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
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                gen_to_be_invoked.id = LuaAPI.lua_toint64(L, 2);
                // Without this write-back, the assignment would change only the local
                // gen_to_be_invoked, and Lua would keep seeing the old id.
                translator.UpdategameaiclientAction_SpeakBubble(L, 1, gen_to_be_invoked);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_color(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                // xlua_tointeger converts slot 2 to an integer; whatever it yields for a
                // non-numeric argument is stored as is.
                gen_to_be_invoked.color = LuaAPI.xlua_tointeger(L, 2);
                translator.UpdategameaiclientAction_SpeakBubble(L, 1, gen_to_be_invoked);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_word(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                gen_to_be_invoked.word = LuaAPI.xlua_tointeger(L, 2);
                translator.UpdategameaiclientAction_SpeakBubble(L, 1, gen_to_be_invoked);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_font(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                gen_to_be_invoked.font = LuaAPI.xlua_tointeger(L, 2);
                translator.UpdategameaiclientAction_SpeakBubble(L, 1, gen_to_be_invoked);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_prefab(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                // The value is converted from slot 2 by the translator, then assigned. A
                // conversion failure throws and is reported as a Lua error before prefab changes.
                pure.utils.mathTools.HashCode gen_value;translator.Get(L, 2, out gen_value);gen_to_be_invoked.prefab = gen_value;
                translator.UpdategameaiclientAction_SpeakBubble(L, 1, gen_to_be_invoked);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_duetime(RealStatePtr L)
        {
		    WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            try {
			    game.ai.client.Action_SpeakBubble gen_to_be_invoked;translator.Get(L, 1, out gen_to_be_invoked);
                gen_to_be_invoked.duetime = LuaAPI.lua_tonumber(L, 2);
                // The same write-back as in the other setters, so the new duetime is visible from
                // Lua.
                translator.UpdategameaiclientAction_SpeakBubble(L, 1, gen_to_be_invoked);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
    }
}
