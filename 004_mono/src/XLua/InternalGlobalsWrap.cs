using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using System.Dynamic;
using XLua.LuaDLL;

#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif
namespace XLua
{
    internal class InternalGlobalsWrap
    {
        
        public static void Initialize()
        {
        }
        
        
        static InternalGlobalsWrap()
        {
            Dictionary<Type, IEnumerable<MethodInfo>> extensionMethodMap = new Dictionary<Type, IEnumerable<MethodInfo>>();
            extensionMethodMap[typeof(UnityEngine.RectTransform)] = new List<MethodInfo>() {
                new __GEN_DELEGATE0(pure.utils.tween.@extension.TweenRectTransformExtentions.ShakePosition).Method,
                new __GEN_DELEGATE1(pure.utils.tween.@extension.TweenRectTransformExtentions.TweenMoveFrom).Method,
                new __GEN_DELEGATE2(pure.utils.tween.@extension.TweenRectTransformExtentions.TweenMoveTo).Method,
                new __GEN_DELEGATE3(pure.utils.tween.@extension.TweenRectTransformExtentions.TweenPosition).Method,
                new __GEN_DELEGATE4(pure.utils.tween.@extension.TweenRectTransformExtentions.TweenPath).Method,
                new __GEN_DELEGATE5(pure.utils.tween.@extension.TweenRectTransformExtentions.TweenPath).Method,
                new __GEN_DELEGATE6(pure.utils.tween.@extension.TweenRectTransformExtentions.TweenPath).Method,
                new __GEN_DELEGATE7(pure.ui.RectTransformExtensions.GetLocalRect).Method,
                new __GEN_DELEGATE8(pure.ui.RectTransformExtensions.GetDistanceTo).Method,
                new __GEN_DELEGATE9(pure.ui.RectTransformExtensions.CalcScreenArea).Method,
                new __GEN_DELEGATE10(pure.ui.RectTransformExtensions.GetScreenBounds).Method,
                new __GEN_DELEGATE11(pure.ui.RectTransformExtensions.GetBounds).Method,
                new __GEN_DELEGATE12(pure.ui.RectTransformExtensions.Snap).Method,
                new __GEN_DELEGATE13(pure.ui.RectTransformExtensions.Snap).Method,
                new __GEN_DELEGATE14(pure.ui.RectTransformExtensions.Snap).Method,
                new __GEN_DELEGATE15(pure.ui.RectTransformExtensions.Snap).Method,
                new __GEN_DELEGATE16(pure.ui.RectTransformExtensions.Place).Method
            };
            extensionMethodMap[typeof(System.DateTime)] = new List<MethodInfo>() {
                new __GEN_DELEGATE17(pure.ticker.SystemTime.Stamp).Method
            };
            InternalGlobals.extensionMethodMap = extensionMethodMap;
            InternalGlobals.genTryArrayGetPtr = StaticLuaCallbacksWrap.__tryArrayGet;
            InternalGlobals.genTryArraySetPtr = StaticLuaCallbacksWrap.__tryArraySet;
        }
        
        public InternalGlobalsWrap()
        {
        }

        private delegate pure.utils.tween.TweenShake __GEN_DELEGATE0(UnityEngine.RectTransform transform);
        private delegate pure.utils.tween.TweenLite<UnityEngine.Vector2> __GEN_DELEGATE1(UnityEngine.RectTransform transform, UnityEngine.Vector2 startPosition);
        private delegate pure.utils.tween.TweenLite<UnityEngine.Vector2> __GEN_DELEGATE2(UnityEngine.RectTransform transform, UnityEngine.Vector2 endPosition);
        private delegate pure.utils.tween.TweenLite<UnityEngine.Vector2> __GEN_DELEGATE3(UnityEngine.RectTransform transform);
        private delegate pure.utils.tween.TweenLite<UnityEngine.Vector3> __GEN_DELEGATE4(UnityEngine.RectTransform transform, UnityEngine.Vector3[] path);
        private delegate pure.utils.tween.TweenLite<UnityEngine.Vector3> __GEN_DELEGATE5(UnityEngine.RectTransform transform, UnityEngine.Vector3[] path, pure.utils.tween.EasePathType pathType);
        private delegate pure.utils.tween.TweenLite<UnityEngine.Vector3> __GEN_DELEGATE6(UnityEngine.RectTransform transform, UnityEngine.Vector3[] path, pure.utils.tween.EasePathType pathType, bool updateRotation);
        private delegate UnityEngine.Rect __GEN_DELEGATE7(UnityEngine.RectTransform transform);
        private delegate UnityEngine.Vector2 __GEN_DELEGATE8(UnityEngine.RectTransform transform, UnityEngine.RectTransform.Edge edgeX, UnityEngine.RectTransform.Edge edgeY);
        private delegate UnityEngine.Rect __GEN_DELEGATE9(UnityEngine.RectTransform transform);
        private delegate UnityEngine.Rect __GEN_DELEGATE10(UnityEngine.RectTransform transform);
        private delegate UnityEngine.Rect __GEN_DELEGATE11(UnityEngine.RectTransform transform, UnityEngine.RectTransform targetCoordinator);
        private delegate void __GEN_DELEGATE12(UnityEngine.RectTransform transform, UnityEngine.RectTransform target);
        private delegate void __GEN_DELEGATE13(UnityEngine.RectTransform transform, UnityEngine.RectTransform target, int axis);
        private delegate void __GEN_DELEGATE14(UnityEngine.RectTransform transform, UnityEngine.Vector2 screen, UnityEngine.Vector2 offset);
        private delegate void __GEN_DELEGATE15(UnityEngine.RectTransform transform, UnityEngine.Vector2 screen, UnityEngine.Vector2 offset, int axis);
        private delegate void __GEN_DELEGATE16(UnityEngine.RectTransform parent, UnityEngine.RectTransform child, UnityEngine.Vector2 localPosition);
        private delegate long __GEN_DELEGATE17(System.DateTime d);
    }
}
