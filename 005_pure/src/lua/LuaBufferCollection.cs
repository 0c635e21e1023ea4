/*
 * Supplies the script loader that LuaManager installs on each Lua environment, forwarding every
 * lookup to the Lua asset in LuaManager.metaFile; it also holds a name-to-bytes map that
 * LuaManager.Reload empties.
 */
namespace pure.lua
{
    using assetdb;
    using System;
    using System.Collections.Generic;
    using utils.fileTools;

    public static class LuaBufferCollection
    {
        static readonly Dictionary<string, byte[]> scripts
            = new Dictionary<string, byte[]>();

        public static void Clear() { scripts.Clear(); }

        public static int UnSafeReader(IntPtr L, string name)
        {
            var lua = LuaManager.metaFile;
            // Returns -1 when no Lua asset has been assigned yet.
            if (lua == null) return -1;
            return lua.LoadLua(L, name);
        }
    }
}
