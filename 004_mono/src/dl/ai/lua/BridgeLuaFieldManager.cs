/*
 * Looks up the Lua table "field_center" on first need and caches its fieldNumber and
 * removeListener functions, then forwards field checks and listener removal to them.
 */
using pure.lua;
using XLua;

namespace dl.ai.lua
{
	public static class BridgeLuaFieldManager
	{
		private static LuaFunction fieldNumber;
		public static LuaFunction removeListener;
		private static LuaTable tb;

		private static void ensure_manager()
		{
			if (tb != null)
				return;
			if ( LuaManager.TryGet("field_center", out tb) )
			{
				tb.TryGet("fieldNumber", out fieldNumber);
				tb.TryGet("removeListener", out removeListener);
			}
		}

		 public static bool Finish(int fieldId, int maxValue, int compare)
		 {
		 	ensure_manager();
		 	// Until field_center is found, ensure_manager tries again on each call; while
		 	// fieldNumber is missing, the result is false.
		 	return fieldNumber != null && fieldNumber.Func<int, int, int, bool>(fieldId, maxValue, compare);
		 }

		//移除听器
		public static void RemoveListener()
		{
			if (removeListener != null)
				removeListener.Action();
		}
	}
}
