/*
 * Exposes game.ui.ItemPane_Dll instances to Lua through xLua. Five instance methods are registered
 * for objects, and the class table offers no constructor. Every callback reads the pane from
 * argument 1, so Lua must call them with colon syntax, as in pane:SetList(t). AddListener and
 * RemoveListener accept three kinds of listener and choose the C# overload at run time by testing
 * argument 2 in a fixed order. When no test fits, they fall through to an invalid-arguments error.
 * Exceptions on the C# side become Lua errors.
 */
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    using System;
	using UnityEngine;
	using XLua;

    public class gameuiItemPane_DllWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            System.Type type = typeof(game.ui.ItemPane_Dll);
			// The 5 matches the five METHOD_IDX entries registered next; no instance getters or
			// setters are registered.
			Utils.BeginObjectRegister(type, L, translator, 0, 5, 0, 0, -1);
			
			
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetList", _m_SetList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetInstantiatePrefabs", _m_GetInstantiatePrefabs);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddListener", _m_AddListener);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveListener", _m_RemoveListener);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveAllListeners", _m_RemoveAllListeners);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

		    // No functions go on the class table, so Lua reaches ItemPane_Dll only through objects
		    // that C# pushes to it.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			
            
			
            
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // Lua cannot create a pane; calling the class table as a constructor raises this
            // error.
            return LuaAPI.luaL_error(L, "game.ui.ItemPane_Dll does not have a constructor!");
        }
        
		
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetList(RealStatePtr L)
        {
            try {
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			    // Argument 1 is taken as the pane. A call written with a dot instead of a colon
			    // leaves something else there, so the cast or the call throws, and the catch
			    // reports that as a Lua error.
			    game.ui.ItemPane_Dll gen_to_be_invoked = (game.ui.ItemPane_Dll)translator.FastGetCSObj(L, 1);
            
            
            
                    LuaTable _list = (LuaTable)translator.GetObject(L, 2, typeof(LuaTable));
                    
                    gen_to_be_invoked.SetList( _list );
                    
                    
                    
                    return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetInstantiatePrefabs(RealStatePtr L)
        {
            try {
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			    game.ui.ItemPane_Dll gen_to_be_invoked = (game.ui.ItemPane_Dll)translator.FastGetCSObj(L, 1);
            
            
                
                
                    
                    UnityEngine.GameObject[] __gen_ret = gen_to_be_invoked.GetInstantiatePrefabs(  );
                    // Push hands the whole array to Lua as a single value, hence the return of 1.
                    translator.Push(L, __gen_ret);
                    
                    
                    
                    return 1;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddListener(RealStatePtr L)
        {
            try {
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			    game.ui.ItemPane_Dll gen_to_be_invoked = (game.ui.ItemPane_Dll)translator.FastGetCSObj(L, 1);
            
            
            
            
            
                // The count includes self, so 2 means exactly one listener argument. Any other
                // count skips every branch and ends in the invalid-arguments error.
                int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // Branches are tried in this order and the first match wins. A value that passes
                // more than one test therefore always reaches the earlier overload, and reordering
                // the branches changes which AddListener runs.
                if(__gen_param_count == 2&& translator.Assignable<System.Action<string,game.ui.ListEvent>>(L, 2)) 
                {
                    System.Action<string,game.ui.ListEvent> _action = translator.GetDelegate<System.Action<string,game.ui.ListEvent>>(L, 2);
                    
                    gen_to_be_invoked.AddListener( _action );
                    
                    
                    
                    return 0;
                }
                // A nil or a raw Lua function reaches this branch only after the two-parameter
                // delegate test has failed. It is wrapped as a LuaFunction and passed to the
                // AddListener overload reached through the game.ui.ItemPaneCore cast.
                if(__gen_param_count == 2&& (LuaAPI.lua_isnil(L, 2) || LuaTypes.LUA_TFUNCTION == LuaAPI.lua_type(L, 2))) 
                {
                    LuaFunction _action = (LuaFunction)translator.GetObject(L, 2, typeof(LuaFunction));
                    
                    ((game.ui.ItemPaneCore)gen_to_be_invoked).AddListener( _action );
                    
                    
                    
                    return 0;
                }
                // Last resort: a value convertible to a one-string delegate, again handled through
                // ItemPaneCore.
                if(__gen_param_count == 2&& translator.Assignable<System.Action<string>>(L, 2)) 
                {
                    System.Action<string> _action = translator.GetDelegate<System.Action<string>>(L, 2);
                    
                    ((game.ui.ItemPaneCore)gen_to_be_invoked).AddListener( _action );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached only when no branch matched, for example pane:AddListener(5) or a call that
            // passes two listeners.
            return LuaAPI.luaL_error(L, "invalid arguments to game.ui.ItemPane_Dll.AddListener!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RemoveListener(RealStatePtr L)
        {
            try {
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			    game.ui.ItemPane_Dll gen_to_be_invoked = (game.ui.ItemPane_Dll)translator.FastGetCSObj(L, 1);
            
            
            
            
            
                int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // The tests mirror AddListener in the same order. A given kind of value therefore
                // goes to the RemoveListener overload that matches the AddListener overload the
                // same kind of value would have used.
                if(__gen_param_count == 2&& translator.Assignable<System.Action<string,game.ui.ListEvent>>(L, 2)) 
                {
                    System.Action<string,game.ui.ListEvent> _action = translator.GetDelegate<System.Action<string,game.ui.ListEvent>>(L, 2);
                    
                    gen_to_be_invoked.RemoveListener( _action );
                    
                    
                    
                    return 0;
                }
                if(__gen_param_count == 2&& (LuaAPI.lua_isnil(L, 2) || LuaTypes.LUA_TFUNCTION == LuaAPI.lua_type(L, 2))) 
                {
                    LuaFunction _action = (LuaFunction)translator.GetObject(L, 2, typeof(LuaFunction));
                    
                    ((game.ui.ItemPaneCore)gen_to_be_invoked).RemoveListener( _action );
                    
                    
                    
                    return 0;
                }
                if(__gen_param_count == 2&& translator.Assignable<System.Action<string>>(L, 2)) 
                {
                    System.Action<string> _action = translator.GetDelegate<System.Action<string>>(L, 2);
                    
                    ((game.ui.ItemPaneCore)gen_to_be_invoked).RemoveListener( _action );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to game.ui.ItemPane_Dll.RemoveListener!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RemoveAllListeners(RealStatePtr L)
        {
            try {
                WrapPusher translator = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
			    game.ui.ItemPane_Dll gen_to_be_invoked = (game.ui.ItemPane_Dll)translator.FastGetCSObj(L, 1);
            
            
                
                ((game.ui.ItemPaneCore)gen_to_be_invoked).RemoveAllListeners(  );
                
                
                
                return 0;
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
		
		
		
		
    }
}
