/*
 * Registry of mediators keyed by id, built from a panel-setting tree and exposed to Lua for
 * opening, closing and querying panels. ParseRoot walks root, then modules, then panels, skipping
 * disabled nodes. Each panel's mediator is created through MediatorFactory, initialized and
 * registered; on a duplicate id the error is logged and the first mediator is kept. Open and
 * TryGet look a panel up by name, and a temporary panel yields a fresh instance on each call.
 * Scene changes drive CloseBySceneType and OpenBySceneType, and Clear finalizes and drops every
 * mediator.
 */
using System;
using System.Collections.Generic;
using game.mediator.enums;
using game.mediator.setting;
using pure.utils.memory;
using pure.utils.debug;
using pure.assetdb;
using XLua;

using pure.lua;
using UnityEngine;
using game.manager;
using game.mono.manager;

namespace game.mediator
{
	[LuaCallCSharp]
    [LuaNameSpace]
	public static class PanelManager
    {
        /// <summary>
        /// Lookups by name use the given string directly as the key, so callers must pass the
        /// mediator id.
        /// </summary>
        private static readonly Dictionary<string, GameMediator> s_map = new Dictionary<string, GameMediator>();

        /// <summary>
        /// Calls Fin on each mediator, then empties the map.
        /// </summary>
        public static void Clear()
        {
            foreach (var m in s_map.Values)
            {
                m.Fin();
            }
            s_map.Clear();
        }

        public static void ParseRoot(PanelSetting_Root root)
        {
            // Only direct children are read. A child that is not a module is logged and skipped
            // together with its subtree.
            for (int i = 0; i < root.numChildren; i++)
            {
                var module = root.GetChildAt(i) as PanelSetting_Module;
                if (module == null)
                {
                    GlobalLogger.Error("Init Mediator : first level of root children must be module");
                    continue;
                }
                if (!module.enabled) continue;
                parse_module(module);
            }
        }
        static void parse_module(PanelSetting_Module module)
        {
            for (int i = 0; i < module.numChildren; i++)
            {
                var panel = module.GetChildAt(i) as PanelSetting_Panel;
                if (panel == null)
                {
                    GlobalLogger.Error("Init Mediator : first level of module children must be panel");
                    continue;
                }
                // While PC debugging, panels flagged disableOnDebuging are skipped before the
                // enabled check.
                if (AssetUtils.isPcDebuging && panel.disableOnDebuging) continue;
                if (!panel.enabled) continue;
                parse_panel(panel);
            }
        }
        static void parse_panel(PanelSetting_Panel setting)
        {
            // The factory result must be a GameMediator. Anything else, including null, is logged
            // by mediatorName and not registered.
            var med = MediatorFactory.CreateInstance(setting) as GameMediator;
            if (med != null)
            {
                med.Initialize(setting);
                register(med);
            }
            else
                GlobalLogger.Error(string.Format("no mediator create on {0}", setting.mediatorName));
        }
        static void register(GameMediator mediator)
        {
            GameMediator m;
            // The first registration wins; a second mediator with the same id is logged with both
            // files and is not added.
            if (!s_map.TryGetValue(mediator.id, out m))
                s_map.Add(mediator.id, mediator);
            else
            {
                MediatorCore prev = s_map[mediator.id];
                GlobalLogger.Error(string.Format("Panel conflict: id={0} {1},{2}", mediator.id, prev.file, mediator.file));
            }
        }
        [LuaNameSpace]
        public static GameMediator Open(string panelName, object obj = null, object position = null)
        {
            GameMediator m;
            if (TryGet(panelName, out m))
                m.Show(obj, position);
            return m;
        }
        [BlackList]
        public static bool TryGet(string name, out GameMediator med)
        {
            if (!s_map.TryGetValue(name, out med))
            {
                GlobalLogger.Error(String.Format("PanelManager.Open() {0} not found", name));
                return false;
            }
            if (med.setting.mediatorType == MediatorType.Temporary)
            {
                med = create_temporary(med);
            }

            return true;
        }

        /// <summary>
        /// Builds a new mediator from the registered one's setting and throws if the factory does
        /// not produce a GameMediator.
        /// </summary>
        static GameMediator create_temporary(MediatorCore source)
        {
            var temp = MediatorFactory.CreateInstance(source.setting) as GameMediator;
            if (temp == null)
                throw new Exception(string.Format("{0} is not a temperary panel", source.name));
            temp.Initialize(source.setting);
            return temp;
        }

        [LuaNameSpace]
        public static MediatorCore Close(string panelName, object obj = null)
        {
            GameMediator med;
            if (!s_map.TryGetValue(panelName, out med))
            {
                return null;
            }
            LuaFunction func = obj as LuaFunction;
            if (func != null)
            {
                obj = null;
                med.hideCallback = () => { func.Call(panelName); };
            }
            med.Hide(obj);
            return med;
        }
        [LuaNameSpace]
        public static MediatorCore GetMediator(string name)
        {
            // Returns null without logging for an unknown name, unlike TryGet, and never creates a
            // temporary copy.
            return s_map.ContainsKey(name) ? s_map[name] : null;
        }
        [BlackList]
        public static void CloseBySceneType(int sceneType)
        {
            foreach (var kv in s_map)
            {
                GameMediator mediator = kv.Value;
                if ((mediator.setting.automatic & PanelAutomatic.Close) == 0)
                {
                    continue;
                }
                if (mediator.active) mediator.Hide(null);
                if (mediator.setting.lifeMode > AssetLife.SceneLife) continue;
                mediator.Dispose();
            }
        }
        [BlackList]
        public static bool OpenBySceneType(int sceneType)
        {
            // Returns false and shows nothing while any scene locker is held. Otherwise it shows
            // each mediator related to the scene type; an exception from one is logged and the
            // loop continues.
            if( SceneManager.GetLockerCount() > 0 ) return false;
            foreach (var m in s_map.Values)
            {
                try
                {
                    if (m.IsRelativeToScene(sceneType))
                    {
                        m.visible = true;
                        m.Show();
                    }
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
            }
            return true;
        }
        [BlackList]
        public static void DoLuaScript(string script)
        {
            LuaManager.luaState.DoString(script);
        }
        [LuaNameSpace]
        public static bool IsPanelOpen(string name)
        {
            // A name such as "bag:items" looks up the registered "bag" and then its child "items".
            // The result is true only if every step exists and is active, so an inactive parent
            // gives false even when the child is active.
            var paths = name.Split(':');
            MediatorCore med = null;
            for (int i = 0; i < paths.Length; i++)
            {
                if (i == 0) med = GetMediator(paths[i]);
                else
                {
                    if (med == null)
                        throw new Exception(string.Format("{0} retriever error", name));
                    med = med.GetChildByName(paths[i]);
                }
                if (med == null) return false;
                if (!med.active) return false;
            }
            return true;
        }
        [LuaNameSpace]
        public static void OpenURL(string url)
        {
            // Null or empty URLs are ignored; anything else is handed to Application.OpenURL.
            if (string.IsNullOrEmpty(url))
                return;

            Application.OpenURL(url);
        }
    }
}
