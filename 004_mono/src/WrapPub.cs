/*
 * Lists four pure.ui types in a static field marked LuaCallCSharp, GCOptimize and ReflectionUse,
 * so xLua exposes them to Lua.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;
using System;
using Object = UnityEngine.Object;

public static class WrapPub 
{
	[LuaCallCSharp,GCOptimize,ReflectionUse]
	public static List<Type> LuaCallCSharp = new List<Type>() 
	{
		typeof(pure.ui.MovieEvent),
		typeof(pure.ui.UITweenParameter),
		typeof(pure.ui.PRepeatImage_Dll.Direction),
		typeof(pure.ui.NumberField_Dll.NumberChangeMode),
	};
}
