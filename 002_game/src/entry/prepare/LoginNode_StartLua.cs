/*
 * Clears the native handlers, reloads and starts Lua, runs the cleanup hook, sets up the Lua
 * language tables, and publishes the SDK and config info as app properties.
 */
using game.entry.compatible;
using pure.lang;
using pure.lua;
using System.Collections;

namespace game.entry.prepare
{
    class LoginNode_StartLua : GameLoginTask
    {
        internal override IEnumerator Start()
        {
            // Runs before the reload, so the handler table is empty when the new Lua state starts.
            CompatibleTools.ClearNativehandler();
            var e = LuaManager.Reload();
            while (e.MoveNext())
                yield return null;
            LuaManager.Start();

            CompatibleTools.onLuaCleanUp?.Invoke();
            UILangManager.SetupLuaLang(LuaManager.luaState, this.entity.luaState);
            pure.native.NativeManager.SetAppProperty("sdkInfo", pure.native.NativeManager.sdkInfo);
            pure.native.NativeManager.SetAppProperty("configInfo", pure.native.NativeManager.configInfo);
        }

    }
}
