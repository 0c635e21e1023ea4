/*
 * Exposes three game.ui component types to Lua through xLua. Each wrapper class's __Register
 * builds the Lua-side type tables: it names every instance method, field getter and field setter,
 * points each name at a static callback, and installs a constructor that only raises an error.
 * When a script calls one of these names, the callback looks up the WrapPusher bound to the Lua
 * state and takes the target object from stack slot 1. It then converts the remaining slots to C#
 * values, calls the member and returns how many results it pushed. C# exceptions are caught and
 * raised in Lua as errors carrying the exception text, and the two ChangeRenderer entry points
 * choose an overload by argument count and Lua type.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua.LuaDLL;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    /// <summary>
    /// Binds game.ui.RTSpace_Dll: eight methods, readable modelRoot, center, image, material and
    /// enviorment fields, and writable versions of all of them except modelRoot.
    /// </summary>
    public class gameuiRTSpace_DllWrap 
    {
        /// <summary>
        /// The Begin, RegisterFunc and End calls must stay in this order. RegisterFunc places each
        /// callback into the table selected by METHOD_IDX, GETTER_IDX or SETTER_IDX, which are
        /// stack positions of the tables BeginObjectRegister created, and EndObjectRegister then
        /// consumes those tables.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            // The translator found for this Lua state serves both as the WrapPusher and, through
            // the cast below, as the XLua.ObjectTranslator that the Utils registration calls take.
            WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            XLua.ObjectTranslator translator = (XLua.ObjectTranslator)wrapPusher;
            System.Type type = typeof(game.ui.RTSpace_Dll);
            // The trailing 0, 8, 5, 4 are the metamethod, method, getter and setter counts. They
            // match the registrations that follow, so adding or removing a member means adjusting
            // the matching count.
            Utils.BeginObjectRegister(type, L, translator, 0, 8, 5, 4);
        
		    // Each name is the key scripts use after a colon, e.g. obj:PlaySkill(3) reaches
		    // _m_PlaySkill with obj in slot 1 and 3 in slot 2.
		    Utils.RegisterFunc(L, Utils.METHOD_IDX, "ChangeRendererAt", _m_ChangeRendererAt);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ChangeRenderer", _m_ChangeRenderer);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "PlaySkill", _m_PlaySkill);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "PlaySkillAt", _m_PlaySkillAt);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetFx", _m_SetFx);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetFxAt", _m_SetFxAt);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetSkillListenerAt", _m_SetSkillListenerAt);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetEnableAt", _m_SetEnableAt);
            // Getter names are read like fields, e.g. local r = obj.modelRoot runs
            // _g_get_modelRoot.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "modelRoot", _g_get_modelRoot);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "center", _g_get_center);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "image", _g_get_image);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "material", _g_get_material);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "enviorment", _g_get_enviorment);
            
			// modelRoot gets no setter entry here, so scripts can read it but not assign it.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "center", _s_set_center);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "image", _s_set_image);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "material", _s_set_material);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "enviorment", _s_set_enviorment);
            
			// Closes the instance tables; the nulls add no extra indexing handlers beyond the
			// names registered above.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            // Registers the static side with __CreateInstance as its call handler. Nothing is
            // registered before EndClassRegister, so the type exposes no static members to Lua.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
			
			Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Runs when Lua calls the type itself, e.g. game.ui.RTSpace_Dll(). It only raises a Lua
        /// error, so instances reach Lua by being pushed from C#.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaDLL.Lua.luaL_error(L, "game.ui.RTSpace_Dll does not have a constructor!");
        }
        
        
        /// <summary>
        /// Chooses a ChangeRendererAt overload from the Lua arguments. gen_param_count includes the
        /// object in slot 1, so obj:ChangeRendererAt(0, slots) gives 3; slot 2 must be a Lua number
        /// and slot 3 decides the overload.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ChangeRendererAt(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                // FastGetCSObj takes the target from slot 1, so the method must be called with
                // colon syntax (obj:Method) for the object to land there.
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                // The RenderSlot[] overload is tried first. A third argument that fails the array
                // check but is nil or a table falls to the LuaTable overload below. A numeric
                // index passed as a string fails the LUA_TNUMBER test, so neither branch is taken.
                if(gen_param_count == 3&& (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER) && wrapPusher.Assignable<game.ai.entity.avatar.RenderSlot[]>(L, 3))
                {
                    int _idx = LuaAPI.xlua_tointeger(L, 2);
                    game.ai.entity.avatar.RenderSlot[] _rendererDescriptors = (game.ai.entity.avatar.RenderSlot[])wrapPusher.GetObject(L, 3, typeof(game.ai.entity.avatar.RenderSlot[]));
                    
                    gen_to_be_invoked.ChangeRendererAt( _idx, _rendererDescriptors );
                    
                    
                    
                    return 0;
                }
                if(gen_param_count == 3&& (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNUMBER) && (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TTABLE))
                {
                    int _idx = LuaAPI.xlua_tointeger(L, 2);
                    LuaTable _tableResources = (LuaTable)wrapPusher.GetObject(L, 3, typeof(LuaTable));
                    
                    gen_to_be_invoked.ChangeRendererAt( _idx, _tableResources );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                // Concatenation uses the exception's ToString, so the Lua error text carries the
                // C# exception type, message and stack trace.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when no branch matched, e.g. obj:ChangeRendererAt(0) with one argument
            // or a string index; it is separate from the exception handler above.
            return LuaAPI.luaL_error(L, "invalid arguments to game.ui.RTSpace_Dll.ChangeRendererAt!");
            
        }
        
        /// <summary>
        /// Makes the same overload choice as ChangeRendererAt without the index: exactly two stack
        /// slots, the array form first, then nil or a table as a LuaTable.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ChangeRenderer(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 2&& wrapPusher.Assignable<game.ai.entity.avatar.RenderSlot[]>(L, 2))
                {
                    game.ai.entity.avatar.RenderSlot[] renderers = (game.ai.entity.avatar.RenderSlot[])wrapPusher.GetObject(L, 2, typeof(game.ai.entity.avatar.RenderSlot[]));
                    
                    gen_to_be_invoked.ChangeRenderer( renderers );
                    
                    
                    
                    return 0;
                }
                // The LuaTable overload also admits nil, passing on whatever GetObject makes of
                // it.
                if(gen_param_count == 2&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TTABLE))
                {
                    LuaTable tableResources = (LuaTable)wrapPusher.GetObject(L, 2, typeof(LuaTable));
                    
                    gen_to_be_invoked.ChangeRenderer( tableResources );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when the count is not 2 or slot 2 is neither convertible to the array nor
            // nil or a table.
            return LuaAPI.luaL_error(L, "invalid arguments to game.ui.RTSpace_Dll.ChangeRenderer!");
            
        }
        
        /// <summary>
        /// Unlike the ChangeRenderer wrappers, this method and the ones after it check neither the
        /// argument count nor the Lua types. Each slot is converted directly, and whatever
        /// xlua_tointeger yields for a missing or non-number value is passed on.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PlaySkill(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
            
            
                {
                    int _idSkill = LuaAPI.xlua_tointeger(L, 2);
                    
                    gen_to_be_invoked.PlaySkill( _idSkill );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// obj:PlaySkillAt(1, 20) reads 1 from slot 2 as _idx and 20 from slot 3 as _idSkill, so
        /// the Lua argument order must match this order.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PlaySkillAt(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
            
            
                {
                    int _idx = LuaAPI.xlua_tointeger(L, 2);
                    int _idSkill = LuaAPI.xlua_tointeger(L, 3);
                    
                    gen_to_be_invoked.PlaySkillAt( _idx, _idSkill );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Slot 2 is the slot id and slot 3 the prefab, and both are read without a type check.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetFx(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
            
            
                {
                    int _idSlot = LuaAPI.xlua_tointeger(L, 2);
                    // lua_tostring converts slot 3 without checking that it holds a string.
                    string _prefab = LuaAPI.lua_tostring(L, 3);
                    
                    gen_to_be_invoked.SetFx( _idSlot, _prefab );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Takes three arguments in slots 2 to 4: renderer index, then slot id, then prefab string,
        /// e.g. obj:SetFxAt(0, 2, name).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetFxAt(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
            
            
                {
                    int _rendererIndex = LuaAPI.xlua_tointeger(L, 2);
                    int _idSlot = LuaAPI.xlua_tointeger(L, 3);
                    string _prefab = LuaAPI.lua_tostring(L, 4);
                    
                    gen_to_be_invoked.SetFxAt( _rendererIndex, _idSlot, _prefab );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Takes an index from slot 2 and a listener object from slot 3.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetSkillListenerAt(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
            
            
                {
                    int _renderIndex = LuaAPI.xlua_tointeger(L, 2);
                    // If GetObject yields an object that is not an ISpaceSkillListener, the cast
                    // throws and the catch turns it into a Lua error before SetSkillListenerAt
                    // runs.
                    game.ui.ISpaceSkillListener _listener = (game.ui.ISpaceSkillListener)wrapPusher.GetObject(L, 3, typeof(game.ui.ISpaceSkillListener));
                    
                    gen_to_be_invoked.SetSkillListenerAt( _renderIndex, _listener );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Passes a single index from slot 2 to SetEnableAt, unchecked like the other integer
        /// arguments.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetEnableAt(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
            
            
                {
                    int idx = LuaAPI.xlua_tointeger(L, 2);
                    
                    gen_to_be_invoked.SetEnableAt( idx );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        /// <summary>
        /// Getters take the object from slot 1, push the field's current value and report one
        /// result.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_modelRoot(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                wrapPusher.Push(L, gen_to_be_invoked.modelRoot);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Returning 1 tells Lua that one value, the pushed field, is on the stack; the error
            // path leaves through luaL_error instead.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_center(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                // center is a UnityEngine.Vector2, so it goes through the dedicated Vector2 push
                // rather than the general Push used by the other getters.
                wrapPusher.PushUnityEngineVector2(L, gen_to_be_invoked.center);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_image(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                wrapPusher.Push(L, gen_to_be_invoked.image);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_material(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                wrapPusher.Push(L, gen_to_be_invoked.material);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_enviorment(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                wrapPusher.Push(L, gen_to_be_invoked.enviorment);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// Setters read the new value from slot 2, so obj.center = v places obj in slot 1 and v in
        /// slot 2. They push nothing and return 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_center(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                // Get fills gen_value from slot 2 through the out parameter, and only after that
                // conversion is the field assigned.
                UnityEngine.Vector2 gen_value;wrapPusher.Get(L, 2, out gen_value);
				gen_to_be_invoked.center = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_image(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                // When slot 2 holds an object of another type the cast throws before the
                // assignment, so the field keeps its old value and the catch reports a Lua error.
                gen_to_be_invoked.image = (UnityEngine.UI.Image)wrapPusher.GetObject(L, 2, typeof(UnityEngine.UI.Image));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_material(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                // Same conversion pattern as image, with UnityEngine.Material as the target type.
                gen_to_be_invoked.material = (UnityEngine.Material)wrapPusher.GetObject(L, 2, typeof(UnityEngine.Material));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_enviorment(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.RTSpace_Dll gen_to_be_invoked = (game.ui.RTSpace_Dll)wrapPusher.FastGetCSObj(L, 1);
                // Same pattern as image and material: the value from slot 2 must cast to
                // UnityEngine.GameObject.
                gen_to_be_invoked.enviorment = (UnityEngine.GameObject)wrapPusher.GetObject(L, 2, typeof(UnityEngine.GameObject));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
    }
    /// <summary>
    /// Binds game.ui.skill.SkillControl_Dll with no methods, only read and write access to its
    /// joystick and presser fields.
    /// </summary>
    public class gameuiskillSkillControl_DllWrap 
    {
        public static void __Register(System.IntPtr L)
        {
            WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            XLua.ObjectTranslator translator = (XLua.ObjectTranslator)wrapPusher;
            System.Type type = typeof(game.ui.skill.SkillControl_Dll);
            // Counts 0, 0, 2, 2 mean no metamethods, no methods, two getters and two setters,
            // matching the registrations below.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 2, 2);
        
		    
			
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "joystick", _g_get_joystick);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "presser", _g_get_presser);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "joystick", _s_set_joystick);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "presser", _s_set_presser);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
			
			Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// As with RTSpace_Dll, calling the type from Lua only raises an error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaDLL.Lua.luaL_error(L, "game.ui.skill.SkillControl_Dll does not have a constructor!");
        }
        
        
        
        
        
        
        /// <summary>
        /// Pushes the joystick field from the object in slot 1 as the single result.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_joystick(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.skill.SkillControl_Dll gen_to_be_invoked = (game.ui.skill.SkillControl_Dll)wrapPusher.FastGetCSObj(L, 1);
                wrapPusher.Push(L, gen_to_be_invoked.joystick);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_presser(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.skill.SkillControl_Dll gen_to_be_invoked = (game.ui.skill.SkillControl_Dll)wrapPusher.FastGetCSObj(L, 1);
                wrapPusher.Push(L, gen_to_be_invoked.presser);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_joystick(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.skill.SkillControl_Dll gen_to_be_invoked = (game.ui.skill.SkillControl_Dll)wrapPusher.FastGetCSObj(L, 1);
                // joystick takes a SkillTriggerJoystick_Dll and presser below takes a
                // SkillTriggerNormal_Dll; passing one type to the other field fails its cast and
                // becomes a Lua error.
                gen_to_be_invoked.joystick = (game.ui.skill.SkillTriggerJoystick_Dll)wrapPusher.GetObject(L, 2, typeof(game.ui.skill.SkillTriggerJoystick_Dll));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_presser(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.skill.SkillControl_Dll gen_to_be_invoked = (game.ui.skill.SkillControl_Dll)wrapPusher.FastGetCSObj(L, 1);
                gen_to_be_invoked.presser = (game.ui.skill.SkillTriggerNormal_Dll)wrapPusher.GetObject(L, 2, typeof(game.ui.skill.SkillTriggerNormal_Dll));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
    }
    /// <summary>
    /// Binds game.ui.AudioIndexer_Dll with a single instance method, Play, and no fields.
    /// </summary>
    public class gameuiAudioIndexer_DllWrap 
    {
        public static void __Register(System.IntPtr L)
        {
            WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
            XLua.ObjectTranslator translator = (XLua.ObjectTranslator)wrapPusher;
            System.Type type = typeof(game.ui.AudioIndexer_Dll);
            // Counts 0, 1, 0, 0 mean one method and no getters or setters, matching the single
            // Play registration.
            Utils.BeginObjectRegister(type, L, translator, 0, 1, 0, 0);
        
		    Utils.RegisterFunc(L, Utils.METHOD_IDX, "Play", _m_Play);
            
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
			
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            return LuaDLL.Lua.luaL_error(L, "game.ui.AudioIndexer_Dll does not have a constructor!");
        }
        
        
        /// <summary>
        /// obj:Play(5) reads 5 from slot 2 and passes it to Play; like the other unchecked
        /// wrappers, the argument is neither counted nor type-tested.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Play(RealStatePtr L)
        {
            try {
                WrapPusher wrapPusher = ObjectTranslatorPool.Instance.Find(L) as WrapPusher;
                game.ui.AudioIndexer_Dll gen_to_be_invoked = (game.ui.AudioIndexer_Dll)wrapPusher.FastGetCSObj(L, 1);
            
            
                {
                    int id = LuaAPI.xlua_tointeger(L, 2);
                    
                    gen_to_be_invoked.Play( id );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                // An exception from Play or from resolving the object surfaces in Lua with the C#
                // exception text.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
		
		
		
		
    }
}
