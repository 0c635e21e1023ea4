/*
 * Exposes prefab asset lookups to Lua, converting a prefab file path to its hash code and back by
 * delegating both ways to PrefabLoader.
 */
using pure.assetdb;
using pure.utils.mathTools;
using UnityEngine;
using XLua;

namespace pure.lua
{
    [LuaCallCSharp, LuaNameSpace]
    public static class BridgeCallAsset
    {
        [LuaNameSpace]
        public static HashCode PrefabPathToGuid(string file) {
            return PrefabLoader.PathToGuid(file);
        }

        [LuaNameSpace]
        public static string PrefabGuidToPath(HashCode code) {
            return PrefabLoader.GuidToPath(code);
        }
    }
}
