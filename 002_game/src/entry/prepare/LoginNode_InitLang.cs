/*
 * Loads the UI language data and wires it into Lua. Start runs the work on a worker thread and
 * marks the task done once it returns. The language asset is read only when it is not yet
 * available, and the Lua language name comes from the file name in the lua field, which defaults
 * to xlang.
 */
using System.Collections;
using pure;
using pure.assetdb;
using pure.lang;
using pure.lua;
using pure.utils.fileTools;
using UnityEngine;
using XLua;

namespace game.entry.prepare
{
    class LoginNode_InitLang : GameTask
    {
        internal string lua = "xlang";

        internal override IEnumerator Start()
        {
            var ok = false;
            pure.utils.task.ThreadSystem.Run(() =>
            {
                start();
                ok = true;
            });

            while(!ok) yield return null;
            isDone = true;
        }

        private void start()
        {
            var lang = UILangManager.GetLangSetting();
            var asset = get_asset(ref lang);
            // With no asset for either language, the error is logged and the Lua setup is skipped.
            if (asset == null)
            {
                pure.utils.debug.GlobalLogger.Error(
                    "Assets/Res/Lang/" + lang + "/data.bytes is lost");
                return;
            }

            if (!asset.available)
            {
                asset.lang = lang;
                asset.Read();
            }

            init_lualang(lua);
        }

        //获取UI语言资源（如果需要的语言包不在 AssetDB 中则使用默认语言包）
        static Asset_Lang get_asset(ref string lang)
        {
            // Because lang is passed by ref, the zh_cn fallback also reaches the caller, so the
            // error message and asset.lang name the language that was tried last.
            var file = UILangManager.GetUILangFile(lang);
            var id = Asset_Lang.FileToID(file);
            var asset = AssetDB.instance.SelectOne<Asset_Lang>(AssetType.Lang, id);
            if (asset != null) return asset;

            lang = "zh_cn";
            file = UILangManager.GetUILangFile(lang);
            id = Asset_Lang.FileToID(file);
            asset = AssetDB.instance.SelectOne<Asset_Lang>(AssetType.Lang, id);
            return asset;
        }

        private static void init_lualang(string lua)
        {
            if (!string.IsNullOrEmpty(lua))
            {
                var luaName = FileTools.GetFileName(lua);
                UILangManager.SetLua(luaName);
            }
            
            var game = global::game.central.AppCenter.entity;
            // With a Lua manager state present, language is set up for it and for the game's
            // state; otherwise only for the game's state.
            if (LuaManager.luaState != null)
            {
                UILangManager.SetupLuaLang(LuaManager.luaState, game.luaState);
            }
            else UILangManager.SetupLuaLang(game.luaState);
        }
    }
}
