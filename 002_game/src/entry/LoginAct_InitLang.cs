/*
 * Loads the UI language data for the player's language setting on a worker thread, falling back to
 * zh_cn when that language has no asset. It then sets up the language in the Lua states. The
 * coroutine only polls a flag set by the thread, so the step ends when loading returns.
 */
using System.Collections;

using game.ui;

using pure.assetdb;
using pure.behavior;
using pure.lang;
using pure.native;
using pure.stateMachine.machine;
using pure.utils.fileTools;
using pure.utils.task;

using UnityEngine;

using XLua;

namespace game.entry {
    public class LoginAct_InitLang : CpxLoginAction {
        /// <summary>
        /// Optional Lua path. Only its file name is passed to UILangManager.SetLua.
        /// </summary>
        public string lua;

        protected override void OnStart(CpxInput input, CpxOutput output) {
            GetContext<RpxProgress>(input).Start(process(input.GetEntity<GameEntity>()));
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return GetContext<RpxProgress>(input).MoveNext();
        }
        private IEnumerator process(GameEntity entity) {
            bool ok = false;
            ThreadSystem.Run(()=> {
                start(entity);
                ok = true;
            });
            while (!ok) {
                yield return null;
            }
        }
        private void start(GameEntity game) {
            string lang = UILangManager.GetLangSetting();

            // Nothing is done when the setting equals the current language and the language asset
            // is not marked dirty.
            if (lang==UILangManager.currentLang && VersionGroup.dirty.HasFlag(DirtyAsset.kLang) == false) {
                return;
            }

            // lang is passed by ref because get_asset may switch it to the fallback. The switched
            // value is the one stored on the asset.
            Asset_Lang asset = get_asset(ref lang);
            if (asset==null) {
                pure.utils.debug.GlobalLogger.Error($"Assets/Res/Lang/{lang}/data.bytes is lost");
                return;
            }

            // An asset that is already available is not read again, and the Lua language setup is
            // not redone.
            if (asset.available) {
                return;
            }

            asset.lang = lang;
            asset.Read();

            init_lualang(game, this.lua);
        }
        private static Asset_Lang get_asset(ref string lang) {

            string uilangFile = UILangManager.GetUILangFile(lang);
            string id = Asset_Lang.FileToID(uilangFile);

            Asset_Lang asset = AssetDB.instance.SelectOne<Asset_Lang>(AssetType.Lang, id);
            if (asset != null) return asset;

            // A setting with no asset is retried as "zh_cn". Null is returned if that is missing
            // too, and the caller then logs the path with the fallback name.
            lang = "zh_cn";
            uilangFile = UILangManager.GetUILangFile(lang);
            id = Asset_Lang.FileToID(uilangFile);

            asset = AssetDB.instance.SelectOne<Asset_Lang>(AssetType.Lang, id);
            return asset;
        }
        private static void init_lualang(GameEntity game, string lua) {
            if (!string.IsNullOrEmpty(lua)) {
                string f = FileTools.GetFileName(lua);
                UILangManager.SetLua(f);
            }

            // Both the global Lua state and the game entity's own Lua state receive the language
            // setup.
            UILangManager.SetupLuaLang(pure.lua.LuaManager.luaState, game.luaState);
        }
    }
}
