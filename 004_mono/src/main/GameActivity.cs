/*
 * Boots the game. Start stores the arguments, then runs setup for version metadata, hotfix native,
 * ticker and net services, Lua settings, the start prefab and the canvas layers, and then launches
 * a coroutine. The coroutine waits for the native start form and closes networking if forced off.
 * It then builds the GameEntity, publishes it to AppCenter, and registers and runs the binders
 * either in one call or step by step. Finally it drives the entity's start sequence and marks the
 * asset system ready. Every step reads s_args, so Start must assign it first.
 */
using System;
using System.Collections;
using System.IO;
using game.central;
using game.entry;
using game.manager;
using game.mediator;
using game.native;
using game.mono.avatar;
using game.mono.manager;
using game.net;
using game.ui;
using pure.assetdb;
using pure.lua;
using pure.native;
using pure.net.socket;
using pure.scene;
using pure.sys;
using pure.ticker;
using pure.utils.task;
using registerWrap;
using UnityEngine;
using Object = UnityEngine.Object;

namespace main
{
    public static class GameActivity
    {
        private static GameEntity s_entity;
        private static GameArguments s_args;

        /// <summary>
        /// Called by the exception handler to describe scene state; only the non-empty result ends
        /// with a line break.
        /// </summary>
        private static string get_scene_info()
        {
            var current = SceneManager.current;
            if (current == null) return "[scene]:None";

            var prev = current.previous?.name ?? "none";
            var name = current.name;
            var mode = SceneManager.allStarterFinished ? "done" : "transfering";
            return $"[scene]: {prev} => {name}, mode = {mode} \r\n";
        }

        private static void load_start_prefab()
        {
            // With no prefab path configured, nothing is loaded or instantiated.
            if (string.IsNullOrEmpty(s_args.prefab)) return;

            var loader = new PrefabLoader();
            loader.Read(s_args.prefab, AssetLife.Keep);
            if (!loader.prefab) return;

            // The instance persists across scene loads and is parented under the root without
            // keeping its world position.
            LogManager.ClearPool();
            var obj = Object.Instantiate(loader.prefab);
            Object.DontDestroyOnLoad(obj);
            obj.transform.SetParent(s_args.root.transform, false);
        }

        private static void on_create_enviorment()
        {
            foreach (var hotAssembly in HotfixDll.hotAssemblies)
                LuaManager.Add(hotAssembly);
        }

        private static void init_lua_enviorment()
        {
            // forceNoNewwork overrides the configured server mode with None.
            LuaServer.serverMode = s_args.forceNoNewwork ? ServerMode.None : s_args.serverMode;
            LuaManager.runners = s_args.root.GetComponents<ILuaRunner>();
            // When a Lua environment is created, every hotfix assembly is added to LuaManager.
            LuaManager.onLuaEvnCreate = on_create_enviorment;

            GameTicker.luaUpdateInterval = s_args.luaUpdateInterval;
        }

        private static void init_system()
        {
            VerFile.ReadAotVersion();
            HotfixAOTMeta.LoadMeta();

            ExceptionHandler_Dll.sceneInfoRetriever = get_scene_info;

            HotfixNative.Start();
            HotfixTicker.Start();
            HotfixNet.Start();

            init_lua_enviorment();
            load_start_prefab();
            CanvasManager.Init(s_args.layerSetting);

            AssetUtils.isPcDebuging = s_args.pcDebuging;
            // Subscribed after the direct call in this method, so each later version rotate
            // instantiates another copy of the start prefab.
            GameEntity.onVerionRotateCb += load_start_prefab;
        }

        public static void Start(GameArguments arg)
        {
            s_args = arg;
            Debug.Log("GameActivity Start");

            init_system();
            CoroutineTask.StartCoroutine(start_process());
        }

        private static IEnumerator start_process()
        {
            var form = new NativeForm_Start();
            NativeManager.Send(form);
            // Checks once per frame until the native side marks the form done.
            while (!form.isDone)
                yield return null;

            if (s_args.forceNoNewwork)
                NativeManager.CloseNetwork();
            s_entity = new GameEntity
            {
                loginAsset = Asset_Machine.FileToID(s_args.loginAsset),
                loginCpx = Path.GetFileNameWithoutExtension(s_args.loginCpx),
                configFile = s_args.configData,
                root = s_args.root
            };
            AppCenter.entity = s_entity;
            MediatorWrap.Init();
            MonoWrap.Init();

            BindRunner.Add(BindMethod.Machine, MachineWrap.Init);
            BindRunner.Add(BindMethod.Tree, TreeWrap.Init);
            BindRunner.Add(BindMethod.Property, PropertyWrap.Init);
            // bind_lua writes to s_entity.luaState, so s_entity must already be assigned above.
            BindRunner.Add(BindMethod.Lua, bind_lua);
            // The async path spreads binding over frames, one enumerator step per frame; the other
            // path binds within this frame.
            if (s_args.bindAsync)
            {
                var binder = new BindRunner(s_args.bindMethod);
                var bind = binder.BindAsync();
                while (bind.MoveNext())
                    yield return null;
            }
            else
            {
                new BindRunner(s_args.bindMethod).Bind();
            }

            // Each step of the entity's start enumerator gets one frame; values it yields are not
            // passed on.
            var t = s_entity.Start();
            while (t.MoveNext()) yield return null;
            // Set only after the entity's start sequence has fully run.
            AssetUtils.systemReady = true;
        }

        private static void bind_lua()
        {
            XLua.XLuaRegister.Init();
            s_entity.luaState = LuaManager.Initialize(new XLua.LuaEnv());
        }

        public static void Quit()
        {
        }
    }
}
