/*
 * Switches the game to the version in vdata. Rotate publishes itself as entity.rotCtx and runs a
 * fixed chain of tasks in order, and that order matters: LoadDB saves the version's database, a
 * check task reads it and fills loadAssets, rotateAssets and nextDB, LoadAsset consumes those
 * lists, and CleanUp frees the old assets. Only when no task sets error does final_step record the
 * version and install nextDB as the AssetDB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using game.central;
using game.entry.compatible;
using game.net;
using pure;
using pure.assetdb;
using pure.net.http;
using pure.utils;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace game.entry
{
    class GameRotator
    {
        public bool       isDone    { get; private set; }
        public bool       error     { get; private set; }
        public string     errmsg    { get; private set; }
        
        
        
        internal VersionData          vdata;
        internal pure.assetdb.AssetDB nextDB;
		
        internal List<IFileAsset> loadAssets;
        internal List<IFileAsset> rotateAssets;

        public GameRotator(VersionData v)
        {
            vdata = v;
        }

        /// <summary>
        /// aotVersion 0 picks GameRot_CheckAsset_V0, 1 picks V1, and any other value picks V2. All
        /// three chains keep the same order.
        /// </summary>
        static GameTask[] get_task()
        {
            if (VerFile.aotVersion == 0)
            {
                return new GameTask[]
                {
                    new prepare.LoginNode_ShowBar(),
                    new GameRot_LoadDB(),
                    new GameRot_CheckAsset_V0(),
                    new GameRot_LoadAsset(),
                    new GameRot_CleanUp(),
                };
            }

            if (VerFile.aotVersion == 1)
            {
                return new GameTask[]
                {
                    new prepare.LoginNode_ShowBar(),
                    new GameRot_LoadDB(),
                    new GameRot_CheckAsset_V1(),
                    new GameRot_LoadAsset(),
                    new GameRot_CleanUp(),
                };
            }
            else
            {
                return new GameTask[]
                {
                    new prepare.LoginNode_ShowBar(),
                    new GameRot_LoadDB(),
                    new GameRot_CheckAsset_V2(),
                    new GameRot_LoadAsset(),
                    new GameRot_CleanUp(),
                };
            }
            
        }

        public IEnumerator Rotate()
        {
            // If HotLoadAssets returns false, nothing is set up and isDone stays false.
            if (!CompatibleTools.HotLoadAssets())
            {
                yield break;
            }

            var game = AppCenter.entity;
            game.rotCtx = this; //传递上下文
            game.OpenPreload();
            //下载新配置文件
            var task = get_task();
            var e = run_task(task);
            while (e.MoveNext()) yield return null;
            isDone = true;
            // On error the coroutine never finishes: it yields every frame, so final_step does not
            // run and rotCtx stays set.
            if (error)
            {
                Debug.LogError("rotate error: " + errmsg);
                while (true) yield return null;
            }

            GC.Collect();
            game.rotCtx = null;
            //执行移动 加载到实际 版本
            final_step();
        }

        /// <summary>
        /// Writes the version data and the new database, tagged with Cache storage and this
        /// version, before making it the active AssetDB, and only then fires onVerionRotateCb.
        /// </summary>
        void final_step()
        {
            VerFile.current = vdata;
            VerFile.Write(vdata);
            VerFile.Write(nextDB.SetStorage(StoragePath.Cache).SetVersion(vdata));
            AssetDB.SetInstance(nextDB);
            GameEntity.onVerionRotateCb?.Invoke();
        }

        /// <summary>
        /// Runs the tasks one after another and stops at the first one with error set, copying its
        /// errmsg. Later tasks are not started.
        /// </summary>
        IEnumerator run_task(IEnumerable<GameTask> tasks)
        {
            foreach (var t in tasks)
            {
                var e = t.Start();
                while (e.MoveNext()) yield return null;
                if (t.error)
                {
                    error  = true;
                    errmsg = t.errmsg;
                    yield break;
                }
            }
        }

    }
}
