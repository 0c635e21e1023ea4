/*
 * Loads the entity's scene and optional extra scene additively through a SceneLoader. OnStart
 * resolves both assets by name from AssetDB and starts the loader. Each OnUpdate then refreshes
 * the load data's progress bar, and the action completes once the loader reports done.
 */
using pure.assetdb;
using pure.lua;
using XLua;
using pure.stateMachine.core;
using pure.utils.task;
using pure.utils.task.interfaces;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;
using game.mediator;
using game.mediator.bar;
using game.manager;
using game.mono.interfaces;
using game.mono.manager;
using game.mono.mono;
using pure.scene;
using pure.utils.memory;

namespace game.entity.scene
{
    public class SceneAct_LoadScene : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = base.GetContext<Context>(input);
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_LoadScene OnStart");
            
            context.status = CompStatus.RUNING;
            
            // The loader starts working inside get_loader, so loading begins in OnStart and not on
            // the first update.
            var loader = get_loader(scene);
	
            context.loader = loader;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = base.GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                var scene = input.GetEntity<SceneEntity>();

                // Pushes the slot values the loader writes into the bar on every tick while
                // loading.
                scene.loadData.Update();

                if (context.loader.isDone)
                {
                    context.status = CompStatus.COMPLETE;
                }
            }

            return context.status.Get();
        }

        private static SceneLoader get_loader(SceneEntity self)
        {
            var ld = self.loadData;
            Asset_Scene asset;
            get_asset(ld.scene, out asset);

            Asset_Scene exAsset;
            get_asset(ld.extra, out exAsset);

            // A missing main scene aborts with an exception. A missing extra only leaves exAsset
            // null, so no extra slot is added and no extra load happens.
            if (asset == null)
            {
                throw new Exception(string.Format("scene [{0}] lost",ld.scene));
            }

            
            var ret = get_loader();
            // SetEntity comes before Execute because Execute adds its slots to the entity's load
            // data. SetExtra must also come first, since the extra slot is made only if extra is
            // already set.
            ret.SetEntity(self).SetExtra(exAsset).SetScene(asset).SetLoadMode(LoadSceneMode.Additive).Execute();

            
            
            return ret;
        }

        private static SceneLoader get_loader()
        {
            return new SceneLoader_Runtime();
        }

        private static void get_asset(string file, out Asset_Scene asset)
        {
            // A null or empty name gives no asset, and no lookup is made.
            if(string.IsNullOrEmpty(file))
            {
                asset=null;
            }
            else asset = AssetDB.instance.SelectOne<Asset_Scene>(AssetType.Scene, file);
        }
        
        private sealed class Context : RpxContext
        {
            internal SceneLoader loader;
            protected override void Clean()
            {
                loader = null;
            }
        }
    }
}
