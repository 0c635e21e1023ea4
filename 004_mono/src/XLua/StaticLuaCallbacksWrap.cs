/*
 * Moves single array elements between C# arrays and the Lua stack for a fixed list of element
 * types, using one typed call per type. Both methods first require the translator to also be an
 * XLua.WrapPusher. They then compare the array's Type against their list in order, cast obj to the
 * first exact match and copy one element across. On a match they return true; otherwise they
 * return false and change nothing. The read method pushes the element onto the stack, the write
 * method reads a stack value into the array slot, and the write list holds two types the read list
 * lacks.
 */
namespace XLua
{
    using System;
    using UnityEngine;
    
    /// <summary>
    /// Holds no fields, so each call depends only on its arguments and both methods can run in any
    /// order.
    /// </summary>
    public static class StaticLuaCallbacksWrap
    {
        /// <summary>
        /// Pushes element index of obj onto the stack of the Lua state L with the WrapPusher method
        /// for that element type and returns true, or returns false with nothing pushed. index is
        /// used unchanged as a zero-based C# array index. No bounds check or catch happens here, so
        /// a bad index surfaces as IndexOutOfRangeException from the array access and propagates to
        /// the caller.
        /// </summary>
        internal static bool __tryArrayGet(System.Type type, System.IntPtr L, XLua.ObjectTranslator translator, object obj, int index)
        {
            // The as cast yields null instead of throwing when translator is some other
            // ObjectTranslator, which is what lets the next check bail out quietly.
            XLua.WrapPusher Pusher = translator as XLua.WrapPusher;
            // Checked before any type test: without a WrapPusher even a listed array type returns
            // false, the same result the caller gets for an unknown type.
            if (Pusher == null)
            {
                return false;
            }
            // Each test is exact Type equality, so only an array whose runtime element type is
            // exactly the listed one matches; an array of a derived element type falls through to
            // false. No two listed types are equal, so the order only changes how many comparisons
            // run before a match, never which branch wins.
            if (type == typeof(pure.utils.tween.EaseType[]))
            {
                // The cast relies on type describing obj: if obj were a different array type or
                // null, as would give null and the indexing below would throw
                // NullReferenceException rather than return false.
                pure.utils.tween.EaseType[] _incoming = obj as pure.utils.tween.EaseType[];
                // Each push method name is the element's full type name with the dots removed, so
                // pure.utils.tween.EaseType maps to PushpureutilstweenEaseType; listing a new type
                // needs a WrapPusher method named by the same scheme.
                Pusher.PushpureutilstweenEaseType(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenParamater[]))
            {
                // A null obj reaches this cast too and is only noticed when the element access
                // below throws NullReferenceException.
                pure.utils.tween.TweenParamater[] _incoming = obj as pure.utils.tween.TweenParamater[];
                // The spelling TweenParamater appears both in the type name and in the push method
                // name, so renaming one side alone stops this line from compiling.
                Pusher.PushpureutilstweenTweenParamater(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenGroupMode[]))
            {
                // TweenGroupMode and TweenState follow the same three steps; every branch repeats
                // cast, push, return true with only the types changed.
                pure.utils.tween.TweenGroupMode[] _incoming = obj as pure.utils.tween.TweenGroupMode[];
                Pusher.PushpureutilstweenTweenGroupMode(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenState[]))
            {
                pure.utils.tween.TweenState[] _incoming = obj as pure.utils.tween.TweenState[];
                Pusher.PushpureutilstweenTweenState(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.utils.mathTools.HashCode[]))
            {
                // The fully qualified name binds to the project's pure.utils.mathTools.HashCode
                // even though using System is in effect, so no other HashCode can match here.
                // Lua's usual 1-based positions are not shifted in this method: index 1 reads the
                // second element.
                pure.utils.mathTools.HashCode[] _incoming = obj as pure.utils.mathTools.HashCode[];
                Pusher.PushpureutilsmathToolsHashCode(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.utils.input.ButtonStatus[]))
            {
                // For an empty ButtonStatus[] every index is out of range, so a matched type still
                // ends in IndexOutOfRangeException rather than in false.
                pure.utils.input.ButtonStatus[] _incoming = obj as pure.utils.input.ButtonStatus[];
                Pusher.PushpureutilsinputButtonStatus(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.ui.MovieEvent[]))
            {
                // MovieEvent and UITweenParameter come from pure.ui and map to
                // PushpureuiMovieEvent and PushpureuiUITweenParameter under the same name-joining
                // rule.
                pure.ui.MovieEvent[] _incoming = obj as pure.ui.MovieEvent[];
                Pusher.PushpureuiMovieEvent(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.ui.UITweenParameter[]))
            {
                pure.ui.UITweenParameter[] _incoming = obj as pure.ui.UITweenParameter[];
                Pusher.PushpureuiUITweenParameter(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.ui.PRepeatImage_Dll.Direction[]))
            {
                // Direction is nested in PRepeatImage_Dll; the push name joins both levels, giving
                // PushpureuiPRepeatImage_DllDirection.
                pure.ui.PRepeatImage_Dll.Direction[] _incoming = obj as pure.ui.PRepeatImage_Dll.Direction[];
                Pusher.PushpureuiPRepeatImage_DllDirection(L, _incoming[index]);
                return true;
            }
            if (type == typeof(UnityEngine.Vector2[]))
            {
                UnityEngine.Vector2[] _incoming = obj as UnityEngine.Vector2[];
                // UnityEngine.Vector2 is a struct, so _incoming[index] hands the push a copy and
                // the push cannot alter the array slot; changing the slot needs __tryArraySet.
                Pusher.PushUnityEngineVector2(L, _incoming[index]);
                return true;
            }
            if (type == typeof(UnityEngine.Vector3[]))
            {
                UnityEngine.Vector3[] _incoming = obj as UnityEngine.Vector3[];
                Pusher.PushUnityEngineVector3(L, _incoming[index]);
                return true;
            }
            if (type == typeof(UnityEngine.Vector4[]))
            {
                UnityEngine.Vector4[] _incoming = obj as UnityEngine.Vector4[];
                Pusher.PushUnityEngineVector4(L, _incoming[index]);
                return true;
            }
            if (type == typeof(UnityEngine.Color[]))
            {
                // Only exact Color[] matches; a Color32[] appears in neither list, so its elements
                // are not handled here and the method returns false.
                UnityEngine.Color[] _incoming = obj as UnityEngine.Color[];
                Pusher.PushUnityEngineColor(L, _incoming[index]);
                return true;
            }
            if (type == typeof(UnityEngine.Quaternion[]))
            {
                // Quaternion, Ray, Bounds and Ray2D are Unity structs like the vectors, so each is
                // passed to its push method as a copy of the element.
                UnityEngine.Quaternion[] _incoming = obj as UnityEngine.Quaternion[];
                Pusher.PushUnityEngineQuaternion(L, _incoming[index]);
                return true;
            }
            if (type == typeof(UnityEngine.Ray[]))
            {
                UnityEngine.Ray[] _incoming = obj as UnityEngine.Ray[];
                Pusher.PushUnityEngineRay(L, _incoming[index]);
                return true;
            }
            if (type == typeof(UnityEngine.Bounds[]))
            {
                UnityEngine.Bounds[] _incoming = obj as UnityEngine.Bounds[];
                Pusher.PushUnityEngineBounds(L, _incoming[index]);
                return true;
            }
            if (type == typeof(UnityEngine.Ray2D[]))
            {
                UnityEngine.Ray2D[] _incoming = obj as UnityEngine.Ray2D[];
                Pusher.PushUnityEngineRay2D(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ui.ScrollVO[]))
            {
                // From here the list moves to game namespaces; game.ui.ScrollVO maps to
                // PushgameuiScrollVO.
                game.ui.ScrollVO[] _incoming = obj as game.ui.ScrollVO[];
                Pusher.PushgameuiScrollVO(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.mono.manager.SceneSpecialMode[]))
            {
                // SceneSpecialMode and AvatarCondition come from different game.mono namespaces,
                // so their push names differ in the middle segment:
                // PushgamemonomanagerSceneSpecialMode and PushgamemonoavatarAvatarCondition.
                game.mono.manager.SceneSpecialMode[] _incoming = obj as game.mono.manager.SceneSpecialMode[];
                Pusher.PushgamemonomanagerSceneSpecialMode(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.mono.avatar.AvatarCondition[]))
            {
                game.mono.avatar.AvatarCondition[] _incoming = obj as game.mono.avatar.AvatarCondition[];
                Pusher.PushgamemonoavatarAvatarCondition(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.entity.OperationCode[]))
            {
                // OperationCode and OperationVO share game.ai.entity but are separate types with
                // separate push methods; no branch handles more than one array type.
                game.ai.entity.OperationCode[] _incoming = obj as game.ai.entity.OperationCode[];
                Pusher.PushgameaientityOperationCode(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.entity.OperationVO[]))
            {
                game.ai.entity.OperationVO[] _incoming = obj as game.ai.entity.OperationVO[];
                Pusher.PushgameaientityOperationVO(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.entity.avatar.RenderSlot[]))
            {
                // A deeper namespace only lengthens the name: game.ai.entity.avatar.RenderSlot
                // becomes PushgameaientityavatarRenderSlot.
                game.ai.entity.avatar.RenderSlot[] _incoming = obj as game.ai.entity.avatar.RenderSlot[];
                Pusher.PushgameaientityavatarRenderSlot(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.personality.NpcPropertyUnit[]))
            {
                game.ai.personality.NpcPropertyUnit[] _incoming = obj as game.ai.personality.NpcPropertyUnit[];
                Pusher.PushgameaipersonalityNpcPropertyUnit(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.AnimVO[]))
            {
                // The game.ai.machine.vo types from AnimVO to FightResult occupy positions 25 to
                // 30 of the 49 read tests.
                game.ai.machine.vo.AnimVO[] _incoming = obj as game.ai.machine.vo.AnimVO[];
                Pusher.PushgameaimachinevoAnimVO(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.SkillCeoffModifier[]))
            {
                game.ai.machine.vo.SkillCeoffModifier[] _incoming = obj as game.ai.machine.vo.SkillCeoffModifier[];
                // SkillCeoffModifier is spelled the same in the type and the push name; both must
                // change together.
                Pusher.PushgameaimachinevoSkillCeoffModifier(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.SkillRetrieverInfo[]))
            {
                game.ai.machine.vo.SkillRetrieverInfo[] _incoming = obj as game.ai.machine.vo.SkillRetrieverInfo[];
                Pusher.PushgameaimachinevoSkillRetrieverInfo(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.FxBuffVO[]))
            {
                game.ai.machine.vo.FxBuffVO[] _incoming = obj as game.ai.machine.vo.FxBuffVO[];
                Pusher.PushgameaimachinevoFxBuffVO(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.ComboVO[]))
            {
                game.ai.machine.vo.ComboVO[] _incoming = obj as game.ai.machine.vo.ComboVO[];
                Pusher.PushgameaimachinevoComboVO(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.FightResult[]))
            {
                game.ai.machine.vo.FightResult[] _incoming = obj as game.ai.machine.vo.FightResult[];
                Pusher.PushgameaimachinevoFightResult(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_AIMode[]))
            {
                // The game.ai.client Action_ types form fifteen consecutive branches; the
                // underscore survives in the push name, as in PushgameaiclientAction_AIMode.
                game.ai.client.Action_AIMode[] _incoming = obj as game.ai.client.Action_AIMode[];
                Pusher.PushgameaiclientAction_AIMode(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_Animation[]))
            {
                game.ai.client.Action_Animation[] _incoming = obj as game.ai.client.Action_Animation[];
                Pusher.PushgameaiclientAction_Animation(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_AutoMode[]))
            {
                game.ai.client.Action_AutoMode[] _incoming = obj as game.ai.client.Action_AutoMode[];
                Pusher.PushgameaiclientAction_AutoMode(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BuffControl[]))
            {
                game.ai.client.Action_BuffControl[] _incoming = obj as game.ai.client.Action_BuffControl[];
                Pusher.PushgameaiclientAction_BuffControl(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BuffShow[]))
            {
                game.ai.client.Action_BuffShow[] _incoming = obj as game.ai.client.Action_BuffShow[];
                Pusher.PushgameaiclientAction_BuffShow(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BulletAdd[]))
            {
                game.ai.client.Action_BulletAdd[] _incoming = obj as game.ai.client.Action_BulletAdd[];
                Pusher.PushgameaiclientAction_BulletAdd(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BulletTransform[]))
            {
                game.ai.client.Action_BulletTransform[] _incoming = obj as game.ai.client.Action_BulletTransform[];
                Pusher.PushgameaiclientAction_BulletTransform(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BulletBind[]))
            {
                game.ai.client.Action_BulletBind[] _incoming = obj as game.ai.client.Action_BulletBind[];
                Pusher.PushgameaiclientAction_BulletBind(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_IOLock[]))
            {
                game.ai.client.Action_IOLock[] _incoming = obj as game.ai.client.Action_IOLock[];
                Pusher.PushgameaiclientAction_IOLock(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_RemoveEntity[]))
            {
                game.ai.client.Action_RemoveEntity[] _incoming = obj as game.ai.client.Action_RemoveEntity[];
                Pusher.PushgameaiclientAction_RemoveEntity(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_ShaderSlot[]))
            {
                game.ai.client.Action_ShaderSlot[] _incoming = obj as game.ai.client.Action_ShaderSlot[];
                Pusher.PushgameaiclientAction_ShaderSlot(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_SkillLocate[]))
            {
                game.ai.client.Action_SkillLocate[] _incoming = obj as game.ai.client.Action_SkillLocate[];
                Pusher.PushgameaiclientAction_SkillLocate(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_SpeakBubble[]))
            {
                game.ai.client.Action_SpeakBubble[] _incoming = obj as game.ai.client.Action_SpeakBubble[];
                Pusher.PushgameaiclientAction_SpeakBubble(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_SpeedMulti[]))
            {
                game.ai.client.Action_SpeedMulti[] _incoming = obj as game.ai.client.Action_SpeedMulti[];
                Pusher.PushgameaiclientAction_SpeedMulti(L, _incoming[index]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_Transform[]))
            {
                game.ai.client.Action_Transform[] _incoming = obj as game.ai.client.Action_Transform[];
                Pusher.PushgameaiclientAction_Transform(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.utils.tween.EasePathType[]))
            {
                // EasePathType, TweenTargetMode and TweenDirection share pure.utils.tween with the
                // first four types but are tested after all game types, which only affects lookup
                // cost.
                pure.utils.tween.EasePathType[] _incoming = obj as pure.utils.tween.EasePathType[];
                Pusher.PushpureutilstweenEasePathType(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenTargetMode[]))
            {
                pure.utils.tween.TweenTargetMode[] _incoming = obj as pure.utils.tween.TweenTargetMode[];
                Pusher.PushpureutilstweenTweenTargetMode(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenDirection[]))
            {
                pure.utils.tween.TweenDirection[] _incoming = obj as pure.utils.tween.TweenDirection[];
                Pusher.PushpureutilstweenTweenDirection(L, _incoming[index]);
                return true;
            }
            if (type == typeof(pure.ui.NumberField_Dll.NumberChangeMode[]))
            {
                // NumberChangeMode is the 49th and last read test, so a
                // NumberField_Dll.NumberChangeMode[] costs 49 Type comparisons before it matches.
                pure.ui.NumberField_Dll.NumberChangeMode[] _incoming = obj as pure.ui.NumberField_Dll.NumberChangeMode[];
                Pusher.PushpureuiNumberField_DllNumberChangeMode(L, _incoming[index]);
                return true;
            }
            // Reached after all 49 tests fail, for example for an int[] or string[] since no
            // primitive or string array is listed; nothing has been pushed.
            return false;
        }
        
        /// <summary>
        /// Reads the Lua value at stack position obj_idx and stores it into slot array_idx of obj
        /// through the matching WrapPusher Get overload, then returns true. It returns false with
        /// the array unchanged when no branch applies. array_idx is the zero-based C# slot and
        /// obj_idx a Lua stack index: array_idx 2 with obj_idx 3 overwrites element 2 with the
        /// value at stack position 3. An array_idx outside 0..Length-1 throws
        /// IndexOutOfRangeException before Get is called.
        /// </summary>
        internal static bool __tryArraySet(System.Type type, System.IntPtr L, XLua.ObjectTranslator translator, object obj, int array_idx, int obj_idx)
        {
            // Same guard as the read path: a translator that is not a WrapPusher makes every type,
            // listed or not, return false.
            XLua.WrapPusher Pusher = translator as XLua.WrapPusher;
            if (Pusher == null)
            {
                return false;
            }
            // Unlike the read path there is no per-type method name: every branch calls an
            // overloaded Get, and the compiler picks the overload from the out argument's element
            // type, so a new type needs a Get(IntPtr, int, out T) overload for it.
            if (type == typeof(pure.utils.tween.EaseType[]))
            {
                pure.utils.tween.EaseType[] _outgoing = obj as pure.utils.tween.EaseType[];
                // out _outgoing[array_idx] passes a reference to the array slot itself, so Get
                // writes straight into the array with no temporary. C# requires the callee to
                // assign an out parameter before returning normally, so the slot is always
                // overwritten when Get returns without throwing.
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenParamater[]))
            {
                pure.utils.tween.TweenParamater[] _outgoing = obj as pure.utils.tween.TweenParamater[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenGroupMode[]))
            {
                pure.utils.tween.TweenGroupMode[] _outgoing = obj as pure.utils.tween.TweenGroupMode[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenState[]))
            {
                pure.utils.tween.TweenState[] _outgoing = obj as pure.utils.tween.TweenState[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.utils.mathTools.HashCode[]))
            {
                pure.utils.mathTools.HashCode[] _outgoing = obj as pure.utils.mathTools.HashCode[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.utils.input.ButtonStatus[]))
            {
                pure.utils.input.ButtonStatus[] _outgoing = obj as pure.utils.input.ButtonStatus[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.ui.MovieEvent[]))
            {
                pure.ui.MovieEvent[] _outgoing = obj as pure.ui.MovieEvent[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.ui.UITweenParameter[]))
            {
                pure.ui.UITweenParameter[] _outgoing = obj as pure.ui.UITweenParameter[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.ui.PRepeatImage_Dll.Direction[]))
            {
                pure.ui.PRepeatImage_Dll.Direction[] _outgoing = obj as pure.ui.PRepeatImage_Dll.Direction[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(UnityEngine.Vector2[]))
            {
                UnityEngine.Vector2[] _outgoing = obj as UnityEngine.Vector2[];
                // For the Unity struct types no part of the old slot value can survive a normal
                // return, because every field of an out struct must be assigned before Get
                // returns.
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(UnityEngine.Vector3[]))
            {
                UnityEngine.Vector3[] _outgoing = obj as UnityEngine.Vector3[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(UnityEngine.Vector4[]))
            {
                UnityEngine.Vector4[] _outgoing = obj as UnityEngine.Vector4[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(UnityEngine.Color[]))
            {
                UnityEngine.Color[] _outgoing = obj as UnityEngine.Color[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(UnityEngine.Quaternion[]))
            {
                UnityEngine.Quaternion[] _outgoing = obj as UnityEngine.Quaternion[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(UnityEngine.Ray[]))
            {
                UnityEngine.Ray[] _outgoing = obj as UnityEngine.Ray[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(UnityEngine.Bounds[]))
            {
                UnityEngine.Bounds[] _outgoing = obj as UnityEngine.Bounds[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(UnityEngine.Ray2D[]))
            {
                UnityEngine.Ray2D[] _outgoing = obj as UnityEngine.Ray2D[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ui.ScrollVO[]))
            {
                game.ui.ScrollVO[] _outgoing = obj as game.ui.ScrollVO[];
                // VO types such as ScrollVO, OperationVO and AnimVO are handled exactly like enums
                // and Unity structs; the method makes no distinction between kinds of element
                // type.
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.mono.manager.SceneSpecialMode[]))
            {
                game.mono.manager.SceneSpecialMode[] _outgoing = obj as game.mono.manager.SceneSpecialMode[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.mono.avatar.AvatarCondition[]))
            {
                game.mono.avatar.AvatarCondition[] _outgoing = obj as game.mono.avatar.AvatarCondition[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.entity.OperationCode[]))
            {
                game.ai.entity.OperationCode[] _outgoing = obj as game.ai.entity.OperationCode[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.entity.OperationVO[]))
            {
                game.ai.entity.OperationVO[] _outgoing = obj as game.ai.entity.OperationVO[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.entity.avatar.RenderSlot[]))
            {
                game.ai.entity.avatar.RenderSlot[] _outgoing = obj as game.ai.entity.avatar.RenderSlot[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.personality.NpcPropertyUnit[]))
            {
                game.ai.personality.NpcPropertyUnit[] _outgoing = obj as game.ai.personality.NpcPropertyUnit[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.AnimVO[]))
            {
                game.ai.machine.vo.AnimVO[] _outgoing = obj as game.ai.machine.vo.AnimVO[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.SkillCeoffModifier[]))
            {
                game.ai.machine.vo.SkillCeoffModifier[] _outgoing = obj as game.ai.machine.vo.SkillCeoffModifier[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.SkillRetrieverInfo[]))
            {
                game.ai.machine.vo.SkillRetrieverInfo[] _outgoing = obj as game.ai.machine.vo.SkillRetrieverInfo[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.FxBuffVO[]))
            {
                game.ai.machine.vo.FxBuffVO[] _outgoing = obj as game.ai.machine.vo.FxBuffVO[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.ComboVO[]))
            {
                game.ai.machine.vo.ComboVO[] _outgoing = obj as game.ai.machine.vo.ComboVO[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.FightResult[]))
            {
                game.ai.machine.vo.FightResult[] _outgoing = obj as game.ai.machine.vo.FightResult[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_AIMode[]))
            {
                game.ai.client.Action_AIMode[] _outgoing = obj as game.ai.client.Action_AIMode[];
                // The fifteen Action_ branches mirror the read side one for one and in the same
                // order.
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_Animation[]))
            {
                game.ai.client.Action_Animation[] _outgoing = obj as game.ai.client.Action_Animation[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_AutoMode[]))
            {
                game.ai.client.Action_AutoMode[] _outgoing = obj as game.ai.client.Action_AutoMode[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BuffControl[]))
            {
                game.ai.client.Action_BuffControl[] _outgoing = obj as game.ai.client.Action_BuffControl[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BuffShow[]))
            {
                game.ai.client.Action_BuffShow[] _outgoing = obj as game.ai.client.Action_BuffShow[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BulletAdd[]))
            {
                game.ai.client.Action_BulletAdd[] _outgoing = obj as game.ai.client.Action_BulletAdd[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BulletTransform[]))
            {
                game.ai.client.Action_BulletTransform[] _outgoing = obj as game.ai.client.Action_BulletTransform[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_BulletBind[]))
            {
                game.ai.client.Action_BulletBind[] _outgoing = obj as game.ai.client.Action_BulletBind[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_IOLock[]))
            {
                game.ai.client.Action_IOLock[] _outgoing = obj as game.ai.client.Action_IOLock[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_RemoveEntity[]))
            {
                game.ai.client.Action_RemoveEntity[] _outgoing = obj as game.ai.client.Action_RemoveEntity[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_ShaderSlot[]))
            {
                game.ai.client.Action_ShaderSlot[] _outgoing = obj as game.ai.client.Action_ShaderSlot[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_SkillLocate[]))
            {
                game.ai.client.Action_SkillLocate[] _outgoing = obj as game.ai.client.Action_SkillLocate[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_SpeakBubble[]))
            {
                game.ai.client.Action_SpeakBubble[] _outgoing = obj as game.ai.client.Action_SpeakBubble[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_SpeedMulti[]))
            {
                game.ai.client.Action_SpeedMulti[] _outgoing = obj as game.ai.client.Action_SpeedMulti[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.client.Action_Transform[]))
            {
                game.ai.client.Action_Transform[] _outgoing = obj as game.ai.client.Action_Transform[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.utils.tween.EasePathType[]))
            {
                pure.utils.tween.EasePathType[] _outgoing = obj as pure.utils.tween.EasePathType[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenTargetMode[]))
            {
                pure.utils.tween.TweenTargetMode[] _outgoing = obj as pure.utils.tween.TweenTargetMode[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.utils.tween.TweenDirection[]))
            {
                pure.utils.tween.TweenDirection[] _outgoing = obj as pure.utils.tween.TweenDirection[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(pure.ui.NumberField_Dll.NumberChangeMode[]))
            {
                pure.ui.NumberField_Dll.NumberChangeMode[] _outgoing = obj as pure.ui.NumberField_Dll.NumberChangeMode[];
                // Through this branch the write list matches the read list in content and order,
                // 49 types in all.
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.mono.range.SightData[]))
            {
                game.mono.range.SightData[] _outgoing = obj as game.mono.range.SightData[];
                // SightData and DamageCalc are the 50th and 51st write tests and have no branch in
                // __tryArrayGet, so reading one of their elements returns false there while
                // writing one returns true here.
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            if (type == typeof(game.ai.machine.vo.DamageCalc[]))
            {
                game.ai.machine.vo.DamageCalc[] _outgoing = obj as game.ai.machine.vo.DamageCalc[];
                Pusher.Get(L, obj_idx, out _outgoing[array_idx]);
                return true;
            }
            // Unlisted array types end here after 51 failed comparisons, with the array unchanged
            // and no Get call made.
            return false;
        }
    }
}
