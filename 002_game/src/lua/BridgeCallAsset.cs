/*
 * Exposes two prefab lookups to Lua, converting a file path to its HashCode and back, each passing
 * straight through to PrefabLoader.
 */
using pure.assetdb;
using pure.lua;
using pure.utils.fileTools;
using pure.utils.mathTools;

namespace game.lua
{
    [XLua.LuaCallCSharp]
    [LuaNameSpace]
    public static class BridgeCallAsset
    {
        [LuaNameSpace]
        public static HashCode PrefabPathToGuid(string file)
        {
            return PrefabLoader.PathToGuid(file);
        }

        [LuaNameSpace]
        public static string PrefabGuidToPath(HashCode code)
        {
            return PrefabLoader.GuidToPath(code);
        }
    }
}
