/*
 * Exposes the static members of game.manager.EntityManager to Lua through xLua. __Register fills
 * the class table with seven static method bridges, one event accessor, getters for four static
 * fields and setters for three of them. Each bridge reads its arguments from the Lua stack by
 * position, calls the C# member and pushes the results back. Out parameters become extra Lua
 * return values after the boolean. Inside each bridge's try block, a C# exception is raised again
 * as a Lua error carrying the exception text. No instance members are registered, and calling the
 * type as a constructor raises a Lua error.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

using System;
using XLua;
using System.Collections.Generic;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class gamemanagerEntityManagerWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(game.manager.EntityManager);
			// The zero counts and the null arguments to EndObjectRegister give EntityManager
			// instances no Lua-visible members.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // The getter count 4 and setter count 3 match the registrations below. everyOne has a
		    // getter but no setter, so Lua can read it but not assign it.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 9, 4, 3);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "CallClear", _m_CallClear_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "TryFindNpcByTypeId", _m_TryFindNpcByTypeId_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "TryFind", _m_TryFind_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "TryGetTeleport", _m_TryGetTeleport_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "FindTeleport", _m_FindTeleport_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "DisposeAllEntities", _m_DisposeAllEntities_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetStatusInfo", _m_GetStatusInfo_xlua_st_);
			// The event is registered as an ordinary class function. Lua subscribes by calling
			// ClearCallback with "+" or "-" and a function, and _e_ClearCallback handles both
			// forms.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "ClearCallback", _e_ClearCallback);
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "entityUnderMouse", _g_get_entityUnderMouse);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "everyOne", _g_get_everyOne);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "onLateUpdate", _g_get_onLateUpdate);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "onBeforeUpdate", _g_get_onBeforeUpdate);
            
			Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "entityUnderMouse", _s_set_entityUnderMouse);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "onLateUpdate", _s_set_onLateUpdate);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "onBeforeUpdate", _s_set_onBeforeUpdate);
            
			Utils.EndClassRegister(type, L, translator);
        }
        
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			// This constructor slot always errors, so Lua reaches EntityManager only through the
			// static members registered above.
			return LuaAPI.luaL_error(L, "game.manager.EntityManager does not have a constructor!");
        }
		
            
        /// <summary>
        /// Takes no Lua arguments and returns 0, so Lua receives no values from CallClear.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CallClear_xlua_st_(RealStatePtr L)
        {
            try {
            
                game.manager.EntityManager.CallClear(  );
                
                
                
                return 0;
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_TryFindNpcByTypeId_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // The template id is read as a 32-bit integer from argument 1.
                    int _templateId = LuaAPI.xlua_tointeger(L, 1);
                    game.ai.entity.IModelEntity _entity;
                    
                    // The out parameter has no value before the call. The method assigns _entity,
                    // and the bridge then forwards it.
                    bool gen_ret = game.manager.EntityManager.TryFindNpcByTypeId( _templateId, out _entity );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    // The entity is pushed whatever the boolean, so Lua writes `local found,
                    // entity = TryFindNpcByTypeId(id)`. PushAny chooses the Lua representation
                    // from the object's runtime type, not from the IModelEntity interface.
                    translator.PushAny(L, _entity);
                        
                    
                    
                    // Two results: the boolean first, then the out entity.
                    return 2;
                }
                
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_TryFind_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // Unlike TryFindNpcByTypeId, the id here is read as a 64-bit integer, so large
                    // entity ids keep all their bits.
                    long _id = LuaAPI.lua_toint64(L, 1);
                    game.ai.entity.IModelEntity _entity;
                    
                    bool gen_ret = game.manager.EntityManager.TryFind( _id, out _entity );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    translator.PushAny(L, _entity);
                        
                    
                    
                    return 2;
                }
                
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_TryGetTeleport_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    // The translator converts argument 1 to IModelEntity. The Lua value must be a
                    // C# object that implements that interface.
                    game.ai.entity.IModelEntity _entity = (game.ai.entity.IModelEntity)translator.GetObject(L, 1, typeof(game.ai.entity.IModelEntity));
                    game.mono.mono.Teleport_Dll _teleport;
                    
                    bool gen_ret = game.manager.EntityManager.TryGetTeleport( _entity, out _teleport );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    // The out teleport is pushed with Push, which is typed by Teleport_Dll, after
                    // the boolean. Lua gets `ok, teleport`.
                    translator.Push(L, _teleport);
                        
                    
                    
                    return 2;
                }
                
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_FindTeleport_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                
                {
                    game.ai.entity.IModelEntity _entity = (game.ai.entity.IModelEntity)translator.GetObject(L, 1, typeof(game.ai.entity.IModelEntity));
                    // Argument 2 is an int passed straight through as emptyWeight. The bridge
                    // applies no range check.
                    int _emptyWeight = LuaAPI.xlua_tointeger(L, 2);
                    // The translator converts argument 3 to IList<Teleport_Dll>. That list is the
                    // method's only way to hand teleports back, because the bridge returns just
                    // the boolean.
                    System.Collections.Generic.IList<game.mono.mono.Teleport_Dll> _buffer = (System.Collections.Generic.IList<game.mono.mono.Teleport_Dll>)translator.GetObject(L, 3, typeof(System.Collections.Generic.IList<game.mono.mono.Teleport_Dll>));
                    
                    bool gen_ret = game.manager.EntityManager.FindTeleport( _entity, _emptyWeight, _buffer );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                        
                    
                    
                    // Only the boolean is returned. Any teleports must be read from the buffer
                    // argument.
                    return 1;
                }
                
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        /// <summary>
        /// Takes no arguments and pushes nothing.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_DisposeAllEntities_xlua_st_(RealStatePtr L)
        {
            try {
            
                game.manager.EntityManager.DisposeAllEntities(  );
                
                
                
                return 0;
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetStatusInfo_xlua_st_(RealStatePtr L)
        {
            try {
            
                
                {
                    
                    // The string result is pushed as a Lua string, giving one return value.
                    string gen_ret = game.manager.EntityManager.GetStatusInfo(  );
                    LuaAPI.lua_pushstring(L, gen_ret);
                        
                    
                    
                    return 1;
                }
                
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
		
        
		
        
        /// <summary>
        /// Static getter registered under CLS_GETTER_IDX. It pushes the current field value with
        /// PushAny, so Lua sees the runtime type of the entity.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_entityUnderMouse(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.PushAny(L, game.manager.EntityManager.entityUnderMouse);
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes the everyOne field with PushAny. This is a read-only view from Lua, because no
        /// setter is registered for it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_everyOne(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.PushAny(L, game.manager.EntityManager.everyOne);
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes the current onLateUpdate delegate with Push, so Lua receives the delegate object
        /// as stored in the field.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_onLateUpdate(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, game.manager.EntityManager.onLateUpdate);
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_onBeforeUpdate(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, game.manager.EntityManager.onBeforeUpdate);
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// Static setter. The new value is at stack index 1, and the translator converts it to
        /// IModelEntity before assigning it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_entityUnderMouse(RealStatePtr L)
         {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				
				game.manager.EntityManager.entityUnderMouse = (game.ai.entity.IModelEntity)translator.GetObject(L, 1, typeof(game.ai.entity.IModelEntity));
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_onLateUpdate(RealStatePtr L)
         {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				
				// GetDelegate wraps the Lua function at index 1 as an OnPostUpdate delegate. The
				// assignment replaces any handler already in the field rather than adding to it.
				game.manager.EntityManager.onLateUpdate = translator.GetDelegate<game.manager.EntityManager.OnPostUpdate>(L, 1);
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_onBeforeUpdate(RealStatePtr L)
         {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				
				// Uses the same OnPostUpdate delegate type as onLateUpdate. Assigning from Lua
				// replaces the previous onBeforeUpdate handler.
				game.manager.EntityManager.onBeforeUpdate = translator.GetDelegate<game.manager.EntityManager.OnPostUpdate>(L, 1);
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// Event accessor. Argument 1 is the operation string and argument 2 is the handler. For
        /// example, ClearCallback("+", f) subscribes f and ClearCallback("-", f) unsubscribes it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _e_ClearCallback(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int gen_param_count = LuaAPI.lua_gettop(L);
                // The handler is converted before the operation is checked. A missing or
                // non-convertible argument 2 therefore fails with the "#2 need" error even when
                // argument 1 is also wrong.
                game.manager.EntityManager.ClearAction gen_value = translator.GetDelegate<game.manager.EntityManager.ClearAction>(L, 2);
                if (gen_value == null) {
                    return LuaAPI.luaL_error(L, "#2 need game.manager.EntityManager.ClearAction!");
                }
            
                // Both branches require exactly two arguments. A call with extra arguments, or
                // with an operation other than "+" or "-", falls through to the invalid-arguments
                // error.
                if(gen_param_count == 2&& LuaAPI.xlua_is_eq_str(L, 1, "+"))
                {
                    game.manager.EntityManager.ClearCallback += gen_value;
                    
                    return 0;
                }
                if(gen_param_count == 2&& LuaAPI.xlua_is_eq_str(L, 1, "-"))
                {
                    game.manager.EntityManager.ClearCallback -= gen_value;
                    
                    return 0;
                }
            } catch(System.Exception e) {
            	return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached when no branch matched. For example, ClearCallback("*", f) ends here.
            return LuaAPI.luaL_error(L, "invalid arguments to game.manager.EntityManager.ClearCallback!");
        }
        
		
		
		
		
    }
}
