/*
 * Moves a fixed set of value types between C# and Lua without boxing them. Each value is stored as
 * raw bytes inside a Lua userdata tagged with a type id. For each type, a push method allocates a
 * userdata of a set byte size and packs the value into it. A Get overload reads the value back
 * from a userdata, from a table or through a registered caster, and an update method rewrites the
 * bytes of an existing userdata in place. Type ids and, for the int-backed types, a
 * registry-anchored cache table are fetched on first push and kept in per-instance fields that Get
 * and update then check against. A nested initialiser's Init registers these methods, plus two
 * table-reading casters, with any WrapPusher translator it is handed.
 */
using System;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    /// <summary>
    /// Subclass of ObjectTranslator, so the per-type methods can reach its getTypeId, objectCasters
    /// and FastGetCSObj members directly, and Init can recognise an instance of it by an as-cast on
    /// the translator it receives. All per-type state lives in instance fields, so each instance
    /// resolves its own type ids and cache references against the Lua stack it is used with.
    /// </summary>
    public sealed class WrapPusher : XLua.ObjectTranslator
    {
        /// <summary>
        /// Passes both arguments to the base unchanged and does no work of its own. Every _TypeID
        /// and _EnumRef field starts at -1 from its initialiser, so a new instance has resolved
        /// nothing yet; each type's push method fills its fields the first time that type is pushed
        /// through this instance.
        /// </summary>
        public WrapPusher(LuaEnv luaenv, System.IntPtr L) : base(luaenv, L)
        {
        }

        /// <summary>
        /// Declared so that the statics below, and with them the IniterAdder, are set up when the
        /// first WrapPusher is created (.NET runs field initialisers of a class without one only on
        /// a first static field access, which nothing makes).
        /// </summary>
        static WrapPusher()
        {
        }
        
        //pure.utils.tween.EaseType
        int pureutilstweenEaseType_TypeID = -1;
        /// <summary>
        /// Registry reference to the table that caches one userdata per EaseType int value. It is
        /// -1 until the first push, and it is only set inside the branch that first sets the type
        /// id, so both fields are resolved together and neither is looked up again afterwards.
        /// </summary>
        int pureutilstweenEaseType_EnumRef = -1;
        
        /// <summary>
        /// Exists only for its static constructor. Creating the single instance held in
        /// s_IniterAdderpureutilstweenEaseType_dumb_obj runs that constructor, which hands Init to
        /// LuaEnv.AddIniter. Although it is named after EaseType, its Init registers every type
        /// this class handles.
        /// </summary>
        class IniterAdderpureutilstweenEaseType
        {
            /// <summary>
            /// A static constructor runs at most once per application domain, so the AddIniter call
            /// below happens once however many WrapPusher instances are later created.
            /// </summary>
            static IniterAdderpureutilstweenEaseType()
            {
                // Passes the static Init as a delegate. No instance state of this nested class is
                // involved, so the object that triggered this constructor is never used again.
                XLua.LuaEnv.AddIniter( Init );
            }
            
            /// <summary>
            /// Receives a LuaEnv and its translator, and registers this class's push, Get and
            /// update methods with the translator. Every delegate built below is bound to that one
            /// WrapPusher instance, so each instance keeps its own cached type ids and cache
            /// references.
            /// </summary>
            static void Init(XLua.LuaEnv luaenv, ObjectTranslator translator)
            {
                // The as-cast yields null instead of throwing when the translator is some other
                // ObjectTranslator type, and the next line turns that into a silent skip with
                // nothing registered.
                var pusher = translator as WrapPusher;
                if(pusher == null) return;
                // Each call pairs a type argument with three delegates bound to this pusher: push,
                // Get and update. pusher.Get is a method group, so C# picks the Get overload whose
                // out parameter matches the type argument. Removing or retyping one of those
                // overloads makes the matching call here fail to compile.
                pusher.RegisterPushAndGetAndUpdate<pure.utils.tween.EaseType>(
                    pusher.PushpureutilstweenEaseType, pusher.Get, pusher.UpdatepureutilstweenEaseType);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.utils.tween.TweenParamater>(
                    pusher.PushpureutilstweenTweenParamater, pusher.Get, pusher.UpdatepureutilstweenTweenParamater);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.utils.tween.TweenGroupMode>(
                    pusher.PushpureutilstweenTweenGroupMode, pusher.Get, pusher.UpdatepureutilstweenTweenGroupMode);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.utils.tween.TweenState>(
                    pusher.PushpureutilstweenTweenState, pusher.Get, pusher.UpdatepureutilstweenTweenState);
                
                
                // HashCode is registered like the others, but its push packs the whole value
                // through PackUnpack into 16 bytes. It has no per-value cache, so unlike the
                // int-backed types every push allocates a new userdata.
                pusher.RegisterPushAndGetAndUpdate<pure.utils.mathTools.HashCode>(
                    pusher.PushpureutilsmathToolsHashCode, pusher.Get, pusher.UpdatepureutilsmathToolsHashCode);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.utils.input.ButtonStatus>(
                    pusher.PushpureutilsinputButtonStatus, pusher.Get, pusher.UpdatepureutilsinputButtonStatus);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.ui.MovieEvent>(
                    pusher.PushpureuiMovieEvent, pusher.Get, pusher.UpdatepureuiMovieEvent);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.ui.UITweenParameter>(
                    pusher.PushpureuiUITweenParameter, pusher.Get, pusher.UpdatepureuiUITweenParameter);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.ui.PRepeatImage_Dll.Direction>(
                    pusher.PushpureuiPRepeatImage_DllDirection, pusher.Get, pusher.UpdatepureuiPRepeatImage_DllDirection);
                
                
                // Vector2 through Ray2D are packed whole through PackUnpack, like HashCode. Their
                // Get overloads also accept a Lua table, which the int-backed types' Get overloads
                // do not.
                pusher.RegisterPushAndGetAndUpdate<UnityEngine.Vector2>(
                    pusher.PushUnityEngineVector2, pusher.Get, pusher.UpdateUnityEngineVector2);
                
                
                pusher.RegisterPushAndGetAndUpdate<UnityEngine.Vector3>(
                    pusher.PushUnityEngineVector3, pusher.Get, pusher.UpdateUnityEngineVector3);
                
                
                pusher.RegisterPushAndGetAndUpdate<UnityEngine.Vector4>(
                    pusher.PushUnityEngineVector4, pusher.Get, pusher.UpdateUnityEngineVector4);
                
                
                pusher.RegisterPushAndGetAndUpdate<UnityEngine.Color>(
                    pusher.PushUnityEngineColor, pusher.Get, pusher.UpdateUnityEngineColor);
                
                
                pusher.RegisterPushAndGetAndUpdate<UnityEngine.Quaternion>(
                    pusher.PushUnityEngineQuaternion, pusher.Get, pusher.UpdateUnityEngineQuaternion);
                
                
                pusher.RegisterPushAndGetAndUpdate<UnityEngine.Ray>(
                    pusher.PushUnityEngineRay, pusher.Get, pusher.UpdateUnityEngineRay);
                
                
                pusher.RegisterPushAndGetAndUpdate<UnityEngine.Bounds>(
                    pusher.PushUnityEngineBounds, pusher.Get, pusher.UpdateUnityEngineBounds);
                
                
                pusher.RegisterPushAndGetAndUpdate<UnityEngine.Ray2D>(
                    pusher.PushUnityEngineRay2D, pusher.Get, pusher.UpdateUnityEngineRay2D);
                
                
                // From ScrollVO on, the registrations mix whole-value packed types with int-backed
                // ones, such as SceneSpecialMode and OperationCode here and the last four further
                // down. Which path a type takes is decided only by its own push method, not by its
                // place in this list.
                pusher.RegisterPushAndGetAndUpdate<game.ui.ScrollVO>(
                    pusher.PushgameuiScrollVO, pusher.Get, pusher.UpdategameuiScrollVO);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.mono.manager.SceneSpecialMode>(
                    pusher.PushgamemonomanagerSceneSpecialMode, pusher.Get, pusher.UpdategamemonomanagerSceneSpecialMode);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.mono.avatar.AvatarCondition>(
                    pusher.PushgamemonoavatarAvatarCondition, pusher.Get, pusher.UpdategamemonoavatarAvatarCondition);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.entity.OperationCode>(
                    pusher.PushgameaientityOperationCode, pusher.Get, pusher.UpdategameaientityOperationCode);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.entity.OperationVO>(
                    pusher.PushgameaientityOperationVO, pusher.Get, pusher.UpdategameaientityOperationVO);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.entity.avatar.RenderSlot>(
                    pusher.PushgameaientityavatarRenderSlot, pusher.Get, pusher.UpdategameaientityavatarRenderSlot);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.personality.NpcPropertyUnit>(
                    pusher.PushgameaipersonalityNpcPropertyUnit, pusher.Get, pusher.UpdategameaipersonalityNpcPropertyUnit);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.machine.vo.AnimVO>(
                    pusher.PushgameaimachinevoAnimVO, pusher.Get, pusher.UpdategameaimachinevoAnimVO);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.machine.vo.SkillCeoffModifier>(
                    pusher.PushgameaimachinevoSkillCeoffModifier, pusher.Get, pusher.UpdategameaimachinevoSkillCeoffModifier);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.machine.vo.SkillRetrieverInfo>(
                    pusher.PushgameaimachinevoSkillRetrieverInfo, pusher.Get, pusher.UpdategameaimachinevoSkillRetrieverInfo);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.machine.vo.FxBuffVO>(
                    pusher.PushgameaimachinevoFxBuffVO, pusher.Get, pusher.UpdategameaimachinevoFxBuffVO);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.machine.vo.ComboVO>(
                    pusher.PushgameaimachinevoComboVO, pusher.Get, pusher.UpdategameaimachinevoComboVO);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.machine.vo.FightResult>(
                    pusher.PushgameaimachinevoFightResult, pusher.Get, pusher.UpdategameaimachinevoFightResult);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_AIMode>(
                    pusher.PushgameaiclientAction_AIMode, pusher.Get, pusher.UpdategameaiclientAction_AIMode);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_Animation>(
                    pusher.PushgameaiclientAction_Animation, pusher.Get, pusher.UpdategameaiclientAction_Animation);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_AutoMode>(
                    pusher.PushgameaiclientAction_AutoMode, pusher.Get, pusher.UpdategameaiclientAction_AutoMode);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_BuffControl>(
                    pusher.PushgameaiclientAction_BuffControl, pusher.Get, pusher.UpdategameaiclientAction_BuffControl);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_BuffShow>(
                    pusher.PushgameaiclientAction_BuffShow, pusher.Get, pusher.UpdategameaiclientAction_BuffShow);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_BulletAdd>(
                    pusher.PushgameaiclientAction_BulletAdd, pusher.Get, pusher.UpdategameaiclientAction_BulletAdd);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_BulletTransform>(
                    pusher.PushgameaiclientAction_BulletTransform, pusher.Get, pusher.UpdategameaiclientAction_BulletTransform);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_BulletBind>(
                    pusher.PushgameaiclientAction_BulletBind, pusher.Get, pusher.UpdategameaiclientAction_BulletBind);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_IOLock>(
                    pusher.PushgameaiclientAction_IOLock, pusher.Get, pusher.UpdategameaiclientAction_IOLock);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_RemoveEntity>(
                    pusher.PushgameaiclientAction_RemoveEntity, pusher.Get, pusher.UpdategameaiclientAction_RemoveEntity);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_ShaderSlot>(
                    pusher.PushgameaiclientAction_ShaderSlot, pusher.Get, pusher.UpdategameaiclientAction_ShaderSlot);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_SkillLocate>(
                    pusher.PushgameaiclientAction_SkillLocate, pusher.Get, pusher.UpdategameaiclientAction_SkillLocate);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_SpeakBubble>(
                    pusher.PushgameaiclientAction_SpeakBubble, pusher.Get, pusher.UpdategameaiclientAction_SpeakBubble);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_SpeedMulti>(
                    pusher.PushgameaiclientAction_SpeedMulti, pusher.Get, pusher.UpdategameaiclientAction_SpeedMulti);
                
                
                pusher.RegisterPushAndGetAndUpdate<game.ai.client.Action_Transform>(
                    pusher.PushgameaiclientAction_Transform, pusher.Get, pusher.UpdategameaiclientAction_Transform);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.utils.tween.EasePathType>(
                    pusher.PushpureutilstweenEasePathType, pusher.Get, pusher.UpdatepureutilstweenEasePathType);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.utils.tween.TweenTargetMode>(
                    pusher.PushpureutilstweenTweenTargetMode, pusher.Get, pusher.UpdatepureutilstweenTweenTargetMode);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.utils.tween.TweenDirection>(
                    pusher.PushpureutilstweenTweenDirection, pusher.Get, pusher.UpdatepureutilstweenTweenDirection);
                
                
                pusher.RegisterPushAndGetAndUpdate<pure.ui.NumberField_Dll.NumberChangeMode>(
                    pusher.PushpureuiNumberField_DllNumberChangeMode, pusher.Get, pusher.UpdatepureuiNumberField_DllNumberChangeMode);
                
                
                // Only a Get is registered for SightData, through RegisterCaster, with no push or
                // update. A value of this type is read either as a C# object held in a userdata or
                // copied out of a Lua table, and is never packed into bytes by this class.
                pusher.RegisterCaster<game.mono.range.SightData>(
                    pusher.Get);
                
                
                // DamageCalc gets the same caster-only registration as SightData. Its Get copies
                // its fields from a table one name at a time, or takes a C# object from a
                // userdata.
                pusher.RegisterCaster<game.ai.machine.vo.DamageCalc>(
                    pusher.Get);
                
                
                
            }
        }
        
        /// <summary>
        /// Constructing this object is what runs the nested static constructor and so adds Init to
        /// the LuaEnv initialisers. The object itself carries no state and is only kept so that it
        /// has a static reference.
        /// </summary>
        static IniterAdderpureutilstweenEaseType s_IniterAdderpureutilstweenEaseType_dumb_obj = 
            new IniterAdderpureutilstweenEaseType();
        /// <summary>
        /// Read-only accessor for the same object. It only returns the stored instance and creates
        /// nothing, so reading it never adds Init a second time.
        /// </summary>
        static IniterAdderpureutilstweenEaseType IniterAdderpureutilstweenEaseType_dumb_obj 
        {
            get 
            {
                return s_IniterAdderpureutilstweenEaseType_dumb_obj;
            }
        }
        
        /// <summary>
        /// Pushes one EaseType onto the Lua stack as a 4-byte userdata holding the value's int,
        /// tagged with this type's id. Values are cached by their int, so pushing the same value
        /// twice leaves the same userdata both times, and Lua compares the two as one object.
        /// </summary>
        public void PushpureutilstweenEaseType(System.IntPtr L, pure.utils.tween.EaseType val)
        {
            // First push of this type on this instance. The type id and the cache table are
            // resolved here and stored for every later push, Get and update.
            if (pureutilstweenEaseType_TypeID == -1)
            {
                bool is_first;
                // The id returned here is stamped into every userdata this method creates. Get and
                // update later reject any userdata whose id differs from this stored number.
                pureutilstweenEaseType_TypeID = getTypeId(L, typeof(pure.utils.tween.EaseType), out is_first);
                // Only reached together with the first type-id lookup, so the cache reference is
                // fetched once per instance rather than on every push.
                if (pureutilstweenEaseType_EnumRef == -1)
                {
                    // Leaves a value for the type on the stack, which luaL_ref on the next line
                    // pops and anchors in the registry so it survives between calls.
                    Utils.LoadCSTable(L, typeof(pure.utils.tween.EaseType));
                    // luaL_ref pops the top value and returns an integer handle into the registry,
                    // so the stack is back to its height on entry and only the handle is kept.
                    pureutilstweenEaseType_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // Looks the value's int up in the cache. On a hit the result is 1, the cached userdata
            // is already on the stack, and nothing more is needed. For example, a second push of
            // the value whose int is 3 finds entry 3, which the first push stored.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureutilstweenEaseType_EnumRef) == 1)
            {
                return;
            }
            // Cache miss. This allocates a fresh 4-byte userdata, room for the one int, tagged
            // with the type id, and leaves it on top of the stack.
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureutilstweenEaseType_TypeID);
            // Writes the int at byte offset 0 of the new buffer. If Pack reports false, the method
            // throws with the value in the message, after the userdata has already been pushed.
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                // Reached only when packing fails. Nothing has been stored in the cache yet, so a
                // later push of the same value tries again from scratch.
                throw new Exception("pack fail fail for " + "pure.utils.tween.EaseType " + ",value=" + val.ToString());
            }
            // Stores the new userdata in the cache. For int 3 the stack goes from [ud] to [ud,
            // cache] after getref, then to [ud, cache, ud] after pushvalue(-2), and rawseti(-2, 3)
            // sets cache[3] = ud and pops, leaving [ud, cache].
            LuaAPI.lua_getref(L, pureutilstweenEaseType_EnumRef);
            // Index -2 is the userdata, one below the cache table just pushed. Copying it keeps
            // the original in place to be returned after the copy is consumed.
            LuaAPI.lua_pushvalue(L, -2);
            // Keyed by the int value widened to long, so the cache lookup above, which also uses
            // the int, finds this entry on the next push of the same value.
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            // Drops the cache table, so the method ends with exactly one new value, the userdata,
            // on the stack. That is the same net effect as the cache-hit return above.
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads an EaseType from stack slot index. A userdata must carry this type's id, and its
        /// first 4 bytes are unpacked as the int and cast. Any other Lua type, such as a number,
        /// goes to the generic caster registered for EaseType.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.utils.tween.EaseType val)
        {
            // Only a userdata takes the byte path. A table is not treated specially here, unlike
            // the Get overloads of the whole-value packed types, and falls to the caster.
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                // The id check stops a userdata of another type, whose first bytes would otherwise
                // be read as an int, from passing as an EaseType. It compares against the field
                // set by the push method, which is still -1 until that method has run on this
                // instance.
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenEaseType_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.EaseType");
                }
                // For a userdata that a push method here created, this address is the start of the
                // packed bytes, where offset 0 holds the int.
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                // Reads the 4 bytes at offset 0 into a plain int first, because the packer works
                // on int and the enum conversion happens afterwards.
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.utils.tween.EaseType");
                }
                // Converts the unpacked int to the type with no range check, so an int with no
                // named member still comes back as a value of the type.
                val = (pure.utils.tween.EaseType)__gen_tmp;
            }
            else
            {
                // Non-userdata path. The caster returns an object that the cast unboxes, so a null
                // result throws at this line instead of yielding a default value.
                val = (pure.utils.tween.EaseType)objectCasters.GetCaster(typeof(pure.utils.tween.EaseType))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Overwrites the int inside an existing EaseType userdata at stack slot index, changing
        /// its bytes in place. Nothing is pushed or popped, and no new userdata or cache entry is
        /// made.
        /// </summary>
        public void UpdatepureutilstweenEaseType(System.IntPtr L, int index, pure.utils.tween.EaseType val)
        {
            // The bytes can only be rewritten in place when there is a userdata buffer to write
            // into.
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                // Same id guard as Get, so the 4-byte write below cannot land in a userdata that
                // was allocated for some other type or size.
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenEaseType_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.EaseType");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                // Writes the new int at offset 0 of the existing buffer, the same layout the push
                // method created.
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.utils.tween.EaseType " + ",value=" + val.ToString());
                }
            }
            else
            {
                // A number, table or any other non-userdata cannot be updated in place. The thrown
                // message names the Lua type that was found.
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.utils.tween.TweenParamater
        int pureutilstweenTweenParamater_TypeID = -1;
        /// <summary>
        /// Registry handle of the per-value cache table for TweenParamater, -1 until the first push
        /// resolves it together with the type id.
        /// </summary>
        int pureutilstweenTweenParamater_EnumRef = -1;
        
        /// <summary>
        /// Pushes a TweenParamater as a 4-byte userdata holding its int. Pushing the same value
        /// again returns the cached userdata, so only the first push of each distinct int allocates
        /// anything.
        /// </summary>
        public void PushpureutilstweenTweenParamater(System.IntPtr L, pure.utils.tween.TweenParamater val)
        {
            if (pureutilstweenTweenParamater_TypeID == -1)
            {
                bool is_first;
                pureutilstweenTweenParamater_TypeID = getTypeId(L, typeof(pure.utils.tween.TweenParamater), out is_first);
                if (pureutilstweenTweenParamater_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.utils.tween.TweenParamater));
                    pureutilstweenTweenParamater_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // A hit leaves the cached userdata on the stack and returns. For a value whose int is
            // 0, the key looked up is 0, and the first push of that value is what stores it.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureutilstweenTweenParamater_EnumRef) == 1)
            {
                return;
            }
            // Miss path. A new 4-byte buffer is tagged with the id resolved above, so Get can
            // later tell it apart from the other packed types.
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureutilstweenTweenParamater_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.utils.tween.TweenParamater " + ",value=" + val.ToString());
            }
            // Caches the new userdata under its int and then pops the cache table, leaving only
            // the userdata. This gives the same stack result as a cache hit.
            LuaAPI.lua_getref(L, pureutilstweenTweenParamater_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a TweenParamater from slot index. A tagged userdata yields its 4-byte int, any
        /// other Lua value goes to the registered caster, and a userdata with a different type id
        /// throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.utils.tween.TweenParamater val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenParamater_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenParamater");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                // The stored int is read from offset 0 and then converted, matching how the push
                // method packed it.
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.utils.tween.TweenParamater");
                }
                val = (pure.utils.tween.TweenParamater)__gen_tmp;
            }
            else
            {
                // Fallback for numbers and other non-userdata values. A null caster result makes
                // the unboxing cast throw.
                val = (pure.utils.tween.TweenParamater)objectCasters.GetCaster(typeof(pure.utils.tween.TweenParamater))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Writes a new int into an existing TweenParamater userdata in place. It throws for a
        /// userdata of another type and for any non-userdata value.
        /// </summary>
        public void UpdatepureutilstweenTweenParamater(System.IntPtr L, int index, pure.utils.tween.TweenParamater val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenParamater_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenParamater");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.utils.tween.TweenParamater " + ",value=" + val.ToString());
                }
            }
            else
            {
                // Reached for every non-userdata, including a table or a plain number, because
                // only a userdata buffer can be rewritten.
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.utils.tween.TweenGroupMode
        int pureutilstweenTweenGroupMode_TypeID = -1;
        /// <summary>
        /// Registry handle of the TweenGroupMode cache table, resolved on first push in the same
        /// step as the type id.
        /// </summary>
        int pureutilstweenTweenGroupMode_EnumRef = -1;
        
        /// <summary>
        /// Pushes a TweenGroupMode as one cached 4-byte userdata per int value. Equal values pushed
        /// repeatedly share a single userdata, while different values each get their own entry in
        /// the cache table.
        /// </summary>
        public void PushpureutilstweenTweenGroupMode(System.IntPtr L, pure.utils.tween.TweenGroupMode val)
        {
            if (pureutilstweenTweenGroupMode_TypeID == -1)
            {
                bool is_first;
                pureutilstweenTweenGroupMode_TypeID = getTypeId(L, typeof(pure.utils.tween.TweenGroupMode), out is_first);
                if (pureutilstweenTweenGroupMode_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.utils.tween.TweenGroupMode));
                    pureutilstweenTweenGroupMode_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // A result of 1 means the cached userdata for this int was found and left on the
            // stack, so the method can return at once.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureutilstweenTweenGroupMode_EnumRef) == 1)
            {
                return;
            }
            // Only reached on the first push of this particular int on this instance. The 4 bytes
            // hold the int at offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureutilstweenTweenGroupMode_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.utils.tween.TweenGroupMode " + ",value=" + val.ToString());
            }
            // Registers the fresh userdata in the cache table under its int, then removes the
            // table, so the stack grows by exactly one value.
            LuaAPI.lua_getref(L, pureutilstweenTweenGroupMode_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a TweenGroupMode. A tagged userdata is unpacked to its int and cast, and any other
        /// Lua value is handed to the generic caster for this type.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.utils.tween.TweenGroupMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                // Rejects a userdata whose id is not the one cached by the push method. That
                // includes a userdata holding an ordinary C# object, which carries a different id.
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenGroupMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenGroupMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.utils.tween.TweenGroupMode");
                }
                val = (pure.utils.tween.TweenGroupMode)__gen_tmp;
            }
            else
            {
                // Non-userdata path through objectCasters. A null result is not turned into a
                // default, because unboxing null throws.
                val = (pure.utils.tween.TweenGroupMode)objectCasters.GetCaster(typeof(pure.utils.tween.TweenGroupMode))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Rewrites the 4-byte int of an existing TweenGroupMode userdata in place after the same
        /// id check that Get uses, and throws for any other Lua type.
        /// </summary>
        public void UpdatepureutilstweenTweenGroupMode(System.IntPtr L, int index, pure.utils.tween.TweenGroupMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenGroupMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenGroupMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                // A failed pack throws with the value in the message. The buffer's previous bytes
                // may then be left as they were.
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.utils.tween.TweenGroupMode " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.utils.tween.TweenState
        int pureutilstweenTweenState_TypeID = -1;
        /// <summary>
        /// Cache-table handle for TweenState. It stays -1 until the first TweenState push on this
        /// instance, and is never reset after that.
        /// </summary>
        int pureutilstweenTweenState_EnumRef = -1;
        
        /// <summary>
        /// Pushes a TweenState as a 4-byte int userdata, reusing the cached userdata whenever the
        /// same int has been pushed before on this instance.
        /// </summary>
        public void PushpureutilstweenTweenState(System.IntPtr L, pure.utils.tween.TweenState val)
        {
            if (pureutilstweenTweenState_TypeID == -1)
            {
                bool is_first;
                // The id is resolved once and stored, and all three TweenState methods compare
                // userdata ids against this field.
                pureutilstweenTweenState_TypeID = getTypeId(L, typeof(pure.utils.tween.TweenState), out is_first);
                if (pureutilstweenTweenState_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.utils.tween.TweenState));
                    pureutilstweenTweenState_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // Cache lookup by int. For example, pushing the same state twice in a row creates one
            // userdata on the first call and finds it on the second.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureutilstweenTweenState_EnumRef) == 1)
            {
                return;
            }
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureutilstweenTweenState_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.utils.tween.TweenState " + ",value=" + val.ToString());
            }
            LuaAPI.lua_getref(L, pureutilstweenTweenState_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            // Key for the cache entry is the int value as a long, matching the int used by the
            // lookup at the top of the method.
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a TweenState either from a userdata with the matching id, by unpacking its int, or
        /// from any other Lua value through the registered caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.utils.tween.TweenState val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenState_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenState");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.utils.tween.TweenState");
                }
                // The stored int is cast without checking that it names a member of the type.
                val = (pure.utils.tween.TweenState)__gen_tmp;
            }
            else
            {
                // Fallback conversion. The boxed result of the caster is unboxed here, and null
                // throws.
                val = (pure.utils.tween.TweenState)objectCasters.GetCaster(typeof(pure.utils.tween.TweenState))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Overwrites the int in a TweenState userdata in place. A userdata of another type, or any
        /// non-userdata, makes it throw.
        /// </summary>
        public void UpdatepureutilstweenTweenState(System.IntPtr L, int index, pure.utils.tween.TweenState val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenState_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenState");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                // Packs the new value at offset 0, which is the only field of the 4-byte layout.
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.utils.tween.TweenState " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.utils.mathTools.HashCode
        int pureutilsmathToolsHashCode_TypeID = -1;
        
        /// <summary>
        /// Pushes a HashCode as a new 16-byte userdata tagged with its type id and filled by
        /// PackUnpack.Pack. There is no per-value cache, so every call allocates a fresh userdata,
        /// even for equal values.
        /// </summary>
        public void PushpureutilsmathToolsHashCode(System.IntPtr L, pure.utils.mathTools.HashCode val)
        {
            // Only the type id is resolved lazily here. No cache table is involved for this type.
            if (pureutilsmathToolsHashCode_TypeID == -1)
            {
                bool is_first;
                pureutilsmathToolsHashCode_TypeID = getTypeId(L, typeof(pure.utils.mathTools.HashCode), out is_first);
            }
            // 16 is the byte count of the new buffer. It must be at least what PackUnpack.Pack
            // writes from offset 0 for this type, since Get and update read and write the same
            // span.
            var buff = LuaAPI.xlua_pushstruct(L, 16, pureutilsmathToolsHashCode_TypeID);
            // A false result from Pack throws with the value in the message, leaving the allocated
            // userdata on the stack.
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "pure.utils.mathTools.HashCode " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Accepts three Lua shapes. A userdata with this type id is unpacked from its bytes, a
        /// table is read into the value by PackUnpack.UnPack, and anything else goes to the
        /// registered caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.utils.mathTools.HashCode val)
        {
            // The Lua type is read once into a local so that the three-way branch below needs only
            // a single query.
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            // Userdata path. Only a buffer created by a push of this same type, as confirmed by
            // the id check, is unpacked.
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                // The comparison uses the id cached by the push method. A userdata holding a C#
                // object, or a packed value of another type, fails here and throws.
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilsmathToolsHashCode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.mathTools.HashCode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                // Unpacks the whole value from offset 0 of the buffer. A false result throws
                // instead of returning partial data.
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "pure.utils.mathTools.HashCode");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                // Table path. PackUnpack.UnPack gets this translator so that it can read the
                // table's entries, and it writes the result straight into val.
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                // Any other Lua type is converted by the caster, and the object it returns is
                // unboxed by the cast. A null result throws here.
                val = (pure.utils.mathTools.HashCode)objectCasters.GetCaster(typeof(pure.utils.mathTools.HashCode))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites the 16 bytes of an existing HashCode userdata in place. Unlike Get, it does not
        /// accept a table, because a table has no buffer to overwrite.
        /// </summary>
        public void UpdatepureutilsmathToolsHashCode(System.IntPtr L, int index, pure.utils.mathTools.HashCode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilsmathToolsHashCode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.mathTools.HashCode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                // Writes the full value at offset 0, over the same span the push method filled, so
                // the userdata keeps its identity and only its contents change.
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "pure.utils.mathTools.HashCode " + ",value=" + val.ToString());
                }
            }
            else
            {
                // Thrown for a table as well as for numbers and other non-userdata values.
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.utils.input.ButtonStatus
        int pureutilsinputButtonStatus_TypeID = -1;
        /// <summary>
        /// Registry handle of the ButtonStatus per-value cache, set on first push alongside the
        /// type id.
        /// </summary>
        int pureutilsinputButtonStatus_EnumRef = -1;
        
        /// <summary>
        /// Pushes a ButtonStatus as a cached 4-byte int userdata. Repeated pushes of the same
        /// value, for example the same status on successive calls, return the one userdata stored
        /// by the first push.
        /// </summary>
        public void PushpureutilsinputButtonStatus(System.IntPtr L, pure.utils.input.ButtonStatus val)
        {
            if (pureutilsinputButtonStatus_TypeID == -1)
            {
                bool is_first;
                pureutilsinputButtonStatus_TypeID = getTypeId(L, typeof(pure.utils.input.ButtonStatus), out is_first);
                if (pureutilsinputButtonStatus_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.utils.input.ButtonStatus));
                    pureutilsinputButtonStatus_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // If the int is already cached, the cached userdata is now on the stack and the method
            // returns without allocating.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureutilsinputButtonStatus_EnumRef) == 1)
            {
                return;
            }
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureutilsinputButtonStatus_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.utils.input.ButtonStatus " + ",value=" + val.ToString());
            }
            // Stores the new userdata in the cache under its int, then pops the table, leaving the
            // userdata as the single value pushed.
            LuaAPI.lua_getref(L, pureutilsinputButtonStatus_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a ButtonStatus. A tagged userdata is unpacked to its int and cast, a userdata of
        /// another type throws, and other Lua values go to the caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.utils.input.ButtonStatus val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilsinputButtonStatus_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.input.ButtonStatus");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.utils.input.ButtonStatus");
                }
                // Converts the int read from offset 0. Any int converts, whether or not it is a
                // declared member.
                val = (pure.utils.input.ButtonStatus)__gen_tmp;
            }
            else
            {
                val = (pure.utils.input.ButtonStatus)objectCasters.GetCaster(typeof(pure.utils.input.ButtonStatus))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Overwrites the int in an existing ButtonStatus userdata in place, after the type-id
        /// check. Any non-userdata value throws.
        /// </summary>
        public void UpdatepureutilsinputButtonStatus(System.IntPtr L, int index, pure.utils.input.ButtonStatus val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilsinputButtonStatus_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.input.ButtonStatus");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.utils.input.ButtonStatus " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.ui.MovieEvent
        int pureuiMovieEvent_TypeID = -1;
        /// <summary>
        /// Cache-table handle for MovieEvent. It is -1 until the first MovieEvent push on this
        /// instance.
        /// </summary>
        int pureuiMovieEvent_EnumRef = -1;
        
        /// <summary>
        /// Pushes a MovieEvent as a 4-byte userdata holding its int, cached per value, so each
        /// distinct int allocates at most one userdata per instance.
        /// </summary>
        public void PushpureuiMovieEvent(System.IntPtr L, pure.ui.MovieEvent val)
        {
            if (pureuiMovieEvent_TypeID == -1)
            {
                bool is_first;
                pureuiMovieEvent_TypeID = getTypeId(L, typeof(pure.ui.MovieEvent), out is_first);
                if (pureuiMovieEvent_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.ui.MovieEvent));
                    pureuiMovieEvent_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureuiMovieEvent_EnumRef) == 1)
            {
                return;
            }
            // Cache miss. A 4-byte buffer is tagged with the type id resolved above and receives
            // the int at offset 0 on the next line.
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureuiMovieEvent_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.ui.MovieEvent " + ",value=" + val.ToString());
            }
            LuaAPI.lua_getref(L, pureuiMovieEvent_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            // Removes the cache table from the stack after storing the entry. Without this pop the
            // caller would find two values pushed instead of one.
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a MovieEvent from a tagged userdata by unpacking its int, or from any other Lua
        /// value through the registered caster. A mismatched userdata throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.ui.MovieEvent val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureuiMovieEvent_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.ui.MovieEvent");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.ui.MovieEvent");
                }
                val = (pure.ui.MovieEvent)__gen_tmp;
            }
            else
            {
                // Caster path for non-userdata values. The object result is unboxed, so null
                // throws here.
                val = (pure.ui.MovieEvent)objectCasters.GetCaster(typeof(pure.ui.MovieEvent))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Writes a new MovieEvent int into an existing userdata of this type. Other userdata and
        /// all non-userdata values throw.
        /// </summary>
        public void UpdatepureuiMovieEvent(System.IntPtr L, int index, pure.ui.MovieEvent val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureuiMovieEvent_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.ui.MovieEvent");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.ui.MovieEvent " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.ui.UITweenParameter
        int pureuiUITweenParameter_TypeID = -1;
        /// <summary>
        /// Registry handle of the UITweenParameter cache table, resolved together with the type id
        /// on first push.
        /// </summary>
        int pureuiUITweenParameter_EnumRef = -1;
        
        /// <summary>
        /// Pushes a UITweenParameter as a 4-byte int userdata. A value already cached on this
        /// instance is returned as the same userdata rather than a new one.
        /// </summary>
        public void PushpureuiUITweenParameter(System.IntPtr L, pure.ui.UITweenParameter val)
        {
            if (pureuiUITweenParameter_TypeID == -1)
            {
                bool is_first;
                pureuiUITweenParameter_TypeID = getTypeId(L, typeof(pure.ui.UITweenParameter), out is_first);
                if (pureuiUITweenParameter_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.ui.UITweenParameter));
                    pureuiUITweenParameter_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // Lookup key is the value's int. A hit leaves the cached userdata on the stack, and
            // the method returns.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureuiUITweenParameter_EnumRef) == 1)
            {
                return;
            }
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureuiUITweenParameter_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.ui.UITweenParameter " + ",value=" + val.ToString());
            }
            LuaAPI.lua_getref(L, pureuiUITweenParameter_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a UITweenParameter from a userdata with this type's id, by unpacking the int at
        /// offset 0, or from any other Lua value through the caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.ui.UITweenParameter val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureuiUITweenParameter_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.ui.UITweenParameter");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.ui.UITweenParameter");
                }
                // Converts the unpacked int back to the type.
                val = (pure.ui.UITweenParameter)__gen_tmp;
            }
            else
            {
                val = (pure.ui.UITweenParameter)objectCasters.GetCaster(typeof(pure.ui.UITweenParameter))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Rewrites the stored int of a UITweenParameter userdata in place. Only a userdata
        /// carrying this type's id is accepted.
        /// </summary>
        public void UpdatepureuiUITweenParameter(System.IntPtr L, int index, pure.ui.UITweenParameter val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureuiUITweenParameter_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.ui.UITweenParameter");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.ui.UITweenParameter " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.ui.PRepeatImage_Dll.Direction
        int pureuiPRepeatImage_DllDirection_TypeID = -1;
        /// <summary>
        /// Cache-table handle for pure.ui.PRepeatImage_Dll.Direction, -1 until that type's first
        /// push on this instance.
        /// </summary>
        int pureuiPRepeatImage_DllDirection_EnumRef = -1;
        
        /// <summary>
        /// Pushes a Direction as a cached 4-byte int userdata, created on the first push of each
        /// int and reused after that.
        /// </summary>
        public void PushpureuiPRepeatImage_DllDirection(System.IntPtr L, pure.ui.PRepeatImage_Dll.Direction val)
        {
            if (pureuiPRepeatImage_DllDirection_TypeID == -1)
            {
                bool is_first;
                pureuiPRepeatImage_DllDirection_TypeID = getTypeId(L, typeof(pure.ui.PRepeatImage_Dll.Direction), out is_first);
                if (pureuiPRepeatImage_DllDirection_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.ui.PRepeatImage_Dll.Direction));
                    pureuiPRepeatImage_DllDirection_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureuiPRepeatImage_DllDirection_EnumRef) == 1)
            {
                return;
            }
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureuiPRepeatImage_DllDirection_TypeID);
            // Packs the int into the new buffer. A false result throws before the cache is
            // touched, so no half-built userdata is stored.
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.ui.PRepeatImage_Dll.Direction " + ",value=" + val.ToString());
            }
            LuaAPI.lua_getref(L, pureuiPRepeatImage_DllDirection_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            // Stores the fresh userdata in the cache table under the int value. The pop that
            // follows removes the table.
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a Direction from a userdata with this type's id, or converts any other Lua value
        /// through the caster. A mismatched userdata throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.ui.PRepeatImage_Dll.Direction val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureuiPRepeatImage_DllDirection_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.ui.PRepeatImage_Dll.Direction");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.ui.PRepeatImage_Dll.Direction");
                }
                // The int read from the buffer is cast directly, with no check for a defined
                // member.
                val = (pure.ui.PRepeatImage_Dll.Direction)__gen_tmp;
            }
            else
            {
                val = (pure.ui.PRepeatImage_Dll.Direction)objectCasters.GetCaster(typeof(pure.ui.PRepeatImage_Dll.Direction))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Overwrites the int inside an existing Direction userdata, after the same id check that
        /// Get applies. Non-userdata values throw.
        /// </summary>
        public void UpdatepureuiPRepeatImage_DllDirection(System.IntPtr L, int index, pure.ui.PRepeatImage_Dll.Direction val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureuiPRepeatImage_DllDirection_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.ui.PRepeatImage_Dll.Direction");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.ui.PRepeatImage_Dll.Direction " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //UnityEngine.Vector2
        int UnityEngineVector2_TypeID = -1;
        
        /// <summary>
        /// Pushes a UnityEngine.Vector2 as a fresh 8-byte userdata, the size of its two 4-byte
        /// floats, tagged with the Vector2 type id. Nothing is cached, so every push allocates a
        /// new userdata.
        /// </summary>
        public void PushUnityEngineVector2(System.IntPtr L, UnityEngine.Vector2 val)
        {
            if (UnityEngineVector2_TypeID == -1)
            {
                bool is_first;
                UnityEngineVector2_TypeID = getTypeId(L, typeof(UnityEngine.Vector2), out is_first);
            }
            // 8 bytes fits Vector2's two floats. Get and update read and write the same 8 bytes at
            // offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 8, UnityEngineVector2_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "UnityEngine.Vector2 " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a Vector2 from a tagged userdata's 8 bytes, from a table through
        /// PackUnpack.UnPack, or from any other Lua value through the registered caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out UnityEngine.Vector2 val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineVector2_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Vector2");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "UnityEngine.Vector2");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                // Table path. The table's entries are read into val by PackUnpack.UnPack, which
                // gets this translator to do the reading.
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                // For values that are neither a userdata nor a table. A null caster result throws
                // at the unboxing cast.
                val = (UnityEngine.Vector2)objectCasters.GetCaster(typeof(UnityEngine.Vector2))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites the 8 bytes of an existing Vector2 userdata in place. A table cannot be
        /// updated, even though Get accepts one.
        /// </summary>
        public void UpdateUnityEngineVector2(System.IntPtr L, int index, UnityEngine.Vector2 val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineVector2_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Vector2");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "UnityEngine.Vector2 " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //UnityEngine.Vector3
        int UnityEngineVector3_TypeID = -1;
        
        /// <summary>
        /// Pushes a UnityEngine.Vector3 as a new 12-byte userdata, three 4-byte floats, tagged with
        /// its type id. It is uncached, so two pushes of equal vectors give two distinct userdata.
        /// </summary>
        public void PushUnityEngineVector3(System.IntPtr L, UnityEngine.Vector3 val)
        {
            if (UnityEngineVector3_TypeID == -1)
            {
                bool is_first;
                UnityEngineVector3_TypeID = getTypeId(L, typeof(UnityEngine.Vector3), out is_first);
            }
            // 12 bytes is room for Vector3's three floats. Pack fills them from offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 12, UnityEngineVector3_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "UnityEngine.Vector3 " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a Vector3 from a userdata with this type's id, from a Lua table, or through the
        /// caster for any other Lua type. A userdata of another type throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out UnityEngine.Vector3 val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineVector3_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Vector3");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "UnityEngine.Vector3");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                // Table input is read into val by PackUnpack.UnPack using this translator, rather
                // than through the caster.
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (UnityEngine.Vector3)objectCasters.GetCaster(typeof(UnityEngine.Vector3))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Writes a new Vector3 into an existing tagged userdata's 12 bytes in place. It throws for
        /// any non-userdata, tables included.
        /// </summary>
        public void UpdateUnityEngineVector3(System.IntPtr L, int index, UnityEngine.Vector3 val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineVector3_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Vector3");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "UnityEngine.Vector3 " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //UnityEngine.Vector4
        int UnityEngineVector4_TypeID = -1;
        
        /// <summary>
        /// Pushes a UnityEngine.Vector4 as a fresh 16-byte userdata, four 4-byte floats, tagged
        /// with its type id, and allocates anew on every call.
        /// </summary>
        public void PushUnityEngineVector4(System.IntPtr L, UnityEngine.Vector4 val)
        {
            if (UnityEngineVector4_TypeID == -1)
            {
                bool is_first;
                UnityEngineVector4_TypeID = getTypeId(L, typeof(UnityEngine.Vector4), out is_first);
            }
            // 16 bytes covers Vector4's four floats. This is the span Get unpacks and update
            // overwrites.
            var buff = LuaAPI.xlua_pushstruct(L, 16, UnityEngineVector4_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "UnityEngine.Vector4 " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a Vector4 from a tagged userdata, from a table via PackUnpack.UnPack, or from any
        /// other Lua value via the caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out UnityEngine.Vector4 val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineVector4_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Vector4");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "UnityEngine.Vector4");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (UnityEngine.Vector4)objectCasters.GetCaster(typeof(UnityEngine.Vector4))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Replaces the 16 bytes of an existing Vector4 userdata with val. Only a userdata with the
        /// Vector4 type id is accepted.
        /// </summary>
        public void UpdateUnityEngineVector4(System.IntPtr L, int index, UnityEngine.Vector4 val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineVector4_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Vector4");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "UnityEngine.Vector4 " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //UnityEngine.Color
        int UnityEngineColor_TypeID = -1;
        
        /// <summary>
        /// Pushes a UnityEngine.Color as a new 16-byte userdata, four 4-byte float channels, tagged
        /// with the Color type id. It is uncached, so each push is a new userdata.
        /// </summary>
        public void PushUnityEngineColor(System.IntPtr L, UnityEngine.Color val)
        {
            if (UnityEngineColor_TypeID == -1)
            {
                bool is_first;
                UnityEngineColor_TypeID = getTypeId(L, typeof(UnityEngine.Color), out is_first);
            }
            // 16 bytes fits Color's four float channels.
            var buff = LuaAPI.xlua_pushstruct(L, 16, UnityEngineColor_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "UnityEngine.Color " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a Color from a tagged userdata's 16 bytes, from a table, or through the caster for
        /// other Lua types. The id check rejects, for example, a Vector4 userdata, even though it
        /// is the same size.
        /// </summary>
        public void Get(System.IntPtr L, int index, out UnityEngine.Color val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineColor_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Color");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "UnityEngine.Color");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                // Table path, read by PackUnpack.UnPack into val.
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (UnityEngine.Color)objectCasters.GetCaster(typeof(UnityEngine.Color))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites a Color userdata's 16 bytes in place. Anything but a userdata carrying the
        /// Color type id throws.
        /// </summary>
        public void UpdateUnityEngineColor(System.IntPtr L, int index, UnityEngine.Color val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineColor_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Color");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "UnityEngine.Color " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //UnityEngine.Quaternion
        int UnityEngineQuaternion_TypeID = -1;
        
        /// <summary>
        /// Pushes a UnityEngine.Quaternion as a fresh 16-byte userdata, four 4-byte floats, tagged
        /// with its type id. A new userdata is allocated on every push.
        /// </summary>
        public void PushUnityEngineQuaternion(System.IntPtr L, UnityEngine.Quaternion val)
        {
            if (UnityEngineQuaternion_TypeID == -1)
            {
                bool is_first;
                UnityEngineQuaternion_TypeID = getTypeId(L, typeof(UnityEngine.Quaternion), out is_first);
            }
            // 16 bytes covers the four quaternion components. Pack writes them from offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 16, UnityEngineQuaternion_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "UnityEngine.Quaternion " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a Quaternion from a userdata with the Quaternion type id, from a table, or through
        /// the caster. A same-sized Color or Vector4 userdata is rejected by the id check.
        /// </summary>
        public void Get(System.IntPtr L, int index, out UnityEngine.Quaternion val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineQuaternion_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Quaternion");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "UnityEngine.Quaternion");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (UnityEngine.Quaternion)objectCasters.GetCaster(typeof(UnityEngine.Quaternion))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites the components of an existing Quaternion userdata in place, after the id
        /// check. Tables and other non-userdata values throw.
        /// </summary>
        public void UpdateUnityEngineQuaternion(System.IntPtr L, int index, UnityEngine.Quaternion val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineQuaternion_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Quaternion");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "UnityEngine.Quaternion " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //UnityEngine.Ray
        int UnityEngineRay_TypeID = -1;
        
        /// <summary>
        /// Pushes a UnityEngine.Ray as a fresh 24-byte userdata, its origin and direction as two
        /// three-float vectors, tagged with the Ray type id, with no caching.
        /// </summary>
        public void PushUnityEngineRay(System.IntPtr L, UnityEngine.Ray val)
        {
            if (UnityEngineRay_TypeID == -1)
            {
                bool is_first;
                UnityEngineRay_TypeID = getTypeId(L, typeof(UnityEngine.Ray), out is_first);
            }
            // 24 bytes is two Vector3 values of 12 bytes each, packed one after the other from
            // offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 24, UnityEngineRay_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "UnityEngine.Ray " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a Ray from a tagged userdata's 24 bytes, from a table via PackUnpack.UnPack, or
        /// from any other Lua value via the caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out UnityEngine.Ray val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineRay_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Ray");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "UnityEngine.Ray");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (UnityEngine.Ray)objectCasters.GetCaster(typeof(UnityEngine.Ray))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Writes a new Ray into an existing Ray userdata's 24 bytes in place. Get accepts tables,
        /// but update throws for them.
        /// </summary>
        public void UpdateUnityEngineRay(System.IntPtr L, int index, UnityEngine.Ray val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineRay_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Ray");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "UnityEngine.Ray " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //UnityEngine.Bounds
        int UnityEngineBounds_TypeID = -1;
        
        /// <summary>
        /// Pushes a UnityEngine.Bounds as a new 24-byte userdata, its center and extents as two
        /// three-float vectors, tagged with the Bounds type id. Nothing is cached.
        /// </summary>
        public void PushUnityEngineBounds(System.IntPtr L, UnityEngine.Bounds val)
        {
            if (UnityEngineBounds_TypeID == -1)
            {
                bool is_first;
                UnityEngineBounds_TypeID = getTypeId(L, typeof(UnityEngine.Bounds), out is_first);
            }
            // 24 bytes holds the two 12-byte vectors. This is the same size as a Ray, so only the
            // type id tells the two apart.
            var buff = LuaAPI.xlua_pushstruct(L, 24, UnityEngineBounds_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "UnityEngine.Bounds " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a Bounds from a userdata whose id matches, from a table, or through the caster. A
        /// Ray userdata, though equal in size, fails the id check and throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out UnityEngine.Bounds val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineBounds_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Bounds");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "UnityEngine.Bounds");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (UnityEngine.Bounds)objectCasters.GetCaster(typeof(UnityEngine.Bounds))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites the 24 bytes of an existing Bounds userdata in place, after the id check. Any
        /// non-userdata value throws.
        /// </summary>
        public void UpdateUnityEngineBounds(System.IntPtr L, int index, UnityEngine.Bounds val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineBounds_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Bounds");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "UnityEngine.Bounds " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //UnityEngine.Ray2D
        int UnityEngineRay2D_TypeID = -1;
        
        /// <summary>
        /// Pushes a UnityEngine.Ray2D as a fresh 16-byte userdata, its origin and direction as two
        /// two-float vectors, tagged with the Ray2D type id, allocated anew on every push.
        /// </summary>
        public void PushUnityEngineRay2D(System.IntPtr L, UnityEngine.Ray2D val)
        {
            if (UnityEngineRay2D_TypeID == -1)
            {
                bool is_first;
                UnityEngineRay2D_TypeID = getTypeId(L, typeof(UnityEngine.Ray2D), out is_first);
            }
            // 16 bytes is two Vector2 values of 8 bytes each, written from offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 16, UnityEngineRay2D_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "UnityEngine.Ray2D " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a Ray2D from a tagged userdata, from a table via PackUnpack.UnPack, or through the
        /// caster for any other Lua type.
        /// </summary>
        public void Get(System.IntPtr L, int index, out UnityEngine.Ray2D val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineRay2D_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Ray2D");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "UnityEngine.Ray2D");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (UnityEngine.Ray2D)objectCasters.GetCaster(typeof(UnityEngine.Ray2D))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites a Ray2D userdata's 16 bytes in place. Only a userdata carrying the Ray2D id is
        /// accepted, and everything else throws.
        /// </summary>
        public void UpdateUnityEngineRay2D(System.IntPtr L, int index, UnityEngine.Ray2D val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != UnityEngineRay2D_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "UnityEngine.Ray2D");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "UnityEngine.Ray2D " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ui.ScrollVO
        int gameuiScrollVO_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ui.ScrollVO as a fresh 8-byte userdata tagged with its type id and filled
        /// by PackUnpack.Pack. It has no per-value cache.
        /// </summary>
        public void PushgameuiScrollVO(System.IntPtr L, game.ui.ScrollVO val)
        {
            if (gameuiScrollVO_TypeID == -1)
            {
                bool is_first;
                gameuiScrollVO_TypeID = getTypeId(L, typeof(game.ui.ScrollVO), out is_first);
            }
            // 8 bytes is the buffer size fixed for ScrollVO. Pack must fit its data into it from
            // offset 0, and Get and update use the same span.
            var buff = LuaAPI.xlua_pushstruct(L, 8, gameuiScrollVO_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ui.ScrollVO " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a ScrollVO from a userdata with this type's id, from a table through
        /// PackUnpack.UnPack, or from anything else through the registered caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ui.ScrollVO val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameuiScrollVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ui.ScrollVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ui.ScrollVO");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ui.ScrollVO)objectCasters.GetCaster(typeof(game.ui.ScrollVO))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites an existing ScrollVO userdata's 8 bytes with val. Tables and other
        /// non-userdata values throw.
        /// </summary>
        public void UpdategameuiScrollVO(System.IntPtr L, int index, game.ui.ScrollVO val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameuiScrollVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ui.ScrollVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ui.ScrollVO " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.mono.manager.SceneSpecialMode
        int gamemonomanagerSceneSpecialMode_TypeID = -1;
        /// <summary>
        /// Registry handle of the SceneSpecialMode per-value cache, resolved on first push in the
        /// same step as the type id.
        /// </summary>
        int gamemonomanagerSceneSpecialMode_EnumRef = -1;
        
        /// <summary>
        /// Pushes a SceneSpecialMode as a 4-byte int userdata, cached per value. It follows the
        /// int-backed path even though it sits among whole-value packed types.
        /// </summary>
        public void PushgamemonomanagerSceneSpecialMode(System.IntPtr L, game.mono.manager.SceneSpecialMode val)
        {
            if (gamemonomanagerSceneSpecialMode_TypeID == -1)
            {
                bool is_first;
                gamemonomanagerSceneSpecialMode_TypeID = getTypeId(L, typeof(game.mono.manager.SceneSpecialMode), out is_first);
                if (gamemonomanagerSceneSpecialMode_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(game.mono.manager.SceneSpecialMode));
                    gamemonomanagerSceneSpecialMode_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // Returns early with the cached userdata on the stack when this int has been pushed
            // before on this instance.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, gamemonomanagerSceneSpecialMode_EnumRef) == 1)
            {
                return;
            }
            // First push of this int. The 4-byte buffer receives the value's int and is then
            // stored in the cache table.
            var buff = LuaAPI.xlua_pushstruct(L, 4, gamemonomanagerSceneSpecialMode_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "game.mono.manager.SceneSpecialMode " + ",value=" + val.ToString());
            }
            LuaAPI.lua_getref(L, gamemonomanagerSceneSpecialMode_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a SceneSpecialMode from a tagged userdata by unpacking its int, or converts any
        /// other Lua value, tables included, through the caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.mono.manager.SceneSpecialMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gamemonomanagerSceneSpecialMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.mono.manager.SceneSpecialMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "game.mono.manager.SceneSpecialMode");
                }
                val = (game.mono.manager.SceneSpecialMode)__gen_tmp;
            }
            else
            {
                // The caster handles every non-userdata value here, because this Get has no table
                // branch. A null result throws at the unboxing cast.
                val = (game.mono.manager.SceneSpecialMode)objectCasters.GetCaster(typeof(game.mono.manager.SceneSpecialMode))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Overwrites the int of an existing SceneSpecialMode userdata in place. It throws for
        /// other userdata types and for non-userdata.
        /// </summary>
        public void UpdategamemonomanagerSceneSpecialMode(System.IntPtr L, int index, game.mono.manager.SceneSpecialMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gamemonomanagerSceneSpecialMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.mono.manager.SceneSpecialMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "game.mono.manager.SceneSpecialMode " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.mono.avatar.AvatarCondition
        int gamemonoavatarAvatarCondition_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.mono.avatar.AvatarCondition as a new 8-byte userdata filled by
        /// PackUnpack.Pack and tagged with its type id. There is no caching.
        /// </summary>
        public void PushgamemonoavatarAvatarCondition(System.IntPtr L, game.mono.avatar.AvatarCondition val)
        {
            if (gamemonoavatarAvatarCondition_TypeID == -1)
            {
                bool is_first;
                gamemonoavatarAvatarCondition_TypeID = getTypeId(L, typeof(game.mono.avatar.AvatarCondition), out is_first);
            }
            // 8-byte buffer for AvatarCondition. Get and update read and write these same 8 bytes.
            var buff = LuaAPI.xlua_pushstruct(L, 8, gamemonoavatarAvatarCondition_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.mono.avatar.AvatarCondition " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an AvatarCondition from a tagged userdata's bytes, from a table via
        /// PackUnpack.UnPack, or through the caster for any other Lua type.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.mono.avatar.AvatarCondition val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gamemonoavatarAvatarCondition_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.mono.avatar.AvatarCondition");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.mono.avatar.AvatarCondition");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.mono.avatar.AvatarCondition)objectCasters.GetCaster(typeof(game.mono.avatar.AvatarCondition))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites the bytes of an existing AvatarCondition userdata in place. Tables and other
        /// non-userdata values throw.
        /// </summary>
        public void UpdategamemonoavatarAvatarCondition(System.IntPtr L, int index, game.mono.avatar.AvatarCondition val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gamemonoavatarAvatarCondition_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.mono.avatar.AvatarCondition");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.mono.avatar.AvatarCondition " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.entity.OperationCode
        int gameaientityOperationCode_TypeID = -1;
        /// <summary>
        /// Cache-table handle for OperationCode, -1 until the first OperationCode push on this
        /// instance.
        /// </summary>
        int gameaientityOperationCode_EnumRef = -1;
        
        /// <summary>
        /// Pushes an OperationCode as a 4-byte userdata holding its int. It is cached per value, so
        /// the same code pushed many times reuses one userdata.
        /// </summary>
        public void PushgameaientityOperationCode(System.IntPtr L, game.ai.entity.OperationCode val)
        {
            if (gameaientityOperationCode_TypeID == -1)
            {
                bool is_first;
                gameaientityOperationCode_TypeID = getTypeId(L, typeof(game.ai.entity.OperationCode), out is_first);
                if (gameaientityOperationCode_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(game.ai.entity.OperationCode));
                    gameaientityOperationCode_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // Cache lookup keyed by the code's int. On a hit, the stored userdata is what the
            // caller receives.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, gameaientityOperationCode_EnumRef) == 1)
            {
                return;
            }
            var buff = LuaAPI.xlua_pushstruct(L, 4, gameaientityOperationCode_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "game.ai.entity.OperationCode " + ",value=" + val.ToString());
            }
            // Puts the new userdata into the cache under its int, then pops the table, leaving
            // exactly one pushed value.
            LuaAPI.lua_getref(L, gameaientityOperationCode_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads an OperationCode from a userdata with this type's id by unpacking its int, or
        /// through the caster for any other Lua value. A mismatched userdata throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.entity.OperationCode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaientityOperationCode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.entity.OperationCode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.entity.OperationCode");
                }
                val = (game.ai.entity.OperationCode)__gen_tmp;
            }
            else
            {
                val = (game.ai.entity.OperationCode)objectCasters.GetCaster(typeof(game.ai.entity.OperationCode))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Writes a new int into an existing OperationCode userdata in place. Non-userdata values
        /// throw.
        /// </summary>
        public void UpdategameaientityOperationCode(System.IntPtr L, int index, game.ai.entity.OperationCode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaientityOperationCode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.entity.OperationCode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "game.ai.entity.OperationCode " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.entity.OperationVO
        int gameaientityOperationVO_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.entity.OperationVO as a fresh 32-byte userdata tagged with its type id
        /// and packed by PackUnpack.Pack. There is no cache, so every push allocates.
        /// </summary>
        public void PushgameaientityOperationVO(System.IntPtr L, game.ai.entity.OperationVO val)
        {
            if (gameaientityOperationVO_TypeID == -1)
            {
                bool is_first;
                gameaientityOperationVO_TypeID = getTypeId(L, typeof(game.ai.entity.OperationVO), out is_first);
            }
            // 32 is the fixed byte size for OperationVO. Pack writes from offset 0 and must stay
            // within it.
            var buff = LuaAPI.xlua_pushstruct(L, 32, gameaientityOperationVO_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.entity.OperationVO " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an OperationVO from a tagged userdata's 32 bytes, from a table through
        /// PackUnpack.UnPack, or through the caster for other Lua types.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.entity.OperationVO val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaientityOperationVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.entity.OperationVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.entity.OperationVO");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.entity.OperationVO)objectCasters.GetCaster(typeof(game.ai.entity.OperationVO))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites the packed bytes of an existing OperationVO userdata with val. Only a
        /// userdata with this type's id is accepted.
        /// </summary>
        public void UpdategameaientityOperationVO(System.IntPtr L, int index, game.ai.entity.OperationVO val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaientityOperationVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.entity.OperationVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.entity.OperationVO " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.entity.avatar.RenderSlot
        int gameaientityavatarRenderSlot_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.entity.avatar.RenderSlot as a new 32-byte userdata tagged with its type
        /// id. It is the same size as OperationVO, so the type id is what separates the two.
        /// </summary>
        public void PushgameaientityavatarRenderSlot(System.IntPtr L, game.ai.entity.avatar.RenderSlot val)
        {
            if (gameaientityavatarRenderSlot_TypeID == -1)
            {
                bool is_first;
                gameaientityavatarRenderSlot_TypeID = getTypeId(L, typeof(game.ai.entity.avatar.RenderSlot), out is_first);
            }
            // 32-byte buffer, filled by PackUnpack.Pack from offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 32, gameaientityavatarRenderSlot_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.entity.avatar.RenderSlot " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a RenderSlot from a userdata with its type id, from a table, or via the caster. An
        /// OperationVO userdata of equal size fails the id check.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.entity.avatar.RenderSlot val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaientityavatarRenderSlot_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.entity.avatar.RenderSlot");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.entity.avatar.RenderSlot");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.entity.avatar.RenderSlot)objectCasters.GetCaster(typeof(game.ai.entity.avatar.RenderSlot))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites the bytes of an existing RenderSlot userdata in place, after the id check.
        /// Tables and other values throw.
        /// </summary>
        public void UpdategameaientityavatarRenderSlot(System.IntPtr L, int index, game.ai.entity.avatar.RenderSlot val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaientityavatarRenderSlot_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.entity.avatar.RenderSlot");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.entity.avatar.RenderSlot " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.personality.NpcPropertyUnit
        int gameaipersonalityNpcPropertyUnit_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.personality.NpcPropertyUnit as a fresh 8-byte userdata tagged with its
        /// type id and filled by PackUnpack.Pack, with no caching.
        /// </summary>
        public void PushgameaipersonalityNpcPropertyUnit(System.IntPtr L, game.ai.personality.NpcPropertyUnit val)
        {
            if (gameaipersonalityNpcPropertyUnit_TypeID == -1)
            {
                bool is_first;
                gameaipersonalityNpcPropertyUnit_TypeID = getTypeId(L, typeof(game.ai.personality.NpcPropertyUnit), out is_first);
            }
            // 8-byte buffer for NpcPropertyUnit, the same span Get unpacks and update rewrites.
            var buff = LuaAPI.xlua_pushstruct(L, 8, gameaipersonalityNpcPropertyUnit_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.personality.NpcPropertyUnit " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an NpcPropertyUnit from a tagged userdata, from a table via PackUnpack.UnPack, or
        /// from any other Lua value via the caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.personality.NpcPropertyUnit val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaipersonalityNpcPropertyUnit_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.personality.NpcPropertyUnit");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.personality.NpcPropertyUnit");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.personality.NpcPropertyUnit)objectCasters.GetCaster(typeof(game.ai.personality.NpcPropertyUnit))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites an NpcPropertyUnit userdata's bytes with val in place. Anything but a
        /// matching userdata throws.
        /// </summary>
        public void UpdategameaipersonalityNpcPropertyUnit(System.IntPtr L, int index, game.ai.personality.NpcPropertyUnit val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaipersonalityNpcPropertyUnit_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.personality.NpcPropertyUnit");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.personality.NpcPropertyUnit " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.machine.vo.AnimVO
        int gameaimachinevoAnimVO_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.machine.vo.AnimVO as a new 16-byte userdata tagged with its type id. It
        /// is uncached, so each push allocates a new userdata.
        /// </summary>
        public void PushgameaimachinevoAnimVO(System.IntPtr L, game.ai.machine.vo.AnimVO val)
        {
            if (gameaimachinevoAnimVO_TypeID == -1)
            {
                bool is_first;
                gameaimachinevoAnimVO_TypeID = getTypeId(L, typeof(game.ai.machine.vo.AnimVO), out is_first);
            }
            // 16-byte buffer for AnimVO, filled from offset 0 by PackUnpack.Pack.
            var buff = LuaAPI.xlua_pushstruct(L, 16, gameaimachinevoAnimVO_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.machine.vo.AnimVO " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an AnimVO from a userdata with this type's id, from a table through
        /// PackUnpack.UnPack, or through the registered caster for other Lua types.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.machine.vo.AnimVO val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoAnimVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.AnimVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.machine.vo.AnimVO");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.machine.vo.AnimVO)objectCasters.GetCaster(typeof(game.ai.machine.vo.AnimVO))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Writes val over an existing AnimVO userdata's bytes. Only a userdata tagged with this
        /// type's id is accepted.
        /// </summary>
        public void UpdategameaimachinevoAnimVO(System.IntPtr L, int index, game.ai.machine.vo.AnimVO val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoAnimVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.AnimVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.machine.vo.AnimVO " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.machine.vo.SkillCeoffModifier
        int gameaimachinevoSkillCeoffModifier_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.machine.vo.SkillCeoffModifier as a fresh 8-byte userdata tagged with
        /// its type id and packed by PackUnpack.Pack. There is no per-value cache.
        /// </summary>
        public void PushgameaimachinevoSkillCeoffModifier(System.IntPtr L, game.ai.machine.vo.SkillCeoffModifier val)
        {
            if (gameaimachinevoSkillCeoffModifier_TypeID == -1)
            {
                bool is_first;
                gameaimachinevoSkillCeoffModifier_TypeID = getTypeId(L, typeof(game.ai.machine.vo.SkillCeoffModifier), out is_first);
            }
            // 8-byte buffer for SkillCeoffModifier, matching what Get and update use.
            var buff = LuaAPI.xlua_pushstruct(L, 8, gameaimachinevoSkillCeoffModifier_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.machine.vo.SkillCeoffModifier " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a SkillCeoffModifier from a tagged userdata's bytes, from a table, or via the
        /// caster. A userdata of another type throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.machine.vo.SkillCeoffModifier val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoSkillCeoffModifier_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.SkillCeoffModifier");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.machine.vo.SkillCeoffModifier");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.machine.vo.SkillCeoffModifier)objectCasters.GetCaster(typeof(game.ai.machine.vo.SkillCeoffModifier))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites the bytes of an existing SkillCeoffModifier userdata in place. Tables and other
        /// non-userdata values throw.
        /// </summary>
        public void UpdategameaimachinevoSkillCeoffModifier(System.IntPtr L, int index, game.ai.machine.vo.SkillCeoffModifier val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoSkillCeoffModifier_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.SkillCeoffModifier");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.machine.vo.SkillCeoffModifier " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.machine.vo.SkillRetrieverInfo
        int gameaimachinevoSkillRetrieverInfo_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.machine.vo.SkillRetrieverInfo as a new 28-byte userdata tagged with its
        /// type id and filled by PackUnpack.Pack. It is uncached.
        /// </summary>
        public void PushgameaimachinevoSkillRetrieverInfo(System.IntPtr L, game.ai.machine.vo.SkillRetrieverInfo val)
        {
            if (gameaimachinevoSkillRetrieverInfo_TypeID == -1)
            {
                bool is_first;
                gameaimachinevoSkillRetrieverInfo_TypeID = getTypeId(L, typeof(game.ai.machine.vo.SkillRetrieverInfo), out is_first);
            }
            // 28-byte buffer. Pack writes from offset 0, and Get and update use the same 28 bytes.
            var buff = LuaAPI.xlua_pushstruct(L, 28, gameaimachinevoSkillRetrieverInfo_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.machine.vo.SkillRetrieverInfo " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a SkillRetrieverInfo from a userdata with this type's id, from a table via
        /// PackUnpack.UnPack, or through the caster for anything else.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.machine.vo.SkillRetrieverInfo val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoSkillRetrieverInfo_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.SkillRetrieverInfo");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.machine.vo.SkillRetrieverInfo");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.machine.vo.SkillRetrieverInfo)objectCasters.GetCaster(typeof(game.ai.machine.vo.SkillRetrieverInfo))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites an existing SkillRetrieverInfo userdata's 28 bytes with val. Only a userdata
        /// with the matching id is accepted.
        /// </summary>
        public void UpdategameaimachinevoSkillRetrieverInfo(System.IntPtr L, int index, game.ai.machine.vo.SkillRetrieverInfo val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoSkillRetrieverInfo_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.SkillRetrieverInfo");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.machine.vo.SkillRetrieverInfo " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.machine.vo.FxBuffVO
        int gameaimachinevoFxBuffVO_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.machine.vo.FxBuffVO as a fresh 28-byte userdata tagged with its type
        /// id. Nothing is cached.
        /// </summary>
        public void PushgameaimachinevoFxBuffVO(System.IntPtr L, game.ai.machine.vo.FxBuffVO val)
        {
            if (gameaimachinevoFxBuffVO_TypeID == -1)
            {
                bool is_first;
                gameaimachinevoFxBuffVO_TypeID = getTypeId(L, typeof(game.ai.machine.vo.FxBuffVO), out is_first);
            }
            // 28 bytes, the same size as SkillRetrieverInfo, so the type id is what distinguishes
            // the two.
            var buff = LuaAPI.xlua_pushstruct(L, 28, gameaimachinevoFxBuffVO_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.machine.vo.FxBuffVO " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an FxBuffVO from a tagged userdata, from a table, or through the caster. A
        /// SkillRetrieverInfo userdata of equal size fails the id check and throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.machine.vo.FxBuffVO val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoFxBuffVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.FxBuffVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.machine.vo.FxBuffVO");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.machine.vo.FxBuffVO)objectCasters.GetCaster(typeof(game.ai.machine.vo.FxBuffVO))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites the bytes of an existing FxBuffVO userdata in place, after the id check.
        /// Non-userdata values throw.
        /// </summary>
        public void UpdategameaimachinevoFxBuffVO(System.IntPtr L, int index, game.ai.machine.vo.FxBuffVO val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoFxBuffVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.FxBuffVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.machine.vo.FxBuffVO " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.machine.vo.ComboVO
        int gameaimachinevoComboVO_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.machine.vo.ComboVO as a new 16-byte userdata tagged with its type id
        /// and packed by PackUnpack.Pack, allocating on every call.
        /// </summary>
        public void PushgameaimachinevoComboVO(System.IntPtr L, game.ai.machine.vo.ComboVO val)
        {
            if (gameaimachinevoComboVO_TypeID == -1)
            {
                bool is_first;
                gameaimachinevoComboVO_TypeID = getTypeId(L, typeof(game.ai.machine.vo.ComboVO), out is_first);
            }
            // 16-byte buffer for ComboVO, filled from offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 16, gameaimachinevoComboVO_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.machine.vo.ComboVO " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a ComboVO from a userdata with this type's id, from a table via PackUnpack.UnPack,
        /// or via the caster for other Lua types.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.machine.vo.ComboVO val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoComboVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.ComboVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.machine.vo.ComboVO");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.machine.vo.ComboVO)objectCasters.GetCaster(typeof(game.ai.machine.vo.ComboVO))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites an existing ComboVO userdata's bytes with val in place. Any other Lua value
        /// throws.
        /// </summary>
        public void UpdategameaimachinevoComboVO(System.IntPtr L, int index, game.ai.machine.vo.ComboVO val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoComboVO_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.ComboVO");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.machine.vo.ComboVO " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.machine.vo.FightResult
        int gameaimachinevoFightResult_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.machine.vo.FightResult as a fresh 8-byte userdata tagged with its type
        /// id. It has no cache, so equal results pushed twice are two separate userdata.
        /// </summary>
        public void PushgameaimachinevoFightResult(System.IntPtr L, game.ai.machine.vo.FightResult val)
        {
            if (gameaimachinevoFightResult_TypeID == -1)
            {
                bool is_first;
                gameaimachinevoFightResult_TypeID = getTypeId(L, typeof(game.ai.machine.vo.FightResult), out is_first);
            }
            // 8-byte buffer, written from offset 0 by PackUnpack.Pack.
            var buff = LuaAPI.xlua_pushstruct(L, 8, gameaimachinevoFightResult_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
            {
                throw new Exception("pack fail fail for " + "game.ai.machine.vo.FightResult " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads a FightResult from a tagged userdata's 8 bytes, from a table through
        /// PackUnpack.UnPack, or from anything else through the caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.machine.vo.FightResult val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoFightResult_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.FightResult");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.machine.vo.FightResult");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.machine.vo.FightResult)objectCasters.GetCaster(typeof(game.ai.machine.vo.FightResult))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites an existing FightResult userdata in place. Only a userdata with the FightResult
        /// type id is accepted.
        /// </summary>
        public void UpdategameaimachinevoFightResult(System.IntPtr L, int index, game.ai.machine.vo.FightResult val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaimachinevoFightResult_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.machine.vo.FightResult");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, (val)))
                {
                    throw new Exception("pack fail for " + "game.ai.machine.vo.FightResult " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_AIMode
        int gameaiclientAction_AIMode_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_AIMode as a new 28-byte userdata tagged with its type id
        /// and packed by PackUnpack.Pack. It is uncached.
        /// </summary>
        public void PushgameaiclientAction_AIMode(System.IntPtr L, game.ai.client.Action_AIMode val)
        {
            if (gameaiclientAction_AIMode_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_AIMode_TypeID = getTypeId(L, typeof(game.ai.client.Action_AIMode), out is_first);
            }
            // 28-byte buffer for Action_AIMode, the span Get and update also use.
            var buff = LuaAPI.xlua_pushstruct(L, 28, gameaiclientAction_AIMode_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_AIMode " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_AIMode from a userdata with this type's id, from a table via
        /// PackUnpack.UnPack, or via the caster for other Lua types.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_AIMode val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_AIMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_AIMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_AIMode");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_AIMode)objectCasters.GetCaster(typeof(game.ai.client.Action_AIMode))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites the bytes of an existing Action_AIMode userdata in place. Tables and other
        /// non-userdata values throw.
        /// </summary>
        public void UpdategameaiclientAction_AIMode(System.IntPtr L, int index, game.ai.client.Action_AIMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_AIMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_AIMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_AIMode " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_Animation
        int gameaiclientAction_Animation_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_Animation as a fresh 36-byte userdata tagged with its
        /// type id, allocated anew on every push.
        /// </summary>
        public void PushgameaiclientAction_Animation(System.IntPtr L, game.ai.client.Action_Animation val)
        {
            if (gameaiclientAction_Animation_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_Animation_TypeID = getTypeId(L, typeof(game.ai.client.Action_Animation), out is_first);
            }
            // 36-byte buffer. PackUnpack.Pack writes the value into it from offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 36, gameaiclientAction_Animation_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_Animation " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_Animation from a tagged userdata, from a table, or through the caster. A
        /// userdata with any other type id throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_Animation val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_Animation_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_Animation");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_Animation");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_Animation)objectCasters.GetCaster(typeof(game.ai.client.Action_Animation))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Writes val over an existing Action_Animation userdata's 36 bytes. Only a matching
        /// userdata is accepted.
        /// </summary>
        public void UpdategameaiclientAction_Animation(System.IntPtr L, int index, game.ai.client.Action_Animation val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_Animation_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_Animation");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_Animation " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_AutoMode
        int gameaiclientAction_AutoMode_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_AutoMode as a new 12-byte userdata tagged with its type
        /// id and filled by PackUnpack.Pack. There is no per-value cache.
        /// </summary>
        public void PushgameaiclientAction_AutoMode(System.IntPtr L, game.ai.client.Action_AutoMode val)
        {
            if (gameaiclientAction_AutoMode_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_AutoMode_TypeID = getTypeId(L, typeof(game.ai.client.Action_AutoMode), out is_first);
            }
            // 12-byte buffer for Action_AutoMode.
            var buff = LuaAPI.xlua_pushstruct(L, 12, gameaiclientAction_AutoMode_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_AutoMode " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_AutoMode from a userdata with this type's id, from a table via
        /// PackUnpack.UnPack, or through the caster for anything else.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_AutoMode val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_AutoMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_AutoMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_AutoMode");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_AutoMode)objectCasters.GetCaster(typeof(game.ai.client.Action_AutoMode))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites the 12 bytes of an existing Action_AutoMode userdata in place. Non-userdata
        /// values throw.
        /// </summary>
        public void UpdategameaiclientAction_AutoMode(System.IntPtr L, int index, game.ai.client.Action_AutoMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_AutoMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_AutoMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_AutoMode " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_BuffControl
        int gameaiclientAction_BuffControl_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_BuffControl as a fresh 12-byte userdata tagged with its
        /// type id. It is the same size as Action_AutoMode, and only the id separates them.
        /// </summary>
        public void PushgameaiclientAction_BuffControl(System.IntPtr L, game.ai.client.Action_BuffControl val)
        {
            if (gameaiclientAction_BuffControl_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_BuffControl_TypeID = getTypeId(L, typeof(game.ai.client.Action_BuffControl), out is_first);
            }
            // 12-byte buffer, packed from offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 12, gameaiclientAction_BuffControl_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_BuffControl " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_BuffControl from a tagged userdata, from a table, or via the caster. An
        /// Action_AutoMode userdata of equal size fails the id check.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_BuffControl val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BuffControl_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BuffControl");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_BuffControl");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_BuffControl)objectCasters.GetCaster(typeof(game.ai.client.Action_BuffControl))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites an existing Action_BuffControl userdata's bytes with val, after the id check.
        /// Tables and other values throw.
        /// </summary>
        public void UpdategameaiclientAction_BuffControl(System.IntPtr L, int index, game.ai.client.Action_BuffControl val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BuffControl_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BuffControl");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_BuffControl " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_BuffShow
        int gameaiclientAction_BuffShow_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_BuffShow as a new 52-byte userdata tagged with its type
        /// id and packed by PackUnpack.Pack, allocating on every call.
        /// </summary>
        public void PushgameaiclientAction_BuffShow(System.IntPtr L, game.ai.client.Action_BuffShow val)
        {
            if (gameaiclientAction_BuffShow_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_BuffShow_TypeID = getTypeId(L, typeof(game.ai.client.Action_BuffShow), out is_first);
            }
            // 52-byte buffer for Action_BuffShow. Get and update read and write the same 52 bytes.
            var buff = LuaAPI.xlua_pushstruct(L, 52, gameaiclientAction_BuffShow_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_BuffShow " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_BuffShow from a userdata with this type's id, from a table via
        /// PackUnpack.UnPack, or through the caster for other Lua types.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_BuffShow val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BuffShow_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BuffShow");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_BuffShow");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_BuffShow)objectCasters.GetCaster(typeof(game.ai.client.Action_BuffShow))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites the bytes of an existing Action_BuffShow userdata in place. Only a userdata
        /// carrying this type's id is accepted.
        /// </summary>
        public void UpdategameaiclientAction_BuffShow(System.IntPtr L, int index, game.ai.client.Action_BuffShow val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BuffShow_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BuffShow");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_BuffShow " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_BulletAdd
        int gameaiclientAction_BulletAdd_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_BulletAdd as a fresh 68-byte userdata, the largest buffer
        /// in this class, tagged with its type id. It is uncached.
        /// </summary>
        public void PushgameaiclientAction_BulletAdd(System.IntPtr L, game.ai.client.Action_BulletAdd val)
        {
            if (gameaiclientAction_BulletAdd_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_BulletAdd_TypeID = getTypeId(L, typeof(game.ai.client.Action_BulletAdd), out is_first);
            }
            // 68-byte buffer, written from offset 0 by PackUnpack.Pack.
            var buff = LuaAPI.xlua_pushstruct(L, 68, gameaiclientAction_BulletAdd_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_BulletAdd " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_BulletAdd from a tagged userdata's bytes, from a table through
        /// PackUnpack.UnPack, or from anything else through the caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_BulletAdd val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BulletAdd_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BulletAdd");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_BulletAdd");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_BulletAdd)objectCasters.GetCaster(typeof(game.ai.client.Action_BulletAdd))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites an existing Action_BulletAdd userdata's 68 bytes with val in place.
        /// Non-userdata values throw.
        /// </summary>
        public void UpdategameaiclientAction_BulletAdd(System.IntPtr L, int index, game.ai.client.Action_BulletAdd val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BulletAdd_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BulletAdd");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_BulletAdd " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_BulletTransform
        int gameaiclientAction_BulletTransform_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_BulletTransform as a new 40-byte userdata tagged with its
        /// type id and filled by PackUnpack.Pack. Nothing is cached.
        /// </summary>
        public void PushgameaiclientAction_BulletTransform(System.IntPtr L, game.ai.client.Action_BulletTransform val)
        {
            if (gameaiclientAction_BulletTransform_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_BulletTransform_TypeID = getTypeId(L, typeof(game.ai.client.Action_BulletTransform), out is_first);
            }
            // 40-byte buffer for Action_BulletTransform.
            var buff = LuaAPI.xlua_pushstruct(L, 40, gameaiclientAction_BulletTransform_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_BulletTransform " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_BulletTransform from a userdata with this type's id, from a table, or
        /// via the caster. A userdata of another type throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_BulletTransform val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BulletTransform_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BulletTransform");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_BulletTransform");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_BulletTransform)objectCasters.GetCaster(typeof(game.ai.client.Action_BulletTransform))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites the bytes of an existing Action_BulletTransform userdata in place. Tables and
        /// other non-userdata values throw.
        /// </summary>
        public void UpdategameaiclientAction_BulletTransform(System.IntPtr L, int index, game.ai.client.Action_BulletTransform val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BulletTransform_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BulletTransform");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_BulletTransform " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_BulletBind
        int gameaiclientAction_BulletBind_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_BulletBind as a fresh 48-byte userdata tagged with its
        /// type id, allocated anew on every push.
        /// </summary>
        public void PushgameaiclientAction_BulletBind(System.IntPtr L, game.ai.client.Action_BulletBind val)
        {
            if (gameaiclientAction_BulletBind_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_BulletBind_TypeID = getTypeId(L, typeof(game.ai.client.Action_BulletBind), out is_first);
            }
            // 48-byte buffer, the span that Get unpacks and update overwrites.
            var buff = LuaAPI.xlua_pushstruct(L, 48, gameaiclientAction_BulletBind_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_BulletBind " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_BulletBind from a tagged userdata, from a table via PackUnpack.UnPack,
        /// or through the caster for other Lua types.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_BulletBind val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BulletBind_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BulletBind");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_BulletBind");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_BulletBind)objectCasters.GetCaster(typeof(game.ai.client.Action_BulletBind))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites the bytes of an existing Action_BulletBind userdata with val. Only a userdata
        /// with the matching id is accepted.
        /// </summary>
        public void UpdategameaiclientAction_BulletBind(System.IntPtr L, int index, game.ai.client.Action_BulletBind val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_BulletBind_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_BulletBind");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_BulletBind " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_IOLock
        int gameaiclientAction_IOLock_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_IOLock as a new 20-byte userdata tagged with its type id
        /// and packed by PackUnpack.Pack. There is no per-value cache.
        /// </summary>
        public void PushgameaiclientAction_IOLock(System.IntPtr L, game.ai.client.Action_IOLock val)
        {
            if (gameaiclientAction_IOLock_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_IOLock_TypeID = getTypeId(L, typeof(game.ai.client.Action_IOLock), out is_first);
            }
            // 20-byte buffer for Action_IOLock, filled from offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 20, gameaiclientAction_IOLock_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_IOLock " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_IOLock from a userdata with this type's id, from a table, or via the
        /// caster for anything else.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_IOLock val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_IOLock_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_IOLock");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_IOLock");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_IOLock)objectCasters.GetCaster(typeof(game.ai.client.Action_IOLock))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites an existing Action_IOLock userdata's 20 bytes in place. Non-userdata values
        /// throw.
        /// </summary>
        public void UpdategameaiclientAction_IOLock(System.IntPtr L, int index, game.ai.client.Action_IOLock val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_IOLock_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_IOLock");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_IOLock " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_RemoveEntity
        int gameaiclientAction_RemoveEntity_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_RemoveEntity as a fresh 28-byte userdata tagged with its
        /// type id. It is uncached.
        /// </summary>
        public void PushgameaiclientAction_RemoveEntity(System.IntPtr L, game.ai.client.Action_RemoveEntity val)
        {
            if (gameaiclientAction_RemoveEntity_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_RemoveEntity_TypeID = getTypeId(L, typeof(game.ai.client.Action_RemoveEntity), out is_first);
            }
            // 28-byte buffer, the same size as Action_AIMode, so only the type id tells them
            // apart.
            var buff = LuaAPI.xlua_pushstruct(L, 28, gameaiclientAction_RemoveEntity_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_RemoveEntity " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_RemoveEntity from a tagged userdata, from a table through
        /// PackUnpack.UnPack, or through the caster. An equal-sized userdata of another type fails
        /// the id check.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_RemoveEntity val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_RemoveEntity_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_RemoveEntity");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_RemoveEntity");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_RemoveEntity)objectCasters.GetCaster(typeof(game.ai.client.Action_RemoveEntity))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites the bytes of an existing Action_RemoveEntity userdata in place, after the id
        /// check. Tables and other values throw.
        /// </summary>
        public void UpdategameaiclientAction_RemoveEntity(System.IntPtr L, int index, game.ai.client.Action_RemoveEntity val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_RemoveEntity_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_RemoveEntity");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_RemoveEntity " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_ShaderSlot
        int gameaiclientAction_ShaderSlot_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_ShaderSlot as a new 40-byte userdata tagged with its type
        /// id and filled by PackUnpack.Pack, allocating on every call.
        /// </summary>
        public void PushgameaiclientAction_ShaderSlot(System.IntPtr L, game.ai.client.Action_ShaderSlot val)
        {
            if (gameaiclientAction_ShaderSlot_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_ShaderSlot_TypeID = getTypeId(L, typeof(game.ai.client.Action_ShaderSlot), out is_first);
            }
            // 40-byte buffer, matching Action_BulletTransform in size but told apart from it by
            // the type id.
            var buff = LuaAPI.xlua_pushstruct(L, 40, gameaiclientAction_ShaderSlot_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_ShaderSlot " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_ShaderSlot from a userdata with this type's id, from a table via
        /// PackUnpack.UnPack, or through the caster for other Lua types.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_ShaderSlot val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_ShaderSlot_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_ShaderSlot");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_ShaderSlot");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_ShaderSlot)objectCasters.GetCaster(typeof(game.ai.client.Action_ShaderSlot))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites an existing Action_ShaderSlot userdata's bytes with val. Only a userdata tagged
        /// with this type's id is accepted.
        /// </summary>
        public void UpdategameaiclientAction_ShaderSlot(System.IntPtr L, int index, game.ai.client.Action_ShaderSlot val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_ShaderSlot_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_ShaderSlot");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_ShaderSlot " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_SkillLocate
        int gameaiclientAction_SkillLocate_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_SkillLocate as a fresh 44-byte userdata tagged with its
        /// type id. Nothing is cached.
        /// </summary>
        public void PushgameaiclientAction_SkillLocate(System.IntPtr L, game.ai.client.Action_SkillLocate val)
        {
            if (gameaiclientAction_SkillLocate_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_SkillLocate_TypeID = getTypeId(L, typeof(game.ai.client.Action_SkillLocate), out is_first);
            }
            // 44-byte buffer, packed from offset 0 by PackUnpack.Pack.
            var buff = LuaAPI.xlua_pushstruct(L, 44, gameaiclientAction_SkillLocate_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_SkillLocate " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_SkillLocate from a tagged userdata, from a table, or via the caster. A
        /// userdata with another type id throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_SkillLocate val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_SkillLocate_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_SkillLocate");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_SkillLocate");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_SkillLocate)objectCasters.GetCaster(typeof(game.ai.client.Action_SkillLocate))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites the 44 bytes of an existing Action_SkillLocate userdata in place.
        /// Non-userdata values throw.
        /// </summary>
        public void UpdategameaiclientAction_SkillLocate(System.IntPtr L, int index, game.ai.client.Action_SkillLocate val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_SkillLocate_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_SkillLocate");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_SkillLocate " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_SpeakBubble
        int gameaiclientAction_SpeakBubble_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_SpeakBubble as a new 44-byte userdata tagged with its
        /// type id and packed by PackUnpack.Pack. It is uncached.
        /// </summary>
        public void PushgameaiclientAction_SpeakBubble(System.IntPtr L, game.ai.client.Action_SpeakBubble val)
        {
            if (gameaiclientAction_SpeakBubble_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_SpeakBubble_TypeID = getTypeId(L, typeof(game.ai.client.Action_SpeakBubble), out is_first);
            }
            // 44-byte buffer, the same size as Action_SkillLocate, so the id check is what keeps
            // the two apart.
            var buff = LuaAPI.xlua_pushstruct(L, 44, gameaiclientAction_SpeakBubble_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_SpeakBubble " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_SpeakBubble from a userdata with this type's id, from a table via
        /// PackUnpack.UnPack, or via the caster for anything else.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_SpeakBubble val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_SpeakBubble_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_SpeakBubble");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_SpeakBubble");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_SpeakBubble)objectCasters.GetCaster(typeof(game.ai.client.Action_SpeakBubble))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites an existing Action_SpeakBubble userdata's bytes in place. Tables and other
        /// non-userdata values throw.
        /// </summary>
        public void UpdategameaiclientAction_SpeakBubble(System.IntPtr L, int index, game.ai.client.Action_SpeakBubble val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_SpeakBubble_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_SpeakBubble");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_SpeakBubble " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_SpeedMulti
        int gameaiclientAction_SpeedMulti_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_SpeedMulti as a fresh 12-byte userdata tagged with its
        /// type id, allocated anew on every push.
        /// </summary>
        public void PushgameaiclientAction_SpeedMulti(System.IntPtr L, game.ai.client.Action_SpeedMulti val)
        {
            if (gameaiclientAction_SpeedMulti_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_SpeedMulti_TypeID = getTypeId(L, typeof(game.ai.client.Action_SpeedMulti), out is_first);
            }
            // 12-byte buffer for Action_SpeedMulti, filled from offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 12, gameaiclientAction_SpeedMulti_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_SpeedMulti " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_SpeedMulti from a tagged userdata, from a table, or through the caster.
        /// A same-sized Action_AutoMode or Action_BuffControl userdata fails the id check.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_SpeedMulti val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_SpeedMulti_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_SpeedMulti");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_SpeedMulti");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_SpeedMulti)objectCasters.GetCaster(typeof(game.ai.client.Action_SpeedMulti))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Overwrites an existing Action_SpeedMulti userdata's 12 bytes with val. Only a userdata
        /// with the matching id is accepted.
        /// </summary>
        public void UpdategameaiclientAction_SpeedMulti(System.IntPtr L, int index, game.ai.client.Action_SpeedMulti val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_SpeedMulti_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_SpeedMulti");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_SpeedMulti " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.ai.client.Action_Transform
        int gameaiclientAction_Transform_TypeID = -1;
        
        /// <summary>
        /// Pushes a game.ai.client.Action_Transform as a new 44-byte userdata tagged with its type
        /// id and filled by PackUnpack.Pack. There is no caching.
        /// </summary>
        public void PushgameaiclientAction_Transform(System.IntPtr L, game.ai.client.Action_Transform val)
        {
            if (gameaiclientAction_Transform_TypeID == -1)
            {
                bool is_first;
                gameaiclientAction_Transform_TypeID = getTypeId(L, typeof(game.ai.client.Action_Transform), out is_first);
            }
            // 44-byte buffer. The type id, not the size, is what separates it from the other
            // 44-byte types.
            var buff = LuaAPI.xlua_pushstruct(L, 44, gameaiclientAction_Transform_TypeID);
            if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
            {
                throw new Exception("pack fail fail for " + "game.ai.client.Action_Transform " + ",value=" + val.ToString());
            }
        }
        
        
        /// <summary>
        /// Reads an Action_Transform from a userdata with this type's id, from a table through
        /// PackUnpack.UnPack, or via the caster for other Lua types.
        /// </summary>
        public void Get(System.IntPtr L, int index, out game.ai.client.Action_Transform val)
        {
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_Transform_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_Transform");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if(!PackUnpack.UnPack(CopyByValue.instance, buff, 0, out val))
                {
                    throw new System.Exception("unpack fail for " + "game.ai.client.Action_Transform");
                }
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                PackUnpack.UnPack(CopyByValue.instance, this, L, index, out val);
                
            }
            else
            {
                val = (game.ai.client.Action_Transform)objectCasters.GetCaster(typeof(game.ai.client.Action_Transform))(L, index, null);
            }
            }
        
        
        /// <summary>
        /// Rewrites the bytes of an existing Action_Transform userdata in place. Non-userdata
        /// values, tables included, throw.
        /// </summary>
        public void UpdategameaiclientAction_Transform(System.IntPtr L, int index, game.ai.client.Action_Transform val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != gameaiclientAction_Transform_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "game.ai.client.Action_Transform");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!PackUnpack.Pack(CopyByValue.instance, buff, 0, val))
                {
                    throw new Exception("pack fail for " + "game.ai.client.Action_Transform " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.utils.tween.EasePathType
        int pureutilstweenEasePathType_TypeID = -1;
        /// <summary>
        /// Registry handle of the EasePathType per-value cache, resolved with the type id on the
        /// first push.
        /// </summary>
        int pureutilstweenEasePathType_EnumRef = -1;
        
        /// <summary>
        /// Pushes an EasePathType as a 4-byte int userdata, cached per value like EaseType: the
        /// first push of each int allocates, and later pushes return that same userdata.
        /// </summary>
        public void PushpureutilstweenEasePathType(System.IntPtr L, pure.utils.tween.EasePathType val)
        {
            if (pureutilstweenEasePathType_TypeID == -1)
            {
                bool is_first;
                pureutilstweenEasePathType_TypeID = getTypeId(L, typeof(pure.utils.tween.EasePathType), out is_first);
                if (pureutilstweenEasePathType_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.utils.tween.EasePathType));
                    pureutilstweenEasePathType_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // A hit leaves the cached userdata on the stack and ends the method without
            // allocating.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureutilstweenEasePathType_EnumRef) == 1)
            {
                return;
            }
            // Miss. A fresh 4-byte buffer tagged with the EasePathType id receives the int at
            // offset 0.
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureutilstweenEasePathType_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.utils.tween.EasePathType " + ",value=" + val.ToString());
            }
            LuaAPI.lua_getref(L, pureutilstweenEasePathType_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads an EasePathType from a userdata with this type's id by unpacking its int, or
        /// converts any other Lua value through the caster.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.utils.tween.EasePathType val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenEasePathType_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.EasePathType");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.utils.tween.EasePathType");
                }
                val = (pure.utils.tween.EasePathType)__gen_tmp;
            }
            else
            {
                val = (pure.utils.tween.EasePathType)objectCasters.GetCaster(typeof(pure.utils.tween.EasePathType))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Overwrites the int of an existing EasePathType userdata in place. Other userdata types
        /// and all non-userdata values throw.
        /// </summary>
        public void UpdatepureutilstweenEasePathType(System.IntPtr L, int index, pure.utils.tween.EasePathType val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenEasePathType_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.EasePathType");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.utils.tween.EasePathType " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.utils.tween.TweenTargetMode
        int pureutilstweenTweenTargetMode_TypeID = -1;
        /// <summary>
        /// Cache-table handle for TweenTargetMode, -1 until its first push on this instance.
        /// </summary>
        int pureutilstweenTweenTargetMode_EnumRef = -1;
        
        /// <summary>
        /// Pushes a TweenTargetMode as a cached 4-byte int userdata. Equal values share one
        /// userdata, and distinct values each get their own cache entry.
        /// </summary>
        public void PushpureutilstweenTweenTargetMode(System.IntPtr L, pure.utils.tween.TweenTargetMode val)
        {
            if (pureutilstweenTweenTargetMode_TypeID == -1)
            {
                bool is_first;
                pureutilstweenTweenTargetMode_TypeID = getTypeId(L, typeof(pure.utils.tween.TweenTargetMode), out is_first);
                if (pureutilstweenTweenTargetMode_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.utils.tween.TweenTargetMode));
                    pureutilstweenTweenTargetMode_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // Lookup by the value's int. For example, pushing the same mode twice allocates only
            // on the first call.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureutilstweenTweenTargetMode_EnumRef) == 1)
            {
                return;
            }
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureutilstweenTweenTargetMode_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.utils.tween.TweenTargetMode " + ",value=" + val.ToString());
            }
            // Stores the fresh userdata in the cache under its int. The pop that follows leaves
            // only the userdata pushed.
            LuaAPI.lua_getref(L, pureutilstweenTweenTargetMode_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a TweenTargetMode from a tagged userdata by unpacking its int, or through the
        /// caster for other Lua values. A mismatched userdata throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.utils.tween.TweenTargetMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenTargetMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenTargetMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.utils.tween.TweenTargetMode");
                }
                val = (pure.utils.tween.TweenTargetMode)__gen_tmp;
            }
            else
            {
                val = (pure.utils.tween.TweenTargetMode)objectCasters.GetCaster(typeof(pure.utils.tween.TweenTargetMode))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Writes a new int into an existing TweenTargetMode userdata in place. Non-userdata values
        /// throw.
        /// </summary>
        public void UpdatepureutilstweenTweenTargetMode(System.IntPtr L, int index, pure.utils.tween.TweenTargetMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenTargetMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenTargetMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.utils.tween.TweenTargetMode " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.utils.tween.TweenDirection
        int pureutilstweenTweenDirection_TypeID = -1;
        /// <summary>
        /// Registry handle of the TweenDirection cache table, set on first push together with the
        /// type id.
        /// </summary>
        int pureutilstweenTweenDirection_EnumRef = -1;
        
        /// <summary>
        /// Pushes a TweenDirection as a 4-byte userdata holding its int, reusing the cached
        /// userdata for any int already pushed on this instance.
        /// </summary>
        public void PushpureutilstweenTweenDirection(System.IntPtr L, pure.utils.tween.TweenDirection val)
        {
            if (pureutilstweenTweenDirection_TypeID == -1)
            {
                bool is_first;
                pureutilstweenTweenDirection_TypeID = getTypeId(L, typeof(pure.utils.tween.TweenDirection), out is_first);
                if (pureutilstweenTweenDirection_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.utils.tween.TweenDirection));
                    pureutilstweenTweenDirection_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // Returns at once when the cache already holds a userdata for this int, leaving that
            // userdata on the stack.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureutilstweenTweenDirection_EnumRef) == 1)
            {
                return;
            }
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureutilstweenTweenDirection_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.utils.tween.TweenDirection " + ",value=" + val.ToString());
            }
            LuaAPI.lua_getref(L, pureutilstweenTweenDirection_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            // Keyed by the int widened to long, so it matches the int the lookup at the top of the
            // method uses.
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a TweenDirection from a userdata with this type's id, by unpacking the int at
        /// offset 0, or via the caster for any other Lua value.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.utils.tween.TweenDirection val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenDirection_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenDirection");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.utils.tween.TweenDirection");
                }
                val = (pure.utils.tween.TweenDirection)__gen_tmp;
            }
            else
            {
                val = (pure.utils.tween.TweenDirection)objectCasters.GetCaster(typeof(pure.utils.tween.TweenDirection))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Overwrites the int inside an existing TweenDirection userdata in place. A userdata of
        /// another type or any non-userdata value throws.
        /// </summary>
        public void UpdatepureutilstweenTweenDirection(System.IntPtr L, int index, pure.utils.tween.TweenDirection val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureutilstweenTweenDirection_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.utils.tween.TweenDirection");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.utils.tween.TweenDirection " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //pure.ui.NumberField_Dll.NumberChangeMode
        int pureuiNumberField_DllNumberChangeMode_TypeID = -1;
        /// <summary>
        /// Cache-table handle for pure.ui.NumberField_Dll.NumberChangeMode, -1 until its first push
        /// on this instance.
        /// </summary>
        int pureuiNumberField_DllNumberChangeMode_EnumRef = -1;
        
        /// <summary>
        /// Pushes a NumberChangeMode as a cached 4-byte int userdata, allocating only on the first
        /// push of each int and returning the stored userdata after that.
        /// </summary>
        public void PushpureuiNumberField_DllNumberChangeMode(System.IntPtr L, pure.ui.NumberField_Dll.NumberChangeMode val)
        {
            if (pureuiNumberField_DllNumberChangeMode_TypeID == -1)
            {
                bool is_first;
                pureuiNumberField_DllNumberChangeMode_TypeID = getTypeId(L, typeof(pure.ui.NumberField_Dll.NumberChangeMode), out is_first);
                if (pureuiNumberField_DllNumberChangeMode_EnumRef == -1)
                {
                    Utils.LoadCSTable(L, typeof(pure.ui.NumberField_Dll.NumberChangeMode));
                    pureuiNumberField_DllNumberChangeMode_EnumRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                }
            }
            // A result of 1 means the cached userdata for this int is on the stack, so nothing
            // more is needed.
            if(LuaAPI.xlua_tryget_cachedud(L, (int)val, pureuiNumberField_DllNumberChangeMode_EnumRef) == 1)
            {
                return;
            }
            var buff = LuaAPI.xlua_pushstruct(L, 4, pureuiNumberField_DllNumberChangeMode_TypeID);
            if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
            {
                throw new Exception("pack fail fail for " + "pure.ui.NumberField_Dll.NumberChangeMode " + ",value=" + val.ToString());
            }
            LuaAPI.lua_getref(L, pureuiNumberField_DllNumberChangeMode_EnumRef);
            LuaAPI.lua_pushvalue(L, -2);
            // Adds the new userdata to the cache under its int, then the pop that follows removes
            // the table, so the net stack change is one value.
            LuaAPI.xlua_rawseti(L, -2, (long)(int)val);
            LuaAPI.lua_pop(L, 1);
        }
        
        
        /// <summary>
        /// Reads a NumberChangeMode from a tagged userdata's int, or through the caster for any
        /// other Lua type. A userdata with another id throws.
        /// </summary>
        public void Get(System.IntPtr L, int index, out pure.ui.NumberField_Dll.NumberChangeMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureuiNumberField_DllNumberChangeMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.ui.NumberField_Dll.NumberChangeMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                int __gen_tmp;
                if(!CopyByValue.instance.UnPack(buff, 0, out __gen_tmp))
                {
                    throw new System.Exception("unpack fail for " + "pure.ui.NumberField_Dll.NumberChangeMode");
                }
                val = (pure.ui.NumberField_Dll.NumberChangeMode)__gen_tmp;
            }
            else
            {
                val = (pure.ui.NumberField_Dll.NumberChangeMode)objectCasters.GetCaster(typeof(pure.ui.NumberField_Dll.NumberChangeMode))(L, index, null);
            }
            
            }
        
        
        /// <summary>
        /// Rewrites the int of an existing NumberChangeMode userdata in place. Only a userdata
        /// carrying this type's id is accepted.
        /// </summary>
        public void UpdatepureuiNumberField_DllNumberChangeMode(System.IntPtr L, int index, pure.ui.NumberField_Dll.NumberChangeMode val)
        {
            if (LuaAPI.lua_type(L, index) == LuaTypes.LUA_TUSERDATA)
            {
                if (LuaAPI.xlua_gettypeid(L, index) != pureuiNumberField_DllNumberChangeMode_TypeID)
                {
                    throw new System.Exception("invalid userdata for " + "pure.ui.NumberField_Dll.NumberChangeMode");
                }
                System.IntPtr buff = LuaAPI.lua_touserdata(L, index);
                if (!CopyByValue.instance.Pack(buff, 0, ((int)val)))
                {
                    throw new Exception("pack fail for " + "pure.ui.NumberField_Dll.NumberChangeMode " + ",value=" + val.ToString());
                }
            }
            else
            {
                throw new Exception("try to update a data with lua type:" + LuaAPI.lua_type(L, index).ToString());
            }
        }
        //game.mono.range.SightData
        
        public void Get(System.IntPtr L, int index, out game.mono.range.SightData val)
        {
            // Reads a SightData for the caster registered in Init. A userdata is taken as a C#
            // object through FastGetCSObj rather than unpacked from bytes, a table is copied field
            // by field into a new instance, and any other Lua type throws.
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            // Two shapes are accepted: userdata and table. Unlike the packed types, there is no
            // fallback to objectCasters here.
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                // There is no type-id check on this path. The cast itself throws if the object
                // held by the userdata is not a SightData.
                val = (game.mono.range.SightData)FastGetCSObj(L, index);
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                // Starts from a freshly constructed instance, so any field missing from the table
                // keeps whatever value the constructor gives it.
                val = new game.mono.range.SightData();
                // Saves the stack height so that each value LoadField pushes can be addressed as
                // top + 1, the slot just above, wherever index itself points.
                int top = LuaAPI.lua_gettop(L);
                // For a table holding a type entry, LoadField leaves that entry at top + 1 and
                // returns true. The Get overload chosen by the declared type of val.type then
                // converts it into the field.
                if(Utils.LoadField(L, index, "type"))
                {
                    Get(L, top + 1, out val.type);
                }
                // Popped whether LoadField returned true or false, so that call must leave exactly
                // one value either way. This keeps the height back at top before the next field is
                // loaded.
                LuaAPI.lua_pop(L, 1);
                // Same pattern for radius. An absent key skips the Get but still needs the pop
                // below.
                if(Utils.LoadField(L, index, "radius"))
                {
                    Get(L, top + 1, out val.radius);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "angle"))
                {
                    Get(L, top + 1, out val.angle);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "thickness"))
                {
                    Get(L, top + 1, out val.thickness);
                }
                LuaAPI.lua_pop(L, 1);
                // The Get overload for offset is picked by that field's declared type. It may be
                // one of the packed-type overloads in this class, which would then accept a
                // userdata or a table at top + 1.
                if(Utils.LoadField(L, index, "offset"))
                {
                    Get(L,top + 1, out val.offset);
                }
                LuaAPI.lua_pop(L, 1);

                // Last field read. After its pop the stack is back to the saved height, and the
                // method has pushed nothing overall.
                if(Utils.LoadField(L, index, "rotate"))
                {
                    Get(L, top + 1, out val.rotate);
                }
                LuaAPI.lua_pop(L, 1);

                
            }
            else
            {
                // Thrown for numbers, strings, nil and every other non-userdata, non-table value.
                // The message names both the Lua type and SightData.
                throw new Exception("can not cast "+LuaAPI.lua_type(L, index).ToString()+" to "+typeof(game.mono.range.SightData));
            }
        }
        
        //game.ai.machine.vo.DamageCalc
        
        public void Get(System.IntPtr L, int index, out game.ai.machine.vo.DamageCalc val)
        {
            // Reads a DamageCalc for the caster registered in Init. A userdata is taken as a C#
            // object via FastGetCSObj, a table is copied into a new instance one named field at a
            // time, and any other Lua type throws.
            LuaTypes lua_type = LuaAPI.lua_type(L, index);
            if (lua_type == LuaTypes.LUA_TUSERDATA)
            {
                // The cast decides the type here, because no type id is compared. An object of
                // another type makes the cast throw.
                val = (game.ai.machine.vo.DamageCalc)FastGetCSObj(L, index);
            }
            else if(lua_type == LuaTypes.LUA_TTABLE)
            {
                // Fields whose keys are absent from the table keep the value the new instance is
                // constructed with.
                val = new game.ai.machine.vo.DamageCalc();
                // Saved height. Each field is read from top + 1 because LoadField pushes its value
                // just above this height.
                int top = LuaAPI.lua_gettop(L);
                // Every LoadField below is followed by one pop whether or not it found the key, so
                // the stack returns to top after each of the thirteen fields.
                if(Utils.LoadField(L, index, "moveIndex"))
                {
                    Get(L, top + 1, out val.moveIndex);
                }
                // Restores the saved height before the next field. If this pop were dropped, every
                // later top + 1 read would point one slot too low, at a stale value.
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "scope"))
                {
                    Get(L, top + 1, out val.scope);
                }
                LuaAPI.lua_pop(L, 1);
                // Each Get call is resolved by the declared type of its field, so a field of a
                // packed type from this class accepts a userdata or a table value as well.
                if(Utils.LoadField(L, index, "elementMode"))
                {
                    Get(L, top + 1, out val.elementMode);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "rangeMode"))
                {
                    Get(L, top + 1, out val.rangeMode);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "ceoffMode"))
                {
                    Get(L, top + 1, out val.ceoffMode);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "weaponMode"))
                {
                    Get(L, top + 1, out val.weaponMode);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "attackAngle"))
                {
                    Get(L, top + 1, out val.attackAngle);
                }
                LuaAPI.lua_pop(L, 1);
                // The field names here are looked up in the table exactly as spelled. A Lua table
                // using any other key for a field leaves that field at its initial value.
                if(Utils.LoadField(L, index, "hitQty"))
                {
                    Get(L, top + 1, out val.hitQty);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "totalHitQty"))
                {
                    Get(L, top + 1, out val.totalHitQty);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "fxIndex"))
                {
                    Get(L, top + 1, out val.fxIndex);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "shield"))
                {
                    Get(L, top + 1, out val.shield);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "pushDistance"))
                {
                    Get(L, top + 1, out val.pushDistance);
                }
                LuaAPI.lua_pop(L, 1);
                if(Utils.LoadField(L, index, "targetOnAir"))
                {
                    Get(L, top + 1, out val.targetOnAir);
                }
                // Pop for the thirteenth and last field. The stack is now back at the saved
                // height, so the method leaves nothing behind.
                LuaAPI.lua_pop(L, 1);

                
            }
            else
            {
                // Thrown for any Lua value that is neither a userdata nor a table. The message
                // names the Lua type and DamageCalc.
                throw new Exception("can not cast "+LuaAPI.lua_type(L, index).ToString()+" to "+typeof(game.ai.machine.vo.DamageCalc));
            }
        }
        
        
    }
}
