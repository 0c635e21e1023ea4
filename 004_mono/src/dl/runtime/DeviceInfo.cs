/*
 * Gives Lua the battery level and a master volume setter that clamps input to 0..1, so 1.5 becomes
 * 1.
 */
using UnityEngine;
using pure.lua;
using XLua;

namespace dl.runtime
{
	[LuaCallCSharp]
	[LuaNameSpace]
	public static class DeviceInfo
	{
		[LuaNameSpace]
		public static float GetBatteryLevel()
		{
			return SystemInfo.batteryLevel;
		}
		
		[LuaNameSpace]
		public static void SetVolume(float volume)
		{
			AudioListener.volume = Mathf.Clamp01(volume);
		}
	}
}
