/*
 * Exposes version rotation to Lua. CheckVersion returns true when no switch is needed: in Legacy
 * init mode or when the requested version equals VerFile.current. Otherwise it builds a
 * VersionData from the long, converts the Lua table to JSON for a VersionReloader, runs it and
 * returns false. OnRotateComplete converts the resulting JSON back to a Lua table and passes it to
 * the global Lua function version_rotate_cb, logging instead when that function is nil.
 */
using System;

using UnityEngine;

using pure.lua;
using pure.utils;
using pure.utils.json;
using pure.utils.debug;

using XLua;

namespace game.entry {
    [LuaCallCSharp, LuaNameSpace]
    public static class VersionRotateBridge {
        const string lua_cb = "version_rotate_cb";
        [LuaNameSpace]
        public static bool CheckVersion(long version, LuaTable tb) {
            if(central.AppCenter.entity.mode == GameInitMode.Legacy) {
                return true;
            }
            if(VerFile.current.version == version) {
                return true;
            }
            // The long is decoded through VerFile's Read extension into a VersionData.
            var vd = VerFile.Read(default, version);
            var task = new VersionReloader() {
                vd = vd,
                args = JsonLua.Lua2Json(tb)
            };

            task.Execute();

            // False tells the Lua caller that a rotation was started rather than skipped.
            return false;
        }
        internal static void OnRotateComplete(JsonNode jo) {
            var tb = JsonLua.ToLua(jo);
            var func = LuaManager.GetFunction(lua_cb);
            if(func != null) {
                func.Action(tb);
            } else {
                GlobalLogger.Log($"{lua_cb} is nil");
            }
        }
    }
}
